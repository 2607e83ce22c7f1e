/*
 * On scene start, drops the title logo in and slides four cards out from its centre, with matching
 * sounds. Awake swaps the logo sprite for Polish or Czech language settings.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class Logo : MonoBehaviour 
{
	public GameObject Card1;
	public GameObject Card2;
	public GameObject Card3;
	public GameObject Card4;

	public tk2dSprite LogoSprite;

	public bool MoveLogoPosition = true;

	void Awake()
	{
		if(Main.main.MainConfig.GameLanguage == GameLanguage.Polish)
			LogoSprite.SetSprite("logo-PL");

		if(Main.main.MainConfig.GameLanguage == GameLanguage.Czech)
			LogoSprite.SetSprite("logo-CZ");
	}

	void Start() 
	{
		if(MoveLogoPosition)
		{
			// Moves 1000 up at once, then tweens back down by the same amount, ending where it
			// started.
			transform.Translate(0,1000,0);
			transform.DOMoveY(-1000,0.5f).SetRelative().SetEase(Ease.OutBack).SetDelay(0.5f);
		}

		// The targets are the cards' current positions, read before the reset below. DOTween
		// captures each start value when the 1s delay ends, so every card moves from the centre
		// out to its original place.
		Card1.transform.DOLocalMove(Card1.transform.localPosition,0.7f).SetEase(Ease.OutBounce).SetDelay(1);
		Card2.transform.DOLocalMove(Card2.transform.localPosition,1f).SetEase(Ease.OutBounce).SetDelay(1);
		Card3.transform.DOLocalMove(Card3.transform.localPosition,1.3f).SetEase(Ease.OutBounce).SetDelay(1);
		Card4.transform.DOLocalMove(Card4.transform.localPosition,1.6f).SetEase(Ease.OutBounce).SetDelay(1);
	
		MasterAudio.PlaySound("sfx_menu_in",1,null,1);
		MasterAudio.PlaySound("sfx_menu_in",1,null,1.3f);
		MasterAudio.PlaySound("sfx_menu_in",1,null,1.7f);
		MasterAudio.PlaySound("sfx_menu_in",1,null,2);

		Card1.transform.localPosition = new Vector3(0,0,Card1.transform.localPosition.z);
		Card2.transform.localPosition = new Vector3(0,0,Card2.transform.localPosition.z);
		Card3.transform.localPosition = new Vector3(0,0,Card3.transform.localPosition.z);
		Card4.transform.localPosition = new Vector3(0,0,Card4.transform.localPosition.z);
	}

	void Update()
	{
	}
}
