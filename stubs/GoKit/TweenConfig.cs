// Stand-in for GoKit's TweenConfig and EaseType, written for this project from the game's calls.
// The game reuses configs: a later onComplete or setDelay replaces the earlier one.
using System;
using System.Collections.Generic;

public enum EaseType
{
    Linear,
    CubicInOut,
    SineOut,
    BackIn
}

public class TweenConfig
{
    internal struct FloatProperty
    {
        public string name;
        public float value;
        public bool isRelative;
    }

    internal readonly List<FloatProperty> properties = new List<FloatProperty>();
    internal float delay;
    internal EaseType easeType = EaseType.Linear;
    internal Action<AbstractTween> completeHandler;

    public TweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
    {
        FloatProperty property = new FloatProperty();
        property.name = propertyName;
        property.value = endValue;
        property.isRelative = isRelative;
        properties.Add(property);
        return this;
    }

    public TweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    public TweenConfig setEaseType(EaseType type)
    {
        easeType = type;
        return this;
    }

    public TweenConfig onComplete(Action<AbstractTween> handler)
    {
        completeHandler = handler;
        return this;
    }
}
