// Stand-in for LeanTween (not rebuilt): the ease and loop kinds, with the easing curves.
using System;

/// <summary>
/// This enum has fewer members than LeanTween's, so the numeric values of its members differ.
/// </summary>
public enum LeanTweenType
{
    linear, easeOutQuad, easeInQuad, easeInQuart, easeOutQuart, easeInOutSine,
    easeInBack, easeOutBack, easeOutElastic, once, clamp, pingPong
}

static class LeanTweenEase
{
    const float Back = 1.70158f;

    public static float Apply(LeanTweenType ease, float t)
    {
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInQuart: return t * t * t * t;
            case LeanTweenType.easeOutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
            case LeanTweenType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
            case LeanTweenType.easeInBack: return t * t * ((Back + 1f) * t - Back);
            case LeanTweenType.easeOutBack: { float u = t - 1f; return u * u * ((Back + 1f) * u + Back) + 1f; }
            case LeanTweenType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075f) * (2 * Math.PI) / 0.3f)) + 1f;
            default: return t;
        }
    }
}
