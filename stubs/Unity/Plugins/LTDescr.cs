// Stand-in for the LeanTween plug-in's LTDescr: one tween of a transform's z angle.
using System;
using UnityEngine;

public class LTDescr
{
    readonly Transform target;
    readonly float from;
    readonly float to;
    readonly float time;
    float passed;
    Action onComplete;

    internal LTDescr(Transform target, float to, float time)
    {
        this.target = target;
        from = target.localEulerAngles.z;
        this.to = to;
        this.time = time;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    internal bool Step(float deltaTime)
    {
        passed += deltaTime;
        float part = time <= 0 ? 1 : Math.Min(1, passed / time);
        Vector3 angles = target.localEulerAngles;
        target.localEulerAngles = new Vector3(angles.x, angles.y, from + (to - from) * part);
        if (part >= 1)
        {
            onComplete?.Invoke();
        }
        return part >= 1;
    }
}
