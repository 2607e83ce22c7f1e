/*
 * Shows a help dialog with text. Whether the "Black" child's tk2dUIItem is enabled decides whether
 * Close actually closes the dialog.
 */
using UnityEngine;
using System;
using TMPro;

public class formMapHelp : MonoBehaviour {
	public TextMeshPro label;
	public Action OnHelpClosed;

	void Start () {
	}

	void Update(){
		
	}

	public void Show(string _text, bool CloseCollider = false){
		label.text = _text;
		Utils.ShowDialog(gameObject);
		transform.FindChild("Black").GetComponent<tk2dUIItem>().enabled = CloseCollider;
	}

	public void Close(){
		Close (false);
	}
	public void Close(bool EnableUIItem = false){
		if (EnableUIItem)
			transform.FindChild ("Black").GetComponent<tk2dUIItem> ().enabled = true;

		// When the dialog closes, OnHelpClosed runs once and is then cleared, so it never fires
		// for a later dialog.
		if(transform.FindChild("Black").GetComponent<tk2dUIItem>().enabled){
			Utils.CloseDialog(gameObject);
			if(OnHelpClosed != null) OnHelpClosed();
			OnHelpClosed = null;
		}

	}
}
