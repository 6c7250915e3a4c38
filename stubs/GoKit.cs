// Replacement for the GoKit tween library: tweens that only time, then call their complete handler.
// Go ticks them from an object of its own, so they run on while the target's object is inactive.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Go : MonoBehaviour
{
    static Go instance;
    readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        if (!instance) instance = new GameObject("GoKit").AddComponent<Go>();
        GoTween tween = new GoTween { duration = duration };
        instance.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (GoTween tween in tweens.ToList())
            if ((tween.elapsed += Time.deltaTime) >= tween.duration)
            {
                tweens.Remove(tween);
                tween.onComplete?.Invoke(tween);
            }
    }
}

public class GoTweenConfig
{
}

public class GoTween
{
    internal float duration, elapsed;
    internal Action<GoTween> onComplete;

    public void setOnCompleteHandler(Action<GoTween> onComplete) => this.onComplete = onComplete;
}
