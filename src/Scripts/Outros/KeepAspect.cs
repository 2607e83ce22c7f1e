/*
 * Keeps the camera's aspect in range. Wide targets stretch to fit and others fit height, and a
 * windowed game narrower than MinRatio is resized to a precomputed window.
 */
using UnityEngine;

public class KeepAspect : MonoBehaviour {
	private float lastWidth;
	private float lastHeight;
	public float MinRatio = 1.3333334f;
	public float MaxRatio = 1.8619791f;
	public float CurrentRatio;

	public tk2dCamera Camera;

	public Vector2 MinResolutionRatio;
	// Use this for initialization
	void Start () {
		Camera = gameObject.GetComponent<tk2dCamera>();
		MinResolutionRatio = new Vector2(Main.main.RunningResolution.x * 0.8f, Main.main.RunningResolution.y * 0.8f);
		// Shrinks the height in steps of 50 until the window is wide enough. For example,
		// 1280x1024 gives 1024x819.2, then 769.2 (ratio 1.331), then 719.2 (ratio 1.424), where it
		// stops.
		while(MinResolutionRatio.x / MinResolutionRatio.y < MinRatio){
			MinResolutionRatio = new Vector2(MinResolutionRatio.x, MinResolutionRatio.y - 50);
		}
		Update();
	}

	// Update is called once per frame
	void Update(){
		CurrentRatio = Camera.TargetResolution.x / Camera.TargetResolution.y;
		tk2dCameraResolutionOverride over =  Camera.CurrentResolutionOverride;
		if(CurrentRatio > MaxRatio){
			over.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.StretchToFit;
		}else{
			over.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;
		}

		if(!Main.main.SaveData.FullScreen){
			if(CurrentRatio < MinRatio){
				Screen.SetResolution ((int)MinResolutionRatio.x, (int)MinResolutionRatio.y, false);
			}
		}
	}
}
