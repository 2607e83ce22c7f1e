/*
 * Scrolls the credits from MinY to MaxY over CreditsTime seconds, then leaves for the scene in
 * NeedBackTo, or "mainmenu" when that is empty, on a mouse release or 2 s after the scroll ends.
 * Neither exit starts while a load is already running.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
	public int MinY;
	public int MaxY;
	public int CreditsTime;
	float TickCount = 0f;
	public GameObject Scroll;
	public float Pause = 0f;
	public TMPro.TextMeshPro LabelVersion;

	// Use this for initialization
	void Start() {
		LabelVersion.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("version"), Main.Version);
	}
	
	// Update is called once per frame
	void Update() {
		TickCount += Time.deltaTime;
		// Lerp clamps its factor at 1, so the scroll stops at MaxY once TickCount passes
		// CreditsTime.
		Scroll.transform.position = Vector3.Lerp(new Vector3(0, MinY, 0), new Vector3(0, MaxY, 0), TickCount / CreditsTime);
		if (Input.GetMouseButtonUp(0) && !Loading.instance.LoadingNow) {
			if (Loading.instance.NeedBackTo != string.Empty) {
				Loading.instance.LoadLevel(Loading.instance.NeedBackTo, LoadingStyle.ScreenLoading);
				// NeedBackTo is cleared once used, so the next visit falls back to the main menu.
				Loading.instance.NeedBackTo = string.Empty;
			}
			else {
				Loading.instance.LoadLevel("mainmenu", LoadingStyle.ScreenLoading);
			}
		}
		if (TickCount > CreditsTime && !Loading.instance.LoadingNow) {
			// Pause builds up only after the scroll has finished.
			Pause += Time.deltaTime;
			if (Pause > 2f) {
				if (Loading.instance.NeedBackTo != string.Empty) {
					Loading.instance.LoadLevel(Loading.instance.NeedBackTo, LoadingStyle.ScreenLoading);
					Loading.instance.NeedBackTo = string.Empty;
				}
				else {
					Loading.instance.LoadLevel("mainmenu", LoadingStyle.ScreenLoading);
				}
			}
		}
	}
}
