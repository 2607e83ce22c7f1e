using UnityEngine;

// Pulsa a escala (em volta da escala original) enquanto estiver enabled
public class ScaleUpDown : MonoBehaviour {
	public float Amount = 0.05f;
	public float Speed = 4f;

	private Vector3 _scale;
	private float _time;

	void Awake () {
		_scale = transform.localScale;
	}

	void Update () {
		_time += Time.deltaTime;
		float s = 1f + Amount * Mathf.Sin(_time * Speed);
		transform.localScale = new Vector3(_scale.x * s, _scale.y * s, _scale.z * s);
	}
}
