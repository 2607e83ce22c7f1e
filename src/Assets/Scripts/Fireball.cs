/*
 * A pooled fireball flies to a card, spawns a card explosion on it, then despawns once its
 * particles die out.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class Fireball : MonoBehaviour 
{
	public ParticleSystem Fire;
	public Card card;
	public bool Playing;

	void Start() 
	{
	}

	void Update()
	{
		// Waits until the flight has ended (Playing is false) and every emitted particle has
		// faded, so the trail is not cut off.
		if(Fire.particleCount <= 0 && Playing == false)
			PoolManager.Pools["level"].Despawn(transform);
	}

	public void Spawned()
	{
		Playing = true;
	}

	public void Kill(Card _card)
	{
		card = _card;
		Fire.Play();

		Vector3[] c = new Vector3[3]; 

		c [0] = transform.position;
		c [1] = new Vector3(Random.Range(-200,200),Random.Range(-200,200));
		c [2] = card.transform.position;			

		transform.DOMove(card.transform.position,0.5f).OnComplete(()=>{

			Fire.Stop();
			Playing = false;
			MasterAudio.PlaySound("sfx-burn");
			Transform Explode = PoolManager.Pools["level"].Spawn("CardExplode",gameObject.transform.position,Quaternion.identity); 
			Explode.GetComponent<CardExplode>().Play(card);

		}).SetEase(Ease.InOutSine);
	}
}
