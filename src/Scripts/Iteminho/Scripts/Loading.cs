/*
 * Shows the loading screen, waits FadeTime, then switches scenes, blocking UI input for FadeTime
 * plus half a second. The dialog stack is emptied first, because the old scene's dialogs go away
 * with it.
 */
using UnityEngine;
using System.Collections;

// Tela de Loading (Prefabs/prefab_loading), criada inativa pelo Main como filha dele
public class Loading : MonoBehaviour {
	public static Loading instance;
	public static string LasttLevelLoaded = string.Empty;
	public string NeedBackTo = string.Empty;
	public bool LoadingNow = false;
	public float FadeTime = 0.5f;

	void Awake () {
		instance = this;
	}

	public void LoadLevel (string _Level, LoadingStyle _Style = LoadingStyle.ScreenLoading) {
		LoadingNow = true;
		Main.main.SetBlockedUITickCount(FadeTime + 0.5f);
		gameObject.SetActive(true);
		StartCoroutine(LoadNow(_Level));
	}

	IEnumerator LoadNow (string _Level) {
		yield return new WaitForSeconds(FadeTime);

		LasttLevelLoaded = _Level;
		Utils.ModalDialogs.Clear();
		Application.LoadLevel(_Level);
		// Waits one frame so the scene load takes effect before the screen hides and LoadingNow
		// clears.
		yield return null;

		LoadingNow = false;
		gameObject.SetActive(false);
	}
}
