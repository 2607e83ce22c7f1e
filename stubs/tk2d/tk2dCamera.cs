// Stand-in for 2D Toolkit (tk2d): the camera's target resolution (the screen's) and its resolution override (scale mode).
using UnityEngine;

public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode { FitHeight, StretchToFit }

    public AutoScaleMode autoScaleMode;
}

public class tk2dCamera : MonoBehaviour
{
    private tk2dCameraResolutionOverride resolutionOverride = new tk2dCameraResolutionOverride();

    public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }

    public tk2dCameraResolutionOverride CurrentResolutionOverride { get { return resolutionOverride; } }
}
