// Stand-in for DOTween (DG.Tweening): small working replacement. The DO... shortcuts on Transform and SpriteRenderer.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector(target, duration, () => target.position, v => target.position = Snap(v, snapping), endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, duration, () => target.position.x,
                x => { Vector3 v = target.position; v.x = Snap(x, snapping); target.position = v; }, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, duration, () => target.position.y,
                y => { Vector3 v = target.position; v.y = Snap(y, snapping); target.position = v; }, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector(target, duration, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, duration, () => target.localPosition.x,
                x => { Vector3 v = target.localPosition; v.x = Snap(x, snapping); target.localPosition = v; }, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, duration, () => target.localPosition.y,
                y => { Vector3 v = target.localPosition; v.y = Snap(y, snapping); target.localPosition = v; }, endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Rotate(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue, mode == RotateMode.Fast);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Rotate(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, mode == RotateMode.Fast);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            return target.DOShakeScale(duration, new Vector3(strength, strength, strength), vibrato, randomness);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato, float randomness = 90)
        {
            return DOTween.Offsets(target, duration, () => target.localScale, v => target.localScale = v, Shake(strength, vibrato, randomness));
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness = 90)
        {
            return DOTween.Offsets(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, Shake(strength, vibrato, randomness));
        }

        // Out to start + punch, then back and forth around the start (elasticity: how far back) until it rests.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Math.Max(1, vibrato);
            Vector3[] points = new Vector3[n + 2];
            for (int k = 1; k <= n; k++)
            {
                float f = 1f - (k - 1f) / n;
                if (k % 2 == 0) f *= -elasticity;
                points[k] = new Vector3(punch.x * f, punch.y * f, punch.z * f);
            }
            return DOTween.Offsets(target, duration, () => target.localScale, v => target.localScale = v, points);
        }

        // Along the waypoints from the current position (straight segments, even speed).
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // The pathType, pathMode and resolution arguments are ignored, so a CatmullRom path
            // runs along straight lines between waypoints, unlike DOTween, which curves it through
            // them.
            return new Tweener(target, duration, tw =>
            {
                Vector3[] points = new Vector3[path.Length + 1];
                points[0] = target.position;
                for (int i = 0; i < path.Length; i++) points[i + 1] = tw.relative ? DOTween.Add(points[0], path[i]) : path[i];
                float[] lengths = new float[points.Length];
                for (int i = 1; i < points.Length; i++)
                {
                    Vector3 a = points[i - 1], b = points[i];
                    lengths[i] = lengths[i - 1] + (float)Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z));
                }
                float total = lengths[lengths.Length - 1];
                if (points.Length == 1) return p => target.position = points[0];
                return p =>
                {
                    float d = Math.Clamp(p, 0f, 1f) * total;
                    int i = 1;
                    while (i < points.Length - 1 && lengths[i] < d) i++;
                    float seg = lengths[i] - lengths[i - 1];
                    target.position = DOTween.Lerp(points[i - 1], points[i], seg > 0f ? (d - lengths[i - 1]) / seg : 1f);
                };
            });
        }

        // Completes the tweens of this transform: they jump to their end and call OnComplete. Returns how many.
        public static int DOComplete(this Transform target)
        {
            int count = 0;
            foreach (Tweener tween in DOTween.Of(target))
            {
                tween.Complete();
                count++;
            }
            return count;
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                Color s = target.color;
                Color e = tw.relative ? new Color(s.r + endValue.r, s.g + endValue.g, s.b + endValue.b, s.a + endValue.a) : endValue;
                return p => target.color = DOTween.Lerp(s, e, p);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, duration, tw =>
            {
                float s = target.color.a;
                float e = tw.relative ? s + endValue : endValue;
                return p => { Color c = target.color; c.a = s + (e - s) * p; target.color = c; };
            });
        }

        // vibrato offsets that turn about by roughly half a turn each (give or take randomness degrees) and fade out.
        static Vector3[] Shake(Vector3 strength, int vibrato, float randomness)
        {
            int n = Math.Max(1, vibrato);
            Vector3[] points = new Vector3[n + 1];
            double angle = DOTween.random.NextDouble() * 360;
            for (int k = 1; k < n; k++)
            {
                angle += 180 + (DOTween.random.NextDouble() * 2 - 1) * randomness;
                float f = 1f - (float)k / n;
                float cos = (float)Math.Cos(angle * Math.PI / 180), sin = (float)Math.Sin(angle * Math.PI / 180);
                points[k] = new Vector3(strength.x * cos * f, strength.y * sin * f, strength.z * cos * f);
            }
            return points;
        }

        static float Snap(float value, bool snapping) { return snapping ? (float)Math.Round(value) : value; }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }
}
