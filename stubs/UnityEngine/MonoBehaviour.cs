// Stand-in for the Unity engine's UnityEngine.MonoBehaviour: the script base class. Its messages
// (Awake, OnEnable, Start, Update...) are found by name on the script's class, private ones too,
// and run by the player loop (PlayerLoopHost); coroutines and Invoke run there as well.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal bool m_InUpdateList;

        public bool useGUILayout { get; set; } = true;
        public bool runInEditMode { get; set; }

        public static void print(object message) => Debug.Log(message);

        internal override void OnDeactivated()
        {
            base.OnDeactivated();
            // Coroutines stop when the object leaves the active hierarchy, not when the script is disabled.
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy) Scheduler.StopAll(this);
        }

        internal void OnDestroyed()
        {
            Scheduler.StopAll(this);
            Scheduler.CancelInvokes(this, null);
            if (m_Awoken) Messages.Call(this, "OnDestroy");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            // If the object is inactive, this stub returns null without logging anything. For the
            // same case, Unity logs the same inactive-object error that the IEnumerator overload
            // above logs.
            if (m_GameObject == null || !m_GameObject.activeInHierarchy) return null;
            return Scheduler.Start(this, routine, methodName);
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, c => ReferenceEquals(c.m_Root, routine));
        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, c => ReferenceEquals(c, routine));
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, c => c.m_MethodName == methodName);
        public void StopAllCoroutines() => Scheduler.StopAll(this);

        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvokes(this, methodName);
        public bool IsInvoking() => Scheduler.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);
    }

    /// <summary>Finds and calls the messages of scripts by name, as the engine does.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The script's method of that name (private too, base classes too): one taking the value, or none.</summary>
        internal static MethodInfo Find(Type type, string name, object value)
        {
            var key = (type, name);
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(key, out var cached) && (cached == null || Fits(cached, value))) return cached;
                MethodInfo best = null;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        var ps = m.GetParameters();
                        if (ps.Length == 1 && Fits(m, value)) { best = m; break; }
                        if (ps.Length == 0 && best == null) best = m;
                    }
                    if (best != null) break;
                }
                s_Cache[key] = best;
                return best;
            }
        }

        static bool Fits(MethodInfo m, object value)
        {
            var ps = m.GetParameters();
            if (ps.Length == 0) return true;
            if (ps.Length != 1) return false;
            return value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null || ps[0].HasDefaultValue : ps[0].ParameterType.IsInstanceOfType(value);
        }

        internal static bool Has(Behaviour target, string name) => target is MonoBehaviour && Find(target.GetType(), name, null) != null;

        /// <summary>Calls the message if the script has it; an exception is logged and the caller goes on.</summary>
        internal static bool Call(Behaviour target, string name, object value = null)
        {
            if (!(target is MonoBehaviour mb)) return false;
            MethodInfo m = Find(target.GetType(), name, value);
            if (m == null) return false;
            object result;
            try
            {
                var ps = m.GetParameters();
                result = m.Invoke(target, ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); return true; }
            catch (Exception e) { Debug.LogException(e, target); return true; }
            if (result is IEnumerator routine && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy)
                Scheduler.Start(mb, routine, name);
            return true;
        }

        /// <summary>Sends the message to every script of the object; true if one had it.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) any |= Call(mb, name, value);
            return any;
        }
    }
}
