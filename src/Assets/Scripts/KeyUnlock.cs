/*
 * Animates a key opening a locked card. A pooled key flies beside the card, turns and fades, while
 * the card's obstacle sprite swells, switches to an open lock and shrinks away. When the shrink
 * ends, the private UnlockCard clears the card's Obstacle and despawns the key, so the Card field
 * set by the public overload must stay valid until then.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using DarkTonic.MasterAudio;

public class KeyUnlock : MonoBehaviour 
{
	public Card Card;
	public tk2dSprite sprite;

	void Awake()
	{
		sprite = gameObject.GetComponent<tk2dSprite>();
	}

	void Update() 
	{

	}

	void OnSpawned()
	{
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = Vector3.one;
	}

	public void UnlockCard(Card _card)
	{
		Card = _card;
		_card.ObstacleSpriteFrontLayer.gameObject.SetActive(true);
		transform.localScale = Vector3.one;
		sprite.color = Color.white;

		// The offsets resolve to x+125, y-45 from the card; the second move, 0.5s later, settles
		// at x+25, y-45.
		transform.DOMove(new Vector3(_card.transform.position.x - 60 + 85 + 100 ,_card.transform.position.y + 40 - 85,_card.transform.position.z),0.5f).SetEase(Ease.InSine);
		transform.DOMove(new Vector3(_card.transform.position.x - 60 + 85 ,_card.transform.position.y + 40 - 85,_card.transform.position.z),0.5f).SetEase(Ease.InSine).SetDelay(0.5f);
		transform.DORotate(new Vector3(0,0,290),1,RotateMode.Fast).SetEase(Ease.OutBack);
		transform.DORotate(new Vector3(320,0,290),0.3f,RotateMode.Fast).SetEase(Ease.InOutBack).SetDelay(1).SetLoops(2,LoopType.Yoyo);
		transform.DOScale(new Vector3(0.9f,0.9f,0.9f),0.5f).SetEase(Ease.OutBounce);
		_card.ObstacleSprite.transform.DOScale(new Vector3(1.2f,1.2f,1.2f),0.5f).SetEase(Ease.OutBounce);
		DOTween.ToAlpha(()=> sprite.color , x => sprite.color = x,0,0.3f).SetDelay(1.7f);
		_card.ObstacleSprite.transform.DOScale(Vector3.zero,0.5f).SetDelay(2.2f).SetEase(Ease.InBack).OnComplete(UnlockCard);
		// A move to its own current position changes nothing and serves as a 1.2s timer for the
		// sprite swap.
		_card.ObstacleSprite.transform.DOMove(_card.ObstacleSprite.transform.position,1.2f).OnComplete(()=>{
			_card.ObstacleSprite.SetSprite("lock_open");
		});

		MasterAudio.PlaySound("sfx-unlock",1,null,1);
	}

	private void UnlockCard()
	{
		Card.Obstacle = string.Empty;

		PoolManager.Pools["level"].Despawn(transform);
	}

	public static void Unlock(Vector3 _pos,Card _card)
	{
		PoolManager.Pools["level"].Spawn("KeyUnlock",_pos,Quaternion.identity).GetComponent<KeyUnlock>().UnlockCard(_card);
	}
}
