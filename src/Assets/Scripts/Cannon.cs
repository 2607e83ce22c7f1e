/*
 * Raises a cannon sprite at a given point, then fires up to five pooled fireballs, one per card in
 * the level booster list, and fades the sprite out. Play starts the rise tween, and when the rise
 * completes it starts the Fire5Balls coroutine, which hands each fireball its target card.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;
using PathologicalGames;

public class Cannon : MonoBehaviour 
{
	public GameObject Boca;
	
	void Start() 
	{
	}

	void Update()
	{
	}

	public void Play(Vector3 _position)
	{
		gameObject.SetActive(true);
		transform.position = _position;
		transform.localScale = Vector3.one;

		gameObject.transform.DOLocalMoveY(100,0.5f).SetRelative().OnComplete(()=>{
			StartCoroutine("Fire5Balls");
		}).SetEase(Ease.OutBack);

		// Fades out from 3.5s to 4s, after the 0.5s rise and the shots spaced 0.15s apart.
		DOTween.ToAlpha(()=>GetComponent<tk2dSprite>().color,x=>GetComponent<tk2dSprite>().color = x,0,0.5f).SetDelay(3.5f);
	}

	public IEnumerator Fire5Balls()
	{
		GetComponent<tk2dSprite>().color = Color.white;
	
		int Total = 0;
		foreach(Card card in LevelBoosters.instance.CardsBoosterVaiAfetar)
		{
			Total ++;
			Transform Bolinha  = PoolManager.Pools["level"].Spawn("Fireball",Boca.transform.position,Quaternion.identity);
    		Bolinha.GetComponent<Fireball>().Kill(card);
    		MasterAudio.PlaySound("sfx-cannon");

			yield return new WaitForSeconds(0.15f);

			if(Total >= 5)
				break;
		}

		yield return null;
	}
}
