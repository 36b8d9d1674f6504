// Stand-in for the LeanTween tweening library: the calls the game makes (delayedCall, scale, move, value,
// setDelay, setLoopPingPong, setEaseShake, setOnComplete), advanced by the frame loop's time. Not the library.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal float delay, time, passed;
    internal int pingPongs;
    internal bool started;
    internal GameObject target;
    internal Func<float> from;
    internal float to = 1f;
    internal Action<float> apply;
    internal Action onComplete;
    float start;

    public LTDescr setDelay(float d) { delay = d; return this; }
    public LTDescr setLoopPingPong(int loops) { pingPongs = loops; return this; }
    /// <summary>
    /// Changes nothing in this stub, so the tween keeps an even pace, unlike LeanTween, where it
    /// sets a shake easing curve.
    /// </summary>
    public LTDescr setEaseShake() { return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

    /// <summary>Advances the tween; true when it has ended.</summary>
    internal bool Tick(float dt)
    {
        if (target != null && !target) return true;
        if (delay > 0) { delay -= dt; return false; }
        if (!started) { started = true; start = from == null ? 0 : from(); }
        passed += dt;
        int legs = 1 + pingPongs * 2 - (pingPongs > 0 ? 1 : 0);
        float total = time * legs;
        float t = time <= 0 ? 1 : Math.Min(passed, total) / time;
        int leg = Math.Min((int)t, legs - 1);
        float k = t - leg;
        if (leg % 2 == 1) k = 1 - k;
        if (apply != null) apply(start + (to - start) * k);
        if (passed < total) return false;
        if (onComplete != null) onComplete();
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    internal static int Count { get { return tweens.Count; } }

    internal static void Clear() { tweens.Clear(); }

    internal static void Update(float dt)
    {
        foreach (var t in tweens.ToList())
        {
            bool done;
            try { done = t.Tick(dt); }
            catch (Exception e) { Debug.LogException(e); done = true; }
            if (done) tweens.Remove(t);
        }
    }

    static LTDescr Add(LTDescr d) { tweens.Add(d); return d; }

    public static LTDescr delayedCall(float delay, Action callback)
    {
        return Add(new LTDescr { delay = delay, onComplete = callback });
    }

    public static LTDescr scale(RectTransform rt, Vector3 to, float time) { return scale(rt.gameObject, to, time); }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        return Tween(go, () => go.transform.localScale, v => go.transform.localScale = v, to, time);
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        return Tween(go, () => go.transform.position, v => go.transform.position = v, to, time);
    }

    /// <summary>Moves a vector from its value when the tween starts (after its delay) to the target.</summary>
    static LTDescr Tween(GameObject go, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(new LTDescr { target = go, time = time, from = () => { from = get(); return 0f; }, apply = k => set(Vector3.Lerp(from, to, k)) });
    }

    public static LTDescr value(GameObject go, Action<float> callback, float from, float to, float time)
    {
        return Add(new LTDescr { target = go, time = time, from = () => from, to = to, apply = callback });
    }
}
