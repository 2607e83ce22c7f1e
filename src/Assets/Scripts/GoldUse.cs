/*
 * Shows a floating gold amount: a pooled sprite with a label pops in, rises and fades, then
 * despawns itself. Spawn sets the text and calls Animate.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using TMPro;

public class GoldUse : MonoBehaviour 
{
	public TextMeshPro label;
	
	void Start() 
	{

	}

	void Update() 
	{
	}

	public void Animate()
	{
		// Both faceColor and color are set back to full alpha because a pooled instance ends its
		// last run faded out.
		label.faceColor = new Color(label.color.r,label.color.g,label.color.b,1);
		label.color = new Color(label.color.r,label.color.g,label.color.b,1);
		GetComponent<tk2dSprite>().color = Color.white;

		transform.localScale = Vector3.zero;
		transform.DOScale(Vector3.one,0.7f).SetEase(Ease.OutBack);

		transform.DOLocalMoveY(200,2.5f).SetRelative();
		DOTween.ToAlpha(()=>label.color,x=>label.color = x,0,0.6f).SetDelay(2.3f);
		// Despawns at 2.9s, when the 0.6s fade that starts at 2.3s ends.
		DOTween.ToAlpha(()=>GetComponent<tk2dSprite>().color ,x=> GetComponent<tk2dSprite>().color = x,0,0.6f).OnComplete(()=>{
			PoolManager.Pools["level"].Despawn(transform);
		}).SetDelay(2.3f);
	}

	public static void Spawn(int Value,Vector3 _position)
	{
		GoldUse _this = PoolManager.Pools["level"].Spawn("GoldUse",_position,Quaternion.identity).GetComponent<GoldUse>();
		_this.label.text = Value.ToString();
		
		_this.Animate();
	}
}
