// Stand-in for the Easing helper that came with the Spline library (easing/spline helper library): EaseIn,
// EaseOut and EaseInOut map a linear step in 0..1 through the curve family the EasingType names.
using System;

/// <summary>
/// The curve family: Linear, Sine, and the quadratic (OUT_QUAD) and cubic (OUT_CUBIC) power curves as this
/// game's copy of the enum names them. Which end is eased is chosen by the Easing method called.
/// </summary>
public enum EasingType
{
    Linear,
    Sine,
    OUT_QUAD,
    OUT_CUBIC
}

/// <summary>The three ways an easing curve is applied (Easing.EaseIn, EaseOut, EaseInOut).</summary>
public enum EasingMode
{
    EaseIn,
    EaseOut,
    EaseInOut
}

public static class Easing
{
    /// <summary>Starts slowly and speeds up towards 1.</summary>
    public static float EaseIn(double linearStep, EasingType type)
    {
        double t = Clamp01(linearStep);
        switch (type)
        {
            case EasingType.Sine:
                return (float)(1.0 - Math.Cos(t * Math.PI / 2.0));
            case EasingType.OUT_QUAD:
                return (float)(t * t);
            case EasingType.OUT_CUBIC:
                return (float)(t * t * t);
            default:
                return (float)t;
        }
    }

    /// <summary>Starts fast and slows down into 1 (the mirror of EaseIn).</summary>
    public static float EaseOut(double linearStep, EasingType type)
    {
        return 1f - EaseIn(1.0 - Clamp01(linearStep), type);
    }

    /// <summary>Eases in over the first half and out over the second.</summary>
    public static float EaseInOut(double linearStep, EasingType type)
    {
        double t = Clamp01(linearStep);
        if (t < 0.5) return EaseIn(t * 2.0, type) / 2f;
        return 0.5f + EaseOut(t * 2.0 - 1.0, type) / 2f;
    }

    private static double Clamp01(double t)
    {
        return t < 0.0 ? 0.0 : t > 1.0 ? 1.0 : t;
    }
}
