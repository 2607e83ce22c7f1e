/*
 * Sublevel tab for the level editor. Every physics step it checks whether the current level's file
 * for this SubLevel exists and recolours itself. On click it saves a non-empty board, then loads
 * that sublevel or starts a new one.
 */
using UnityEngine;
using System.IO;

public class EditorLoadSubLevel : MonoBehaviour {
	public string SubLevel;
	public tk2dSlicedSprite Button;

	bool existe = false;

	// Use this for initialization
	void Start () {
		Button = gameObject.GetComponent<tk2dSlicedSprite> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate()
	{
		if (Button != null && CardBoard.instance != null)
		{
		    string levelPath = Application.persistentDataPath+"/levels/";
		    string rec = levelPath+CardBoard.instance.LevelName(CardBoard.instance.Level)+SubLevel+".txt";

		    existe = File.Exists(rec);
			
			// Blue marks the active sublevel, yellow a saved one, and plain base one with no file.
			if(CardBoard.instance.SubLevel == SubLevel)
				Button.SetSprite("base_blue");
			else if(existe)
					Button.SetSprite("base_yellow");
			else
				Button.SetSprite("base");
		}
	}

	public void SubButtonClick()
	{
		if(CardBoard.instance.Mesa.Count > 0 )
			LevelEditor.instance.SaveOk();

		if(!existe)
		{
			// Level is kept across New() and restored after it, then paired with this SubLevel.
			int level = CardBoard.instance.Level;
			LevelEditor.instance.New();
			CardBoard.instance.Level = level;
			CardBoard.instance.SubLevel = SubLevel;
		}
		else
			CardBoard.instance.Load(CardBoard.instance.Level, SubLevel);
	}
}
