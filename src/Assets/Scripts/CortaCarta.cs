/*
 * Plays a card-cut effect: two clipped sprites showing the same card image shake, part slightly,
 * then fly apart spinning before the pooled object despawns itself. Spawn takes a pooled instance
 * at a transform's position and rotation, sets both sprites and calls Play.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class CortaCarta : MonoBehaviour 
{
	public tk2dClippedSprite Left;
	public tk2dClippedSprite Right;

	void Start() 
	{
	}

	void Update() 
	{
	}

	public void Play()
	{
		// Both halves are reset to the centre because a pooled instance keeps the 1010-unit
		// offsets from its last run.
		Left.transform.localPosition = Vector3.zero;
		Right.transform.localPosition = Vector3.zero;
		MasterAudio.PlaySound("sfx_sword");
		Left.transform.DOShakeScale(1.0f,0.2f,30,90);
		Right.transform.DOShakeScale(1.0f,0.2f,30,90);
		Left.transform.DOMoveX(-10,0.5f).SetRelative().SetEase(Ease.OutSine);
		Right.transform.DOMoveX(10,0.5f).SetRelative().SetEase(Ease.OutSine);
		Left.transform.DOMoveX(-1000,1f).SetRelative().SetDelay(1).SetEase(Ease.InSine);
		Right.transform.DOMoveX(1000,1f).SetRelative().SetDelay(1).SetEase(Ease.InSine);
		Left.transform.DORotate(new Vector3(0,0,-720),1f,RotateMode.FastBeyond360).SetRelative().SetDelay(1);
		// The despawn is tied to the right half's spin, which ends at 2s along with the other
		// delayed tweens.
		Right.transform.DORotate(new Vector3(0,0,720),1f,RotateMode.FastBeyond360).SetRelative().SetDelay(1).OnComplete(()=>{
			PoolManager.Pools["level"].Despawn(transform);
		});
	}

	public static void Spawn(Transform position,tk2dSpriteCollectionData Data,string SpriteName)
	{
		CortaCarta _this = PoolManager.Pools["level"].Spawn("CortaCarta",position.position,position.rotation).GetComponent<CortaCarta>();
		
		_this.Left.SetSprite(Data,SpriteName);
		_this.Right.SetSprite(Data,SpriteName);
		_this.Play();
	}
}
