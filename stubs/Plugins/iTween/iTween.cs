// Stand-in for iTween: each call puts a tween component on the target object. Under the player
// loop it waits out its delay, takes the start value, moves the value along its ease each frame
// (sending "onupdate" with the value for ValueTo), and at the end sets the end value exactly,
// calls "oncomplete" (a method name sent to the object, or a delegate) and removes itself. Looping
// tweens ("looptype" loop or pingPong) run until stopped. Argument names are taken in any case.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInSine, easeOutSine, easeInCubic, easeOutCubic, easeOutQuad }

    public enum LoopType { none, loop, pingPong }

    enum Kind { MoveTo, MoveBy, Value, Shake, ScaleTo, RotateTo }

    Kind m_Kind;
    Dictionary<string, object> m_Args;
    float m_Time = 1f, m_Delay, m_Elapsed;
    EaseCurve m_Ease = EaseCurve.Linear;
    LoopType m_Loop = LoopType.none;
    bool m_Local, m_Started, m_Unscaled;
    Vector3 m_From, m_To;
    Vector3[] m_Path;
    Quaternion m_FromRot, m_ToRot;
    float m_FromValue, m_ToValue;

    /// <summary>Pairs of name and value as a table.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves the object to "position" (world, or local with "islocal") or along "path".</summary>
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, Kind.MoveTo, args);

    public static void MoveTo(GameObject target, Vector3 position, float time) => Launch(target, Kind.MoveTo, Hash("position", position, "time", time));

    public static void MoveBy(GameObject target, Vector3 amount, float time) => Launch(target, Kind.MoveBy, Hash("amount", amount, "time", time));

    /// <summary>Moves the object by "amount" (or "x", "y", "z") from where it is.</summary>
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, Kind.MoveBy, args);

    /// <summary>Runs a number from "from" to "to", handing each step to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, Kind.Value, args);

    public static void ShakePosition(GameObject target, Vector3 amount, float time) => Launch(target, Kind.Shake, Hash("amount", amount, "time", time));

    /// <summary>Shakes the object about where it is by up to "amount" (or "x", "y", "z"), less and less, and puts it back.</summary>
    public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, Kind.Shake, args);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, Kind.ScaleTo, args);

    public static void RotateTo(GameObject target, Vector3 rotation, float time) => Launch(target, Kind.RotateTo, Hash("rotation", rotation, "time", time));

    /// <summary>Stops every tween on the object where it is, calling nothing.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (var t in target.GetComponents<iTween>()) { t.enabled = false; Destroy(t); }
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        if (target == null) return;
        var tween = target.AddComponent<iTween>();
        tween.m_Kind = kind;
        tween.m_Args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in args) tween.m_Args[e.Key.ToString()] = e.Value;
        tween.m_Time = Math.Max(0f, tween.Float("time", 1f));
        tween.m_Delay = tween.Float("delay", 0f);
        tween.m_Local = tween.Bool("islocal");
        tween.m_Unscaled = tween.Bool("ignoretimescale");
        if (tween.m_Args.TryGetValue("easetype", out var ease)) tween.m_Ease = ToCurve(ease);
        if (tween.m_Args.TryGetValue("looptype", out var loop)) tween.m_Loop = loop is LoopType lt ? lt : (LoopType)Enum.Parse(typeof(LoopType), loop.ToString(), true);
    }

    static EaseCurve ToCurve(object ease)
    {
        EaseType e = ease is EaseType et ? et : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        switch (e)
        {
            case EaseType.easeInSine: return EaseCurve.InSine;
            case EaseType.easeOutSine: return EaseCurve.OutSine;
            case EaseType.easeInCubic: return EaseCurve.InCubic;
            case EaseType.easeOutCubic: return EaseCurve.OutCubic;
            case EaseType.easeOutQuad: return EaseCurve.OutQuad;
            default: return EaseCurve.Linear;
        }
    }

    float Float(string key, float fallback) => m_Args.TryGetValue(key, out var v) && v != null ? Convert.ToSingle(v) : fallback;

    bool Bool(string key) => m_Args.TryGetValue(key, out var v) && v is bool b && b;

    Vector3 Amount(Vector3 fallback)
    {
        if (m_Args.TryGetValue("amount", out var a) && a is Vector3 v) return v;
        return new Vector3(Float("x", fallback.x), Float("y", fallback.y), Float("z", fallback.z));
    }

    Vector3 Position { get => m_Local ? transform.localPosition : transform.position; set { if (m_Local) transform.localPosition = value; else transform.position = value; } }

    void Begin()
    {
        m_Started = true;
        switch (m_Kind)
        {
            case Kind.MoveTo:
                m_From = Position;
                if (m_Args.TryGetValue("path", out var p) && p is Vector3[] path && path.Length > 0) { m_Path = path; m_To = path[path.Length - 1]; }
                else m_To = m_Args.TryGetValue("position", out var pos) && pos is Vector3 v ? v : m_From;
                break;
            case Kind.MoveBy:
                m_Local = true;
                m_From = transform.localPosition;
                m_To = m_From + Amount(Vector3.zero);
                break;
            case Kind.Shake:
                m_From = transform.localPosition;
                m_To = Amount(Vector3.zero);
                break;
            case Kind.ScaleTo:
                m_From = transform.localScale;
                m_To = m_Args.TryGetValue("scale", out var s) && s is Vector3 sv ? sv : new Vector3(Float("x", m_From.x), Float("y", m_From.y), Float("z", m_From.z));
                break;
            case Kind.RotateTo:
                m_FromRot = transform.rotation;
                m_ToRot = Quaternion.Euler(m_Args.TryGetValue("rotation", out var r) && r is Vector3 rv ? rv : transform.eulerAngles);
                break;
            case Kind.Value:
                m_FromValue = Float("from", 0f);
                m_ToValue = Float("to", 0f);
                break;
        }
    }

    void Apply(float t)
    {
        float e = Easing.Apply(m_Ease, t);
        switch (m_Kind)
        {
            case Kind.MoveTo: Position = m_Path != null ? OnPath(e) : Vector3.LerpUnclamped(m_From, m_To, e); break;
            case Kind.MoveBy: transform.localPosition = Vector3.LerpUnclamped(m_From, m_To, e); break;
            case Kind.ScaleTo: transform.localScale = Vector3.LerpUnclamped(m_From, m_To, e); break;
            case Kind.RotateTo: transform.rotation = Quaternion.Slerp(m_FromRot, m_ToRot, e); break;
            case Kind.Shake:
                float left = 1f - t;
                transform.localPosition = t >= 1f ? m_From : m_From + new Vector3(
                    UnityEngine.Random.Range(-m_To.x, m_To.x) * left, UnityEngine.Random.Range(-m_To.y, m_To.y) * left, UnityEngine.Random.Range(-m_To.z, m_To.z) * left);
                break;
            case Kind.Value:
                float value = Mathf.LerpUnclamped(m_FromValue, m_ToValue, e);
                Call("onupdate", "onupdatetarget", value);
                break;
        }
    }

    /// <summary>The point a part of the way along the path, the path's legs counted by length.</summary>
    Vector3 OnPath(float part)
    {
        var points = new List<Vector3> { m_From };
        points.AddRange(m_Path);
        float total = 0f;
        for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
        if (total <= 0f) return points[points.Count - 1];
        float want = total * Mathf.Clamp01(part);
        for (int i = 1; i < points.Count; i++)
        {
            float leg = Vector3.Distance(points[i - 1], points[i]);
            if (want <= leg) return leg > 0f ? Vector3.Lerp(points[i - 1], points[i], want / leg) : points[i];
            want -= leg;
        }
        return points[points.Count - 1];
    }

    /// <summary>Calls a callback argument: a delegate, or a method name sent to its target object (the tweened one by default).</summary>
    void Call(string key, string targetKey, object value)
    {
        if (!m_Args.TryGetValue(key, out var cb) || cb == null) return;
        switch (cb)
        {
            case Action<object> withValue: withValue(value); break;
            case Action<float> withFloat: withFloat(Convert.ToSingle(value)); break;
            case Action plain: plain(); break;
            default:
                var target = m_Args.TryGetValue(targetKey, out var t) && t is GameObject go ? go : gameObject;
                target.SendMessage(cb.ToString(), value, SendMessageOptions.DontRequireReceiver);
                break;
        }
    }

    void Update()
    {
        float dt = m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (m_Delay > 0f) { m_Delay -= dt; if (m_Delay > 0f) return; dt = -m_Delay; m_Delay = 0f; }
        if (!m_Started) Begin();
        m_Elapsed += dt;
        float t = m_Time > 0f ? m_Elapsed / m_Time : 1f;
        switch (m_Loop)
        {
            case LoopType.loop: Apply(t % 1f); return;
            case LoopType.pingPong: { float k = t % 2f; Apply(k <= 1f ? k : 2f - k); return; }
        }
        if (t < 1f) { Apply(t); return; }
        Apply(1f);
        if (m_Kind == Kind.Shake) transform.localPosition = m_From;
        enabled = false;
        Destroy(this);
        Call("oncomplete", "oncompletetarget", m_Args.TryGetValue("oncompleteparams", out var prm) ? prm : null);
    }
}
