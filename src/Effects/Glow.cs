/*
 * Pulses a tk2d sprite's alpha between Min and Max on a 0–255 scale each frame, in edit mode too.
 * Duration -1 pulses forever, a positive value counts down, and zero hides the renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Glow : MonoBehaviour {
    public float Min;
    public float Max = 255;
    public float Value;
	public float GlowTime = 1;
	public float Duration = -1;
	public GlowStatus Status;

	private tk2dSprite _sprite;
	private tk2dClippedSprite _spriteclipped;

	// Use this for initialization
	void Start () {
		_sprite = gameObject.GetComponent<tk2dSprite>();
		_spriteclipped = gameObject.GetComponent<tk2dClippedSprite>();
		Value = Min;
	}
	
	// Update is called once per frame
	void Update () {
		if(Duration == -1 || Duration > 0){
			GetComponent<Renderer>().enabled = true;
			if(Duration > 0){
				Duration = Mathf.Clamp(Duration -= Time.deltaTime, 0, Duration);
			}
			if(Status == GlowStatus.Indo){
				// Value moves 255/GlowTime units per second. With GlowTime 1, Min 0 and Max 255,
				// one fade up takes 1 s and a full pulse takes 2 s.
				Value = Mathf.Clamp(Value += Time.deltaTime * 255 / GlowTime, Min, Max);

				if(Value == Max){
					Status = GlowStatus.Vindo;
				}
			}else{
				Value = Mathf.Clamp(Value -= Time.deltaTime * 255 / GlowTime, Min, Max);

				if(Value == Min){
					Status = GlowStatus.Indo;
				}
			}

			if(_sprite != null) _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, Value / 255f);
			if(_spriteclipped != null) _spriteclipped.color = new Color(_spriteclipped.color.r, _spriteclipped.color.g, _spriteclipped.color.b, Value / 255f);

		}else{
			GetComponent<Renderer>().enabled = false;
		}
	}

	/// <summary>
	/// Restarts the pulse from Min, rising. The default -1 runs until Stop sets Duration to 0.
	/// </summary>
	public void Play(float _duration = -1){
		Duration = _duration;
		Value = Min;
		Status = GlowStatus.Indo;
	}

	public void Stop(){
		Duration = 0;
	}
}
