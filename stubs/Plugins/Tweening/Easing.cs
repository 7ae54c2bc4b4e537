// The easing curves the tween stand-ins (iTween, LeanTween) share: each maps the part of the time
// gone (0 to 1) to the part of the way gone.
using UnityEngine;

internal enum EaseCurve { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }

internal static class Easing
{
    internal static float Apply(EaseCurve curve, float t)
    {
        t = Mathf.Clamp01(t);
        switch (curve)
        {
            case EaseCurve.InSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case EaseCurve.OutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
            case EaseCurve.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case EaseCurve.InQuad: return t * t;
            case EaseCurve.OutQuad: return t * (2f - t);
            case EaseCurve.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseCurve.InCubic: return t * t * t;
            case EaseCurve.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case EaseCurve.InOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
            default: return t;
        }
    }
}
