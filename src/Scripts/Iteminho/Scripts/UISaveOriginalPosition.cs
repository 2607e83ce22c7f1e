using UnityEngine;

// Guarda a posição original do dialog, para onde o Utils.ShowDialog o traz
public class UISaveOriginalPosition : MonoBehaviour {
	public Vector3 OriginalPosition;

	void Awake () {
		OriginalPosition = transform.position;
	}
}
