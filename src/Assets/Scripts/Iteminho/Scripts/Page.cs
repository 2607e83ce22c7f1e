/*
 * Tracks in EmCima whether the mouse pointer is over this object's collider.
 */
using UnityEngine;

public class Page : MonoBehaviour {
	public bool EmCima = false;
	void Start () {
	
	}

	void Update(){
	}

	public void OnMouseEnter(){
		EmCima = true;
	}

	public void OnMouseExit(){
		EmCima = false;
	}
}
