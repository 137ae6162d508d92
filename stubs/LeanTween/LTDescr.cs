// Stand-in for LeanTween (not rebuilt): one running tween and its chainable setters.
using System;
using UnityEngine;

public class LTDescr
{
    public Action onComplete;

    internal GameObject target;
    internal bool hasTarget;
    internal float duration, passed;
    internal Action<float> apply;          // takes the eased ratio (0 = start, 1 = end)
    internal Action<float> onUpdate;       // for value tweens: the current value
    internal float lastValue;            // eased ratio, or the value of a float value tween
    internal LeanTweenType ease = LeanTweenType.linear, loopType = LeanTweenType.once;
    internal int loopCount;
    internal bool reversed, ignoreTimeScale, destroyOnComplete, done;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setEaseInQuad() { return setEase(LeanTweenType.easeInQuad); }
    public LTDescr setEaseOutQuad() { return setEase(LeanTweenType.easeOutQuad); }
    public LTDescr setEaseInQuart() { return setEase(LeanTweenType.easeInQuart); }
    public LTDescr setEaseOutQuart() { return setEase(LeanTweenType.easeOutQuart); }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setDestroyOnComplete(bool doesDestroy) { destroyOnComplete = doesDestroy; return this; }

    public LTDescr setLoopPingPong()
    {
        loopType = LeanTweenType.pingPong;
        if (loopCount == 0) loopCount = -1;
        return this;
    }

    // Number of passes; below 0 loops for ever.
    public LTDescr setRepeat(int repeat)
    {
        loopCount = repeat;
        if (loopType == LeanTweenType.once && (repeat > 1 || repeat < 0)) loopType = LeanTweenType.clamp;
        return this;
    }

    // Advances by the frame's time; returns false once the tween has ended.
    internal bool Step()
    {
        if (hasTarget && target == null) return false;
        passed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        while (passed >= duration)
        {
            if (loopType == LeanTweenType.once || loopCount == 0 || loopCount == 1)
            {
                Set(reversed ? 0f : 1f);
                done = true;
                onComplete?.Invoke();
                if (destroyOnComplete && hasTarget && target != null) UnityEngine.Object.Destroy(target);
                return false;
            }
            if (loopCount > 1) loopCount--;
            if (loopType == LeanTweenType.pingPong) reversed = !reversed;
            if (duration <= 0f) { passed = 0f; break; }
            passed -= duration;
        }
        float t = passed / duration;
        Set(reversed ? 1f - t : t);
        return true;
    }

    internal void Set(float ratio)
    {
        lastValue = LeanTweenEase.Apply(ease, ratio);
        apply(lastValue); // a value tween turns lastValue into its own value
        onUpdate?.Invoke(lastValue);
    }
}
