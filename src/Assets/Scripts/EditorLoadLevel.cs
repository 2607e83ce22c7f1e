/*
 * Rebuilds the load-level grid each time the object is enabled. Old buttons are destroyed, then
 * one button is made for each saved .txt file whose name parses as an integer, and the buttons are
 * laid out in wrapping rows.
 */
using UnityEngine;
using System.IO;

public class EditorLoadLevel : MonoBehaviour {

	public GameObject Buttons;
		
	// Use this for initialization
	void OnEnable () {
		Transform[] pooledObjects = Buttons.GetComponentsInChildren<Transform>();
		foreach(Transform go in pooledObjects)
		{
			// GetComponentsInChildren also returns the container itself, so it is skipped by name.
			if(go.name != "Buttons")
				Destroy(go.gameObject);
		}
		
		string levelPath = Application.persistentDataPath+"/levels/";

		if (!Directory.Exists(levelPath))
			Directory.CreateDirectory(levelPath);
		
		
		Debug.Log(levelPath);

		DirectoryInfo info = new DirectoryInfo(levelPath);
		FileInfo[] fileInfo = info.GetFiles("*.txt");
		
		int x = - 300;
		int y = 235;
		foreach (FileInfo file in fileInfo)
		{


			string filename = Path.GetFileNameWithoutExtension(file.Name);

			int valor = -1;

			// Files whose name is not an integer get no button.
			if(int.TryParse(filename, out valor))
			{
			    GameObject button = (GameObject) Instantiate(Resources.Load("Prefabs/Editor/prefab_LoadLevelButton"));
			    button.transform.parent = Buttons.transform;
			    button.transform.localPosition = new Vector3(x, y, 0);

				button.GetComponent<tk2dSlicedSprite>().SetSprite("base_blue");

				if(CardBoard.instance.Level == int.Parse(filename))
					button.GetComponent<tk2dSlicedSprite>().SetSprite("base_yellow");

			    button.name = filename;
			    button.GetComponentInChildren<TMPro.TextMeshPro>().text = filename;


			    // Buttons sit 38 units apart, and once x passes 300 the row wraps to -300, 35
			    // lower. That gives 16 buttons per row, at x from -300 to 270.
			    x += 38;

			    if(x > 300)
			    {
			        x = -300;
			        y -= 35;
			    }

			}
			Debug.Log(file.FullName);
		}
		
	}
}
