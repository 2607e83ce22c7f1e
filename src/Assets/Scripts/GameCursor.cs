/*
 * Draws a software mouse cursor that follows the pointer on desktop builds and is switched off on
 * phone platforms.
 */
using UnityEngine;

public class GameCursor : MonoBehaviour 
{
	public MeshRenderer Renderer;
	public int LastScene = -1;

	void Start()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.Android)
			gameObject.SetActive(false);

		Renderer = GetComponent<MeshRenderer>();
		Renderer.enabled = false;
	}

	void Update()
	{
		// Hides the cursor on each scene load until the mouse next moves horizontally.
		if(Application.loadedLevel != LastScene)
		{
			Renderer.enabled = false;
			LastScene = Application.loadedLevel;
		}

		if(Input.GetAxis("Mouse X") != 0)
			Renderer.enabled = true;

		if(Camera.main)
		{
			var cursorPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3(cursorPosition.x,cursorPosition.y,-100);
		}
	}
}
