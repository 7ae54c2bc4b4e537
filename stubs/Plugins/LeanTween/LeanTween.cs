// Stand-in for LeanTween: tweens of a number, a local position or an alpha, kept in one list and
// run by a hidden runner object under the player loop. Each frame a tween moves along its ease and
// calls its update callback; at the end it sets the end value exactly, calls its complete callback
// and is dropped. A ping-pong tween runs there and back, for the number of legs asked (for ever
// when none is given). A tween whose object is destroyed is dropped without callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeInSine, easeOutQuad, easeInOutQuad }

/// <summary>One tween: what it runs and its settings, set through the chained set... calls.</summary>
public class LTDescr
{
    static int s_NextId;

    public readonly int uniqueId = ++s_NextId;
    public Action onComplete;

    internal GameObject target;
    internal float from, to, time, elapsed;
    internal Action<float> apply;
    internal Action<float> onUpdate;
    internal Action<float, object> onUpdateWithObject;
    internal EaseCurve ease = EaseCurve.Linear;
    /// <summary>Legs left for a ping-pong tween; -1 for ever; 0 for a plain one.</summary>
    internal int pingPongLegs;

    public LTDescr setEase(LeanTweenType type)
    {
        switch (type)
        {
            case LeanTweenType.easeInSine: ease = EaseCurve.InSine; break;
            case LeanTweenType.easeOutQuad: ease = EaseCurve.OutQuad; break;
            case LeanTweenType.easeInOutQuad: ease = EaseCurve.InOutQuad; break;
            default: ease = EaseCurve.Linear; break;
        }
        return this;
    }

    public LTDescr setOnComplete(Action complete) { onComplete = complete; return this; }

    public LTDescr setOnUpdate(Action<float> update) { onUpdate = update; return this; }

    public LTDescr setOnUpdate(Action<float, object> update) { onUpdateWithObject = update; return this; }

    /// <summary>Drops the tween where it is, calling nothing.</summary>
    public void cleanup() => LeanTween.cancel(uniqueId);

    public LTDescr setLoopPingPong() { pingPongLegs = -1; return this; }

    public LTDescr setLoopPingPong(int legs) { pingPongLegs = legs > 0 ? legs : -1; return this; }

    /// <summary>Advances by dt; answers whether the tween is done.</summary>
    internal bool Step(float dt)
    {
        elapsed += dt;
        float t = time > 0f ? elapsed / time : 1f;
        if (pingPongLegs != 0)
        {
            int leg = (int)Mathf.Floor(t);
            bool done = pingPongLegs > 0 && leg >= pingPongLegs;
            float k = done ? (pingPongLegs % 2 == 0 ? 0f : 1f) : t - leg;
            if (!done && leg % 2 == 1) k = 1f - k;
            Set(k);
            return done;
        }
        Set(Mathf.Min(t, 1f));
        return t >= 1f;
    }

    void Set(float part)
    {
        float value = Mathf.LerpUnclamped(from, to, Easing.Apply(ease, part));
        apply?.Invoke(value);
        onUpdate?.Invoke(value);
        onUpdateWithObject?.Invoke(value, null);
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    static LeanTween s_Runner;

    /// <summary>Runs a number from one value to another, handing each step to the callback.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, from, to, time);
        d.apply = callOnUpdate;
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time) => Add(gameObject, from, to, time);

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 start = gameObject.transform.localPosition;
        LTDescr d = Add(gameObject, 0f, 1f, time);
        d.apply = k => gameObject.transform.localPosition = Vector3.LerpUnclamped(start, to, k);
        return d;
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        LTDescr d = Add(gameObject, gameObject.transform.localPosition.x, to, time);
        d.apply = x => { Vector3 p = gameObject.transform.localPosition; gameObject.transform.localPosition = new Vector3(x, p.y, p.z); };
        return d;
    }

    /// <summary>Runs the alpha of the object's widget (or of its renderer's colour) to the value.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        UIRect widget = gameObject.GetComponent<UIRect>();
        Renderer renderer = gameObject.GetComponent<Renderer>();
        float start = widget != null ? widget.alpha : renderer != null && renderer.material != null ? renderer.material.color.a : 1f;
        LTDescr d = Add(gameObject, start, to, time);
        d.apply = a =>
        {
            if (widget != null) widget.alpha = a;
            else if (renderer != null && renderer.material != null) { Color c = renderer.material.color; renderer.material.color = new Color(c.r, c.g, c.b, a); }
        };
        return d;
    }

    /// <summary>Drops the object's tweens where they are, calling nothing.</summary>
    public static void cancel(GameObject gameObject) => s_Tweens.RemoveAll(d => d.target == gameObject);

    public static void cancel(int uniqueId) => s_Tweens.RemoveAll(d => d.uniqueId == uniqueId);

    public static bool isTweening(GameObject gameObject) => s_Tweens.Exists(d => d.target == gameObject);

    static LTDescr Add(GameObject gameObject, float from, float to, float time)
    {
        if (s_Runner == null)
        {
            var go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            s_Runner = go.AddComponent<LeanTween>();
        }
        var d = new LTDescr { target = gameObject, from = from, to = to, time = time };
        s_Tweens.Add(d);
        return d;
    }

    void Update()
    {
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (!s_Tweens.Contains(d)) continue;
            if (d.target == null) { s_Tweens.Remove(d); continue; }
            if (!d.Step(Time.deltaTime)) continue;
            s_Tweens.Remove(d);
            d.onComplete?.Invoke();
        }
    }
}
