// Stand-in for DOTween (DG.Tweening): small working replacement. The eases the game uses.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// This stub lists only some of DOTween's eases; DOTween's Ease also has values such as InQuad,
    /// InCubic, InExpo and InElastic, which are missing here.
    /// </summary>
    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, OutQuad, OutCubic, OutQuint, InOutQuint, InCirc, OutCirc,
        InBack, OutBack, InOutBack, OutElastic, OutBounce, InOutBounce
    }

    internal static class Eases
    {
        const float Back = 1.70158f;

        // Progress t (0..1) to eased progress (back and elastic go a little beyond 0..1).
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.OutCubic: return 1f - (float)Math.Pow(1f - t, 3);
                case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16f * (float)Math.Pow(t, 5) : 1f - (float)Math.Pow(2f - 2f * t, 5) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0f, 1f - (t - 1f) * (t - 1f)));
                case Ease.InBack: return (Back + 1f) * t * t * t - Back * t * t;
                case Ease.OutBack: return 1f + (Back + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + Back * (t - 1f) * (t - 1f);
                case Ease.InOutBack:
                {
                    float s = Back * 1.525f;
                    if (t < 0.5f) return (2f * t) * (2f * t) * ((s + 1f) * 2f * t - s) / 2f;
                    float u = 2f * t - 2f;
                    return (u * u * ((s + 1f) * u + s) + 2f) / 2f;
                }
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
