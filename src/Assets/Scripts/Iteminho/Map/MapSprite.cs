/*
 * Shows a found-item sprite that pops up, holds, then flies to a target while shrinking. Spawn
 * runs the whole sequence with DOTween, fires both optional callbacks and then hides the object.
 */
using UnityEngine;
using System;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class MapSprite : MonoBehaviour {
	public tk2dSprite Sprite;

	void Start () {
	}

	void Update(){
		
	}

	public void Spawn(Vector3 _Pos, string _ItemFound, Action _OnComplete = null, Action _OnComplete2 = null, GameObject OrigemPos = null){
		gameObject.SetActive(true);

		if (OrigemPos != null) transform.position = OrigemPos.transform.position;
		else transform.position = new Vector3(0, 0, -700);
		Sprite.SetSprite (_ItemFound);

		MasterAudio.PlaySound(Application.loadedLevelName == "map" ? "found_item_map" : "found_item");
		transform.localScale = Vector3.zero;
		transform.DOScale (Vector3.one, 0.5f).SetEase (Ease.OutCirc).SetDelay (0.5f);
		// Timeline: the sprite grows from 0.5 to 1.0 s and holds, then moves and shrinks together
		// from 3.0 to 3.5 s. The callbacks fire only after the shrink.
		transform.DOMove (_Pos, 0.5f).SetDelay(3f);
		transform.DOScale (Vector3.zero, 0.5f).SetEase (Ease.InCirc).SetDelay (3f).OnComplete(() => {
			if(_OnComplete != null) _OnComplete();
			if(_OnComplete2 != null) _OnComplete2();
			gameObject.SetActive(false);
		});

	}


}
