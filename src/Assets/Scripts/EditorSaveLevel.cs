/*
 * Rebuilds the save-level grid on enable with 150 numbered buttons, coloured by whether a file
 * exists for that number and whether it is the current level.
 */
using UnityEngine;
using System.IO;

public class EditorSaveLevel : MonoBehaviour {

	public GameObject Buttons;
	
	// Use this for initialization
	void OnEnable () {
		Transform[] pooledObjects = Buttons.GetComponentsInChildren<Transform>();
		foreach(Transform go in pooledObjects)
		{
			if(go.name != "Buttons")
				Destroy(go.gameObject);
		}
		
		string levelPath = Application.persistentDataPath+"/levels/";

		if (!Directory.Exists(levelPath))
			Directory.CreateDirectory(levelPath);
		
		int x = - 300;
		int y = 235;
		
		for(int i=1;i<=150;i++)
		{
			
			GameObject button = (GameObject) Instantiate(Resources.Load("Prefabs/Editor/prefab_SaveLevelButton"));
			button.transform.parent = Buttons.transform;
			button.transform.localPosition = new Vector3(x, y, 0);

			// Numbers are zero-padded to three digits, for example 7 gives levels/007.txt and 42
			// gives levels/042.txt.
			string path = levelPath+(i<10?"00"+i.ToString():i<100?"0"+i.ToString():i.ToString())+".txt";
			if(File.Exists(path))
				button.GetComponent<tk2dSlicedSprite>().SetSprite("base_blue");

			// This runs after the blue check, so yellow for the current level wins over blue.
			if(CardBoard.instance.Level == i)
				button.GetComponent<tk2dSlicedSprite>().SetSprite("base_yellow");

			button.name = i.ToString();
			button.GetComponentInChildren<TMPro.TextMeshPro>().text = i.ToString();
			
			x += 38;
			
			if(x > 300)
			{
				x = -300;
				y -= 35;
			}
		}
		
	}

	
}
