// Stand-in for 2D Toolkit (tk2d): a sprite animator that plays a clip for its length in game time, then calls AnimationCompleted.
using System;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
    public string name;
    public int frames = 15;
    public float fps = 30f;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    private tk2dSpriteAnimationClip playing;
    private float clipTime;

    public void Play(string name)
    {
        playing = new tk2dSpriteAnimationClip { name = name };
        clipTime = 0f;
    }

    void Update()
    {
        if (playing == null) return;
        clipTime += Time.deltaTime;
        if (clipTime < playing.frames / playing.fps) return;
        tk2dSpriteAnimationClip done = playing;
        playing = null;
        if (AnimationCompleted != null) AnimationCompleted(this, done);
    }
}
