// Stand-in for the Unity engine's coroutine types (Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, CustomYieldInstruction, WaitUntil, AsyncOperation) and the scheduler that steps coroutines and Invoke calls each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_StepFrame;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    /// <summary>A load that the stand-in finishes at once (or when its task ends).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_IsDone;
        public bool isDone => m_IsDone == null || m_IsDone();
        /// <summary>
        /// Progress here is only ever 0 or 1, while Unity raises it in steps as the load goes on.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public int priority { get; set; }
        /// <summary>
        /// This property and priority are only stored. Setting this false does not hold the load at
        /// 0.9 progress with isDone false, as it does in Unity.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>Steps the coroutines and Invoke calls of all scripts; the player loop calls it.</summary>
    internal static class Scheduler
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        sealed class Invocation { public MonoBehaviour Owner; public string Method; public float At; public float Repeat; public bool Cancelled; }
        static readonly List<Invocation> s_Invokes = new List<Invocation>();

        internal static void Reset() { s_Running.Clear(); s_Invokes.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            Step(c);
            if (!c.m_Done) s_Running.Add(c);
            return c;
        }

        /// <summary>Runs the coroutine until its next yield; a nested IEnumerator runs inside it.</summary>
        static void Step(Coroutine c)
        {
            c.m_Wait = null;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.m_Owner); c.m_Done = true; return; }
                if (!moved) { c.m_Stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = current;
                c.m_StepFrame = Time.frameCount;
                if (current is WaitForSeconds w) c.m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            // A wait other than the end of the frame is over at the earliest in the next frame.
            if (!endOfFrame && c.m_StepFrame >= Time.frameCount) return false;
            switch (c.m_Wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= c.m_ResumeAt;
                case Coroutine other: return !endOfFrame && other.m_Done;
                case CustomYieldInstruction custom: return !endOfFrame && !custom.keepWaiting;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }

        /// <summary>Resumes the coroutines whose wait is over (after Update, or at the end of the frame).</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (var c in s_Running.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                bool ready;
                try { ready = Ready(c, endOfFrame); }
                catch (Exception e) { Debug.LogException(e, c.m_Owner); c.m_Done = true; continue; }
                if (ready) Step(c);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in s_Running) if (c.m_Owner == owner && match(c)) c.m_Done = true;
        }
        internal static void StopAll(MonoBehaviour owner) => Stop(owner, c => true);

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
            => s_Invokes.Add(new Invocation { Owner = owner, Method = method, At = Time.time + time, Repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (var i in s_Invokes) if (i.Owner == owner && (method == null || i.Method == method)) i.Cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => s_Invokes.Exists(i => !i.Cancelled && i.Owner == owner && (method == null || i.Method == method));

        internal static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (i.Cancelled || Time.time < i.At) continue;
                if (i.Owner.m_Destroyed) { i.Cancelled = true; continue; }
                if (i.Repeat > 0f) i.At += i.Repeat; else i.Cancelled = true;
                if (i.Owner.isActiveAndEnabled || i.Repeat <= 0f) Messages.Call(i.Owner, i.Method);
            }
            s_Invokes.RemoveAll(i => i.Cancelled);
        }
    }
}
