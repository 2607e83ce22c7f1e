using UnityEngine;

// Pulsa a escala enquanto estiver enabled
public class ScaleUpDown : MonoBehaviour {
	public float Amount = 0.05f;
	public float Speed = 4f;

	private Vector3 _scale;
	private float _time;

	void OnEnable () {
		_scale = transform.localScale;
		_time = 0f;
	}

	void Update () {
		_time += Time.deltaTime;
		float s = 1f + Amount * Mathf.Sin(_time * Speed);
		transform.localScale = new Vector3(_scale.x * s, _scale.y * s, _scale.z * s);
	}
}
