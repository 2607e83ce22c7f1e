/*
 * Sends a rocket effect across the board in one of four directions. Each card-tagged collider it
 * enters has BombaVaiExplodir called on its Card.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using DarkTonic.MasterAudio;

public class RocketExplode : MonoBehaviour 
{
	void Start() 
	{
	}

	void Update() 
	{

	}

	public void Play(CardType _direction)
	{
		switch(_direction)
		{
		case CardType.RocketLeft:
			// Each case rotates the sprite toward its direction of travel; left and up also flip
			// local y with a -1 scale.
			transform.localEulerAngles = new Vector3(0,0,180);
			transform.localScale = new Vector3(1,-1,1);
			// Travels 2000 units over 6s; Die then destroys it 5 seconds later.
			transform.DOMoveX(-2000,6).SetRelative().OnComplete(Die);
			break;
		case CardType.RocketRight:
			transform.localEulerAngles = new Vector3(0,0,0);
			transform.localScale = new Vector3(1,1,1);
			transform.DOMoveX(2000,6).SetRelative().OnComplete(Die);
			break;
		case CardType.RocketUp:
			transform.localEulerAngles = new Vector3(0,0,90);
			transform.localScale = new Vector3(1,-1,1);
			transform.DOMoveY(2000,6).SetRelative().OnComplete(Die);
			break;
		case CardType.RocketDown:
			transform.localEulerAngles = new Vector3(0,0,270);
			transform.localScale = new Vector3(1,1,1);
			transform.DOMoveY(-2000,6).SetRelative().OnComplete(Die);
			break;
		}

		MasterAudio.PlaySound("sfx_rocket");
	}

	public void Die()
	{
		Destroy(gameObject,5);
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Card"))
		{
			other.transform.GetComponent<Card>().BombaVaiExplodir();
			MasterAudio.PlaySound("sfx_rocket_explode");
		}
	}
}
