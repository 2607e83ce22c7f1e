/*
 * Prompts the player to try a booster after a delay. Show stores the booster, picks the text and
 * starts a coroutine on Main that opens the dialog. The booster moves -500 on z when shown and
 * back +500 in OnDisable.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class formTryBooster : MonoBehaviour {

	public GameObject ArrowHelp;
	public LevelBooster Booster;

	public TMPro.TextMeshPro label;

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable()
	{
		ArrowHelp.transform.DOLocalMove(new Vector3(50, -50, 0),1f).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
	}
	void OnDisable()
	{
		Booster.transform.Translate(0,0,500);

		// Stops the endless arrow tween started in OnEnable.
		DOTween.Kill(ArrowHelp.transform);
	}

	public void Show(LevelBooster _Booster, bool Mistake, float _Delay)
	{
		Booster = _Booster;

		label.text = I2.Loc.LocalizationManager.GetTermTranslation(Mistake? "firstmistake" : "trybooster");
		Main.main.StartCoroutine(ShowNow(_Delay)); 
		Main.main.SetBlockedUITickCount (_Delay);
	}

	public System.Collections.IEnumerator ShowNow(float _Delay)
	{
		yield return new WaitForSeconds(_Delay);

		Booster.transform.Translate(0,0,-500);
		Utils.ShowDialog(gameObject);
	}
}
