/*
 * Load and save button handlers that read a level number from the clicked button's name and close
 * the topmost modal dialog.
 */
using UnityEngine;

/// <summary>
/// Button save load.
/// </summary>
public class ButtonSaveLoad : MonoBehaviour {

	public void LoadLevel(tk2dUIItem sender)
	{
		CardBoard.instance.Load( int.Parse(sender.name) );

		if(Utils.ModalDialogs.Count > 0)
			Utils.CloseDialog(Utils.ModalDialogs[Utils.ModalDialogs.Count-1], 0f);
	}

	public void SaveOk(tk2dUIItem _button)
	{
		if(Utils.ModalDialogs.Count > 0)
			Utils.CloseDialog(Utils.ModalDialogs[Utils.ModalDialogs.Count-1], 0f);

		// A null button keeps the current Level.
		if(_button)
			CardBoard.instance.Level = int.Parse(_button.name);

		LevelEditor.instance.SaveOk();
	}
}
