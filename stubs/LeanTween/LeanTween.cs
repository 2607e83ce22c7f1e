// Stand-in for LeanTween: small working replacement; its tweens run on the DOTween stand-in's engine-time tween list.
using System;
using DG.Tweening;
using UnityEngine;

public enum LeanTweenType { easeOutSine, easeInOutSine, easeInBack, easeInOutBack, easeOutBounce, easeInOutBounce }

public class LTDescr
{
    readonly Tweener tween;
    int repeat;
    bool pingPong;

    internal LTDescr(Tweener tween)
    {
        this.tween = tween;
        tween.lean = true;
        tween.ease = Ease.Linear;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        switch (easeType)
        {
            case LeanTweenType.easeOutSine: tween.ease = Ease.OutSine; break;
            case LeanTweenType.easeInOutSine: tween.ease = Ease.InOutSine; break;
            case LeanTweenType.easeInBack: tween.ease = Ease.InBack; break;
            case LeanTweenType.easeInOutBack: tween.ease = Ease.InOutBack; break;
            case LeanTweenType.easeOutBounce: tween.ease = Ease.OutBounce; break;
            case LeanTweenType.easeInOutBounce: tween.ease = Ease.InOutBounce; break;
        }
        return this;
    }

    public LTDescr setDelay(float delay) { tween.SetDelay(delay); return this; }

    // Plays that many times (-1 forever).
    public LTDescr setRepeat(int repeat)
    {
        this.repeat = repeat;
        tween.SetLoops(repeat, pingPong ? LoopType.Yoyo : LoopType.Restart);
        return this;
    }

    // Goes back on every other play; forever unless setRepeat gave a count.
    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        tween.SetLoops(repeat == 0 ? -1 : repeat, LoopType.Yoyo);
        return this;
    }

    public LTDescr setOnComplete(Action onComplete) { tween.OnComplete(() => onComplete()); return this; }
}

public static class LeanTween
{
    // Sets the room for simultaneous tweens; the stand-in's list grows as needed.
    public static void init(int maxSimultaneousTweens) { }

    // True while a tween of the object waits its delay or runs.
    public static bool isTweening(GameObject gameObject) { return DOTween.LeanTweening(gameObject); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return new LTDescr(DOTween.Vector(gameObject, time, () => t.localScale, v => t.localScale = v, to));
    }

    // Euler angles, each the shortest way.
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return new LTDescr(DOTween.Rotate(gameObject, time, () => t.eulerAngles, v => t.eulerAngles = v, to, true));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return new LTDescr(DOTween.Vector(gameObject, time, () => t.position, v => t.position = v, to));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return new LTDescr(DOTween.Vector(gameObject, time, () => t.localPosition, v => t.localPosition = v, to));
    }
}
