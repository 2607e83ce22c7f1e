/*
 * Mistake dialog: Retry saves and reloads "level" behind the loading screen, while Close slides it
 * out.
 */
using UnityEngine;

public class formMistake : MonoBehaviour {

	public void Show()
	{
		Utils.ShowDialog(gameObject);
	}

	public void Retry(tk2dUIItem obj)
	{
		Utils.CloseDialog(gameObject, 0f);
		Main.main.Save();
		Loading.instance.LoadLevel("level", LoadingStyle.ScreenLoading);
	}

	public void Close(tk2dUIItem obj)
	{
		Utils.CloseDialog(gameObject);
	}
}
