// Stand-in for the GoKit tween library, written for this project from the game's calls. Go is a
// MonoBehaviour of its own, made on the first tween, that the engine updates once a frame.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
    private static Go instance;

    private readonly List<Tween> tweens = new List<Tween>();

    public static Tween to(object target, float duration, TweenConfig config)
    {
        if (instance == null)
        {
            new GameObject("GoKit").AddComponent<Go>();
        }

        Tween tween = new Tween(target, duration, config);
        instance.tweens.Add(tween);
        return tween;
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        // A handler may start new tweens; those begin on the next frame.
        foreach (Tween tween in tweens.ToArray())
        {
            if (tween.Advance(Time.deltaTime))
            {
                tweens.Remove(tween);
                tween.Complete();
            }
        }
    }
}
