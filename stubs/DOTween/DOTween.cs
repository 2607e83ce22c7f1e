// Stand-in for DOTween (DG.Tweening): small working replacement. The tween list, advanced on engine time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        internal static System.Random random = new System.Random(0);

        static DOTween()
        {
            EngineHost.Tick += Update;
            EngineHost.Reset += Clear;
        }

        internal static void Add(Tweener tween) { tweens.Add(tween); }

        // Tweens made during this tick (in callbacks) start with the next one.
        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tweener tween in tweens.ToArray()) tween.Advance(dt);
            tweens.RemoveAll(t => !t.active);
        }

        static void Clear()
        {
            foreach (Tweener tween in tweens) tween.active = false;
            tweens.Clear();
            random = new System.Random(0);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new Tweener(null, duration, tw =>
            {
                int s = getter();
                int e = tw.relative ? s + endValue : endValue;
                return p => setter((int)Math.Round(s + (e - s) * p));
            });
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new Tweener(null, duration, tw =>
            {
                Vector2 s = getter();
                Vector2 e = tw.relative ? new Vector2(s.x + endValue.x, s.y + endValue.y) : endValue;
                return p => setter(new Vector2(s.x + (e.x - s.x) * p, s.y + (e.y - s.y) * p));
            });
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new Tweener(null, duration, tw =>
            {
                Color s = getter();
                Color e = tw.relative ? new Color(s.r + endValue.r, s.g + endValue.g, s.b + endValue.b, s.a + endValue.a) : endValue;
                return p => setter(Lerp(s, e, p));
            });
        }

        public static Tweener To(DOGetter<Rect> getter, DOSetter<Rect> setter, Rect endValue, float duration)
        {
            return new Tweener(null, duration, tw =>
            {
                Rect s = getter();
                Rect e = tw.relative ? new Rect(s.x + endValue.x, s.y + endValue.y, s.width + endValue.width, s.height + endValue.height) : endValue;
                return p => setter(new Rect(s.x + (e.x - s.x) * p, s.y + (e.y - s.y) * p,
                    s.width + (e.width - s.width) * p, s.height + (e.height - s.height) * p));
            });
        }

        // Tweens only the alpha of a colour.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, tw =>
            {
                float s = getter().a;
                float e = tw.relative ? s + endValue : endValue;
                return p => { Color c = getter(); c.a = s + (e - s) * p; setter(c); };
            });
        }

        // Kills the tweens of a target (see Matches), completing them first when asked. Returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tweener tween in Of(targetOrId))
            {
                if (complete) tween.Complete();
                tween.active = false;
                count++;
            }
            return count;
        }

        // True while a tween of the target waits its delay or runs.
        public static bool IsTweening(object targetOrId)
        {
            return Of(targetOrId).Count > 0;
        }

        // True while a LeanTween stand-in tween of the target waits its delay or runs.
        internal static bool LeanTweening(object target)
        {
            return tweens.Exists(t => t.active && t.lean && ReferenceEquals(t.target, target));
        }

        internal static List<Tweener> Of(object arg)
        {
            List<Tweener> list = new List<Tweener>();
            foreach (Tweener tween in tweens)
                if (tween.active && !tween.lean && Matches(tween.target, arg)) list.Add(tween);
            return list;
        }

        // A tween's target matches the argument itself, or a component of the tweened Transform's object
        // (IsTweening(card) is true while card.transform tweens), or the GameObject of that Transform.
        static bool Matches(object target, object arg)
        {
            if (target == null || arg == null) return false;
            if (ReferenceEquals(target, arg)) return true;
            if (arg is UnityEngine.Object o && !o) return false;
            if (arg is Component c) return ReferenceEquals(target, c.transform) || ReferenceEquals(target, c.gameObject);
            if (arg is GameObject g) return ReferenceEquals(target, g.transform);
            return false;
        }

        internal static Color Lerp(Color s, Color e, float p)
        {
            return new Color(s.r + (e.r - s.r) * p, s.g + (e.g - s.g) * p, s.b + (e.b - s.b) * p, s.a + (e.a - s.a) * p);
        }

        internal static Vector3 Lerp(Vector3 s, Vector3 e, float p)
        {
            return new Vector3(s.x + (e.x - s.x) * p, s.y + (e.y - s.y) * p, s.z + (e.z - s.z) * p);
        }

        internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        // A Vector3 value of a target (position, scale...) to an end value.
        internal static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return new Tweener(target, duration, tw =>
            {
                Vector3 s = get();
                Vector3 e = tw.relative ? Add(s, end) : end;
                return p => set(Lerp(s, e, p));
            });
        }

        // One float of a target (one axis of a position) to an end value.
        internal static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return new Tweener(target, duration, tw =>
            {
                float s = get();
                float e = tw.relative ? s + end : end;
                return p => set(s + (e - s) * p);
            });
        }

        // Euler angles to an end value: by the shortest way of each angle (fast), or straight through the
        // numbers (beyond 360, and always when relative: start plus the given turn).
        internal static Tweener Rotate(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool fast)
        {
            return new Tweener(target, duration, tw =>
            {
                Vector3 s = get();
                Vector3 e = tw.relative ? Add(s, end)
                    : fast ? new Vector3(s.x + Delta(s.x, end.x), s.y + Delta(s.y, end.y), s.z + Delta(s.z, end.z))
                    : end;
                return p => set(Lerp(s, e, p));
            });
        }

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        // A Vector3 value that passes offsets from its start value (a shake or a punch), then ends on it.
        internal static Tweener Offsets(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3[] points)
        {
            Tweener tween = new Tweener(target, duration, tw =>
            {
                Vector3 s = get();
                return p =>
                {
                    float x = Math.Clamp(p, 0f, 1f) * (points.Length - 1);
                    int i = Math.Min((int)x, points.Length - 2);
                    set(Add(s, Lerp(points[i], points[i + 1], x - i)));
                };
            });
            tween.ease = Ease.Linear;
            return tween;
        }
    }
}
