/*
 * Fades a logo in from 0.5 to 1.5 s and out from 4 to 5 s, then lets the preloaded "mainmenu"
 * scene activate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class Splash : MonoBehaviour {
	public SpriteRenderer Logo;
	private AsyncOperation async;
	public bool PodeSair = false;

	void Start () {
		PodeSair = false;
		Logo.color = new Color(1, 1, 1, 0f);

		Logo.DOColor (new Color (1, 1, 1, 1), 1f).SetDelay (0.5f);
		Logo.DOColor (new Color (1, 1, 1, 0f), 1f).SetDelay (4f).OnComplete(() => {
			PodeSair = true;
		});

		StartCoroutine (LoadMainMenu ());
	}

	void Update(){
		if (PodeSair) {
			async.allowSceneActivation = true;
		}
	}

	IEnumerator LoadMainMenu() {
		// async stays null for these 0.3 s. Update touches it only once PodeSair is set, at about
		// 5 s.
		yield return new WaitForSeconds (0.3f);


		async = Application.LoadLevelAsync("mainmenu");
		async.allowSceneActivation = false;
		yield return async;

	}
}
