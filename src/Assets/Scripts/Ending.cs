/*
 * Runs the ending scene as one timed sequence on Start, then loads the credits with the map set as
 * the place to go back to.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class Ending : MonoBehaviour 
{
	public SpriteRenderer EndingSprite;
	public TextMeshPro EndingLabel;

	void Start() 
	{
		EndingSprite.color = new Color(1,1,1,0);
		EndingLabel.maxVisibleCharacters = 0;

		DOTween.ToAlpha(()=>EndingSprite.color,x=>EndingSprite.color=x,1,4).SetDelay(2);
		EndingSprite.transform.DOScale(Vector3.one,15).SetDelay(2);

		// Types out the label one character at a time from 6s to 21s; the text fades at 25s and
		// the sprite from 26s to 31s, before the load.
		DOTween.To(()=>EndingLabel.maxVisibleCharacters,x=>EndingLabel.maxVisibleCharacters=x,EndingLabel.text.Length,15).SetDelay(6);
		DOTween.ToAlpha(()=>EndingLabel.color,x=>EndingLabel.color=x,0,1).SetDelay(25);

		DOTween.ToAlpha(()=>EndingSprite.color,x=>EndingSprite.color=x,0,5).SetDelay(26).OnComplete(()=>{
			Loading.instance.NeedBackTo = "map";
			Loading.instance.LoadLevel("credits");
		});
	}

	void Update() 
	{

	}
}
