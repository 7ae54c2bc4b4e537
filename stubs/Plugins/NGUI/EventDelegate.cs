// Stand-in for NGUI's EventDelegate: a callback kept in a list (onClick, onChange...), either a
// plain delegate or a script's method found by name, with parameters filled before the call.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    /// <summary>A value handed to the named method when the delegate runs.</summary>
    public class Parameter
    {
        /// <summary>
        /// Holds only a direct value; NGUI's Parameter can also read its value from a named field
        /// or property of a linked object.
        /// </summary>
        public object value;
        public Type expectedType = typeof(void);
        public Parameter() { }
        public Parameter(object value) { this.value = value; }
    }

    /// <summary>The delegate that is running now (set during Execute).</summary>
    public static EventDelegate current;

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;
    MethodInfo mMethod;
    Parameter[] mParameters;

    public bool oneShot;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
        if (target != null && !string.IsNullOrEmpty(methodName))
        {
            for (Type t = target.GetType(); t != null && mMethod == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName) { mMethod = m; break; }
        }
        int count = mMethod != null ? mMethod.GetParameters().Length : 0;
        mParameters = new Parameter[count];
        for (int i = 0; i < count; i++) mParameters[i] = new Parameter();
    }

    public MonoBehaviour target => mTarget;
    public string methodName => mMethodName;
    public Parameter[] parameters => mParameters ?? (mParameters = new Parameter[0]);
    public bool isValid => mCallback != null || (mTarget != null && mMethod != null);
    public bool isEnabled => mCallback != null || (mTarget != null && mTarget.enabled);

    /// <summary>Runs the callback, or the named method with the parameters' values.</summary>
    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (mTarget == null || mMethod == null) return false;
        object[] args = new object[mParameters.Length];
        for (int i = 0; i < args.Length; i++) args[i] = mParameters[i]?.value;
        mMethod.Invoke(mTarget, args);
        return true;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj)) return true;
        if (obj is Callback cb) return mCallback != null && mCallback.Equals(cb);
        if (obj is EventDelegate d)
        {
            if (mCallback != null) return mCallback.Equals(d.mCallback);
            return mTarget != null && mTarget == d.mTarget && mMethodName == d.mMethodName;
        }
        return false;
    }

    public override int GetHashCode() => mCallback != null ? mCallback.GetHashCode() : (mMethodName?.GetHashCode() ?? 0);

    public override string ToString() => mCallback != null ? mCallback.Method.Name : (mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : "[delegate]");

    /// <summary>Runs every delegate of the list; one-shot ones leave it after running.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            // Null entries are removed from the list here, whereas NGUI's Execute only skips them
            // and leaves them in place.
            if (del == null) { list.RemoveAt(i); continue; }
            EventDelegate prev = current;
            current = del;
            try { del.Execute(); }
            finally { current = prev; }
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) { list.RemoveAt(i); continue; }
            i++;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate d in list) if (d != null && d.isValid) return true;
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) => Add(list, ev, ev != null && ev.oneShot);

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
        // The caller's own instance is stored and its oneShot flag overwritten; NGUI's version
        // adds a new copy built from the target, method name and parameters, leaving the argument
        // unchanged.
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
        return false;
    }
}
