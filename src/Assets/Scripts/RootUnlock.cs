/*
 * Each time it is spawned from the pool, it holds full size for 5s, shrinks in 0.1s and despawns
 * itself.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class RootUnlock : MonoBehaviour 
{
	void Start() 
	{

	}

	void Update() 
	{
	}

	void OnSpawned()
	{
		transform.localScale = Vector3.one;
		transform.DOScale(Vector3.zero,0.1f).SetDelay(5).SetEase(Ease.OutBounce).OnComplete(()=>{
			PoolManager.Pools["level"].Despawn(transform);
		});
	}
}
