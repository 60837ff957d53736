// A small working replacement for LeanTween: scale tweens a GameObject's localScale over the time given,
// frame by frame, then runs setOnComplete's action.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal Vector3 from, to;
    internal float time, passed;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var tween = new LTDescr { target = gameObject, from = gameObject.transform.localScale, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    public static bool isTweening(GameObject gameObject) => tweens.Any(t => t.target == gameObject);

    internal static void Update()
    {
        foreach (var t in tweens.ToList())
        {
            if (!t.target)
            {
                tweens.Remove(t);
                continue;
            }
            t.passed += Time.deltaTime;
            float k = t.time > 0 ? Math.Min(1, t.passed / t.time) : 1;
            t.target.transform.localScale = t.from + (t.to - t.from) * k;
            if (k < 1) continue;
            tweens.Remove(t);
            t.onComplete?.Invoke();
        }
    }
}
