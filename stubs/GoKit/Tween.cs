// Stand-in for GoKit's tweens, written for this project from the game's calls. A tween takes what
// its config holds when it is made, waits the delay, then moves each named float property of the
// target from its value when the move starts to the end value, eased.
using System;
using System.Collections.Generic;
using System.Reflection;

public abstract class AbstractTween
{
}

public class Tween : AbstractTween
{
    private readonly float duration;
    private readonly float delay;
    private readonly EaseType easeType;
    private readonly Action<AbstractTween> onComplete;
    private readonly List<TweenConfig.FloatProperty> properties;
    private float[] startValues;
    private float elapsed;

    public Tween(object target, float duration, TweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        delay = config.delay;
        easeType = config.easeType;
        onComplete = config.completeHandler;
        properties = new List<TweenConfig.FloatProperty>(config.properties);
    }

    public object target { get; private set; }

    /// <summary>
    /// Returns true once the end values are set.
    /// </summary>
    internal bool Advance(float deltaTime)
    {
        elapsed += deltaTime;
        if (elapsed < delay)
        {
            return false;
        }

        if (startValues == null)
        {
            startValues = new float[properties.Count];
            for (int i = 0; i < properties.Count; i++)
            {
                startValues[i] = (float)Property(properties[i].name).GetValue(target);
            }
        }

        float t = duration > 0f ? Math.Min((elapsed - delay) / duration, 1f) : 1f;
        float eased = Ease(easeType, t);
        for (int i = 0; i < properties.Count; i++)
        {
            float end = properties[i].isRelative ? startValues[i] + properties[i].value : properties[i].value;
            float value = t >= 1f ? end : startValues[i] + (end - startValues[i]) * eased;
            Property(properties[i].name).SetValue(target, value);
        }
        return t >= 1f;
    }

    internal void Complete()
    {
        if (onComplete != null)
        {
            onComplete(this);
        }
    }

    private PropertyInfo Property(string name)
    {
        return target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
    }

    private static float Ease(EaseType easeType, float t)
    {
        switch (easeType)
        {
            case EaseType.CubicInOut:
                return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 3) / 2f;
            case EaseType.SineOut:
                return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.BackIn:
                const float overshoot = 1.70158f;
                return t * t * ((overshoot + 1f) * t - overshoot);
            default:
                return t;
        }
    }
}
