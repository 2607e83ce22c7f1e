// Stand-in for DOTween (DG.Tweening): small working replacement. A tween on engine time.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    // Waits its delay, reads its start value, calls OnStart, moves the value to the end (or start plus end
    // when relative) over its duration, loops (-1 forever, Yoyo goes back on odd loops), then calls OnComplete.
    public class Tweener
    {
        internal readonly object target;
        internal bool active = true;
        internal bool lean;             // made by the LeanTween stand-in: not seen by DOTween.Kill/IsTweening/DOComplete
        internal bool relative;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        readonly float duration;
        float delay;
        float elapsed;
        bool started;
        TweenCallback onStart;
        TweenCallback onComplete;
        readonly Func<Tweener, Action<float>> startup;   // reads the start value, returns the setter of a progress
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Tweener, Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener SetRelative() { relative = true; return this; }
        public Tweener OnStart(TweenCallback action) { onStart = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops == 0 ? 1 : loops;
            this.loopType = loopType;
            return this;
        }

        /// <summary>
        /// Takes no complete flag here, unlike DOTween's Kill(bool complete = false).
        /// </summary>
        public void Kill() { active = false; }

        internal void Advance(float dt)
        {
            if (!active) return;
            if (target is UnityEngine.Object o && !o) { active = false; return; }
            if (!started)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                Begin();
                if (!active) return;
            }
            elapsed += dt;
            Evaluate();
            if (loops > 0 && elapsed >= duration * loops) Finish();
        }

        // Jumps to the end (of the last loop; of the first when looping forever) and calls OnComplete.
        internal void Complete()
        {
            if (!active) return;
            if (!started)
            {
                Begin();
                if (!active) return;
            }
            if (loops < 0) loops = 1;
            elapsed = duration * loops;
            Evaluate();
            Finish();
        }

        void Begin()
        {
            started = true;
            apply = startup(this);
            if (onStart != null) onStart();
        }

        void Finish()
        {
            active = false;
            if (onComplete != null) onComplete();
        }

        void Evaluate()
        {
            int loop;
            float t;
            if (duration <= 0f) { loop = loops < 0 ? 0 : loops - 1; t = 1f; }
            else
            {
                loop = (int)(elapsed / duration);
                t = (elapsed - loop * duration) / duration;
                if (loops > 0 && loop >= loops) { loop = loops - 1; t = 1f; }
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            apply(Eases.Evaluate(ease, t));
        }
    }
}
