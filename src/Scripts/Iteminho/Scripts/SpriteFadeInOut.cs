/*
 * Fades its tk2dSprite's alpha over FadeTime seconds through DOTween. FadeIn goes to opaque and
 * then runs an optional callback, and FadeOut goes to transparent. Awake takes the sprite from
 * this object.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class SpriteFadeInOut : MonoBehaviour {
	public tk2dSprite _sprite;
	public float FadeTime = 0.5f;

	void Awake () {
		_sprite = GetComponent<tk2dSprite>();
	}

	// Escurece (alpha 1) e chama _OnComplete
	public void FadeIn (Action _OnComplete = null) {
		DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1f, FadeTime).OnComplete(() => {
			if (_OnComplete != null) _OnComplete();
		});
	}

	// Clareia (alpha 0)
	public void FadeOut () {
		DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 0f, FadeTime);
	}
}
