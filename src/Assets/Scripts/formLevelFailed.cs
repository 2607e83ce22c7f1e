/*
 * The level-lost dialog: Retry closes it at once, saves and reloads the "level" scene behind the
 * loading screen; Map returns to the map.
 */
using UnityEngine;

public class formLevelFailed : MonoBehaviour {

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

	public void Map(tk2dUIItem obj)
	{
		Utils.CloseDialog(gameObject, 0f);
		Level.instance.Map();
	}
}
