/*
 * Help popup. Show places it at a height, sets its text, opens it as a dialog and flags LevelHelp
 * as showing. Close reverses that and fires OnHelpClosed once.
 */
using UnityEngine;
using System;

public class formHelp : MonoBehaviour {
	public TMPro.TextMeshPro label;

	public Action OnHelpClosed;


	public float OriginalY = 0;

	void Awake()
	{
		OriginalY = 250;
	}

	void Update () {
	
	}

	public void Show (string _text, bool CloseCollider = false, int CustomY = -1)
	{
		// A CustomY of -1 means OriginalY, which Awake sets to 250.
		transform.position = new Vector3 (transform.position.x, CustomY != -1? CustomY : OriginalY, transform.position.z);

		GetComponent<UISaveOriginalPosition> ().OriginalPosition = transform.position;

		label.text = _text;
		Utils.ShowDialog (gameObject);

		LevelHelp.instance.ShowingHelp = true;
		this.transform.FindChild ("Black").GetComponent<tk2dUIItem> ().enabled = CloseCollider;

	}

	public void Close()
	{
		Utils.CloseDialog(gameObject, 0f);
		LevelHelp.instance.ShowingHelp = false;
		if(OnHelpClosed != null)
			OnHelpClosed(); 
		OnHelpClosed = null;
	}

}
