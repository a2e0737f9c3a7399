// Stand-in for the LeanTween library: LeanTween, LTDescr and LeanTweenType, a small tween engine of its own run by the
// player loop (StandInRunner).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only these eases exist here. LeanTween's enum has many more, such as easeOutQuad right after
/// linear, so the other eases are missing and the numbers behind these names differ from the
/// library's.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeOutCubic, easeInOutCubic, easeOutSine, easeInOutSine, easeOutExpo, easeOutElastic }

public class LTDescr
{
    internal GameObject obj;
    public Transform trans;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal bool hasFrom, started, done;
    float time, delay, passed;
    int legs, direction = 1;
    bool ignoreTimeScale;
    LeanTweenType ease = LeanTweenType.linear;
    Action<float> onUpdate;
    public Action onComplete;

    internal LTDescr(GameObject obj, float time, Vector3 to) { this.obj = obj; trans = obj.transform; this.time = time; this.to = to; }

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    /// <summary>n times there and back (-1: for ever).</summary>
    public LTDescr setLoopPingPong(int loops) { legs = loops < 0 ? -1 : 2 * loops - 1; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
    public LTDescr setFrom(Vector3 from) { this.from = from; hasFrom = true; return this; }
    public void cancel() { done = true; }
    public void cleanup() { done = true; onComplete = null; onUpdate = null; }

    internal void Step()
    {
        if (done) return;
        if (!obj) { done = true; return; }
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
        if (!started) { started = true; if (!hasFrom) from = get(); }
        passed += dt;
        float r = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        Vector3 v = Vector3.LerpUnclamped(from, to, Ease(ease, direction > 0 ? r : 1f - r));
        set?.Invoke(v);
        onUpdate?.Invoke(v.x);
        if (r < 1f) return;
        if (legs != 0) { if (legs > 0) legs--; direction = -direction; passed = 0f; return; }
        done = true;
        onComplete?.Invoke();
    }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) / 2f;
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case LeanTweenType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case LeanTweenType.easeOutElastic:
                return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * 2f * Mathf.PI / 3f) + 1f;
            default: return t;
        }
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject go, float time, Vector3 to, Func<Vector3> get, Action<Vector3> set)
    {
        StandInRunner.Ensure();
        var d = new LTDescr(go, time, to) { get = get, set = set };
        tweens.Add(d);
        return d;
    }

    internal static void Step()
    {
        foreach (LTDescr d in tweens.ToArray()) d.Step();
        tweens.RemoveAll(d => d.done);
    }

    internal static void Clear() { tweens.Clear(); }

    public static LTDescr value(GameObject go, Action<float> callback, float from, float to, float time)
    {
        return value(go, from, to, time).setOnUpdate(callback);
    }
    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        return Add(go, time, new Vector3(to, 0, 0), null, null).setFrom(new Vector3(from, 0, 0));
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, to, () => t.localScale, v => t.localScale = v);
    }
    public static LTDescr scale(RectTransform rt, Vector3 to, float time) { return scale(rt.gameObject, to, time); }
    public static LTDescr scaleX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, new Vector3(to, 0, 0), () => new Vector3(t.localScale.x, 0, 0), v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z));
    }
    public static LTDescr scaleY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, new Vector3(to, 0, 0), () => new Vector3(t.localScale.y, 0, 0), v => t.localScale = new Vector3(t.localScale.x, v.x, t.localScale.z));
    }

    /// <summary>Moves a RectTransform's anchoredPosition3D.</summary>
    public static LTDescr move(RectTransform rt, Vector3 to, float time)
    {
        return Add(rt.gameObject, time, to, () => rt.anchoredPosition3D, v => rt.anchoredPosition3D = v);
    }
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, to, () => t.localPosition, v => t.localPosition = v);
    }
    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, new Vector3(to, 0, 0), () => new Vector3(t.localPosition.x, 0, 0), v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z));
    }

    /// <summary>Fades the alpha of the UI Graphic on the RectTransform's object.</summary>
    public static LTDescr alpha(RectTransform rt, float to, float time)
    {
        Graphic g = rt.GetComponent<Graphic>();
        return Add(rt.gameObject, time, new Vector3(to, 0, 0),
            () => new Vector3(g != null ? g.color.a : 1f, 0, 0),
            v => { if (g != null) { Color c = g.color; c.a = v.x; g.color = c; } });
    }

    public static bool isTweening(GameObject go) { return tweens.Exists(d => !d.done && d.obj == go); }
    public static void cancel(GameObject go) { foreach (LTDescr d in tweens) if (d.obj == go) d.done = true; }
}
