/*
 * Easing curves that map a progress value to a point between start and end. Every curve first
 * reshapes the progress and then passes it to linear, so each returns start at 0 and end at 1.
 * Easing picks a curve by EaseType and falls back to linear for anything it does not match.
 */
using UnityEngine;

// 缓动函数: 由 start 到 end, value 为进度(0..1)
public static class EasingCurvesUtil
{
    public enum EaseType
    {
        linear,
        /// <summary>
        /// Alias of linear, so both names reach the default branch.
        /// </summary>
        Linear = linear,
        easeInQuad,
        easeOutQuad,
        easeOutCubic,
        easeOutQuart,
        easeOutBack,
        easeOutElastic,
        /// <summary>
        /// The only name that selects the private easeInSine.
        /// </summary>
        easeInSineX,
    }

    public static float Easing(float start, float end, float value, EaseType type)
    {
        switch (type)
        {
            case EaseType.easeInQuad: return easeInQuad(start, end, value);
            case EaseType.easeOutQuad: return easeOutQuad(start, end, value);
            case EaseType.easeOutCubic: return easeOutCubic(start, end, value);
            case EaseType.easeOutQuart: return easeOutQuart(start, end, value);
            case EaseType.easeOutBack: return easeOutBack(start, end, value);
            case EaseType.easeOutElastic: return easeOutElastic(start, end, value);
            case EaseType.easeInSineX: return easeInSine(start, end, value);
            default: return linear(start, end, value);
        }
    }

    public static float linear(float start, float end, float value)
    {
        return start + (end - start) * value;
    }

    public static float easeInQuad(float start, float end, float value)
    {
        return linear(start, end, value * value);
    }

    public static float easeOutQuad(float start, float end, float value)
    {
        // Example: progress 0.5 becomes 0.75, so the output is three quarters of the way at half
        // time.
        return linear(start, end, value * (2f - value));
    }

    public static float easeOutCubic(float start, float end, float value)
    {
        value -= 1f;
        // Example: 0.5 shifts to -0.5, cubes to -0.125, and gives 0.875.
        return linear(start, end, value * value * value + 1f);
    }

    public static float easeOutQuart(float start, float end, float value)
    {
        value -= 1f;
        return linear(start, end, 1f - value * value * value * value);
    }

    static float easeOutBack(float start, float end, float value)
    {
        const float s = 1.70158f;
        value -= 1f;
        // Overshoots end before settling: 0.9 shifts to -0.1, and 0.01 × (2.70158 × -0.1 +
        // 1.70158) + 1 ≈ 1.014.
        return linear(start, end, value * value * ((s + 1f) * value + s) + 1f);
    }

    public static float easeOutElastic(float start, float end, float value)
    {
        // Outside (0, 1) the progress is clamped, so the curve holds start below 0 and end above 1
        // instead of oscillating.
        if (value <= 0f || value >= 1f)
        {
            return linear(start, end, Mathf.Clamp01(value));
        }
        const float p = 0.3f;
        // p is the wobble's period in progress units; the 2^(-10·value) factor shrinks the wobble
        // toward 1.
        return linear(start, end, Mathf.Pow(2f, -10f * value) * Mathf.Sin((value - p / 4f) * (2f * Mathf.PI) / p) + 1f);
    }

    static float easeInSine(float start, float end, float value)
    {
        return linear(start, end, 1f - Mathf.Cos(value * Mathf.PI * 0.5f));
    }
}
