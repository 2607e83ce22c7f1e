using UnityEngine;
using Thinksquirrel.CShake;

public class BombExplode : MonoBehaviour {

	// Use this for initialization
	void Start() {
		// The bomb removes itself three seconds after it spawns, whether or not it touched any
		// card.
		Destroy(gameObject, 3f);
		CardBoard.instance.GetComponent<CameraShake>().Shake();
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	public void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Card") && other != this) {
			other.transform.GetComponent<Card>().BombaVaiExplodir(1f);
		}
	}
}
