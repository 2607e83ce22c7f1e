/*
 * Plays a card's destruction effect: the real card is shrunk to nothing while this pooled object
 * copies its rotation and front sprite, wipes that copy away with a clip-rect tween and runs
 * particles along the wipe. When the wipe ends the card is killed and a 100-point score text
 * appears; the effect object goes back to the "level" pool after 2 s.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class CardExplode : MonoBehaviour {
	public ParticleSystem Particle;
	public tk2dClippedSprite Sprite;
	// Use this for initialization
	void Start() {
	}
	// Update is called once per frame
	void Update() {
	}
	void OnEnable() {
	}
	public void Play(Card _card) {
		_card.transform.localScale = Vector3.zero;
		transform.localRotation = _card.transform.localRotation;
		this.Sprite.SetSprite(_card.frontSprite.Collection, _card.frontSprite.CurrentSprite.name);
		this.Particle.transform.localPosition = new Vector3(0f, -65f, 0f);
		// Particles and clip tween share one window: after 0.3 s both run for 1 s, particles
		// rising from -65 to 65 while the clip rect's y moves from 0 to 1.
		this.Particle.transform.DOLocalMoveY(65f, 1f).SetDelay(0.3f).OnStart(() => {
			this.Particle.Play(true);
		});
		this.Sprite.ClipRect = new Rect(0f, 0f, 1f, 1f);
		if (_card.Obstacle == "water") {
			_card.ExplodeWater();
		}
		DOTween.To(() => {
			return this.Sprite.ClipRect;
		}, delegate(Rect x) {
			this.Sprite.ClipRect = x;
		}, new Rect(0f, 1f, 1f, 1f), 1f).SetDelay(0.3f).OnComplete(() => {
			_card.Mata();
			this.Particle.Stop();
			ScoreBonusText.Spawn(100,base.transform.position);
		});
		PoolManager.Pools["level"].Despawn(transform, 2f);
	}
}
