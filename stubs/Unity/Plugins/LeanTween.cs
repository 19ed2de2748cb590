// Stand-in for the LeanTween plug-in: a rotation about z played on the frame loop, then the callback.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        var tween = new LTDescr(gameObject.transform, to, time);
        tweens.Add(tween);
        return tween;
    }

    internal static bool Playing => tweens.Count > 0;

    internal static void Clear()
    {
        tweens.Clear();
    }

    /// <summary>Moves every tween on by one frame; a finished one calls back and is dropped.</summary>
    internal static void Step(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.Step(deltaTime))
            {
                tweens.Remove(tween);
            }
        }
    }
}
