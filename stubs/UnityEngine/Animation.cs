// Stand-in for the Unity engine's animation types: Animation keeps its clips and their states and
// advances a playing state's time by the frame's time (nothing moves); a Once clip stops at its end.
// Animator keeps its playing state's name and how far the state has played at its speed (a state
// lasts one second, the clips' length here); AnimationCurve evaluates its keys for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>A clip's state in its Animation; a copy of the Animation (Instantiate) gets copies of its states.</summary>
    [Serializable]
    public sealed class AnimationState
    {
        AnimationState() { }
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
        [field: SerializeField] public AnimationClip clip { get; private set; }
        [field: SerializeField] public string name { get; set; }
        [field: SerializeField] public bool enabled { get; set; }
        [field: SerializeField] public float weight { get; set; }
        [field: SerializeField] public float time { get; set; }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        [field: SerializeField] public float speed { get; set; } = 1f;
        public float length => clip.length;
        [field: SerializeField] public int layer { get; set; }
        [field: SerializeField] public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        /// <summary>The clips as the engine keeps them (a prefab lists them: "clips += PATH"), each with its state by the clip's name.</summary>
        internal AnimationClip[] clips
        {
            get => m_States.ConvertAll(s => s.clip).ToArray();
            set { foreach (var c in value) if (c != null && this[c.name] == null) AddClip(c, c.name); }
        }

        public AnimationState this[string name] => m_States.Find(s => s.name == name);
        public int GetClipCount() => m_States.Count;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState(clip, newName));
        }

        public bool isPlaying => m_States.Exists(s => s.enabled);
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public bool Play() => clip != null ? Play(clip.name) : m_States.Count > 0 && Play(m_States[0].name);
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var s in m_States) if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) { s.enabled = false; s.time = 0f; }
            state.enabled = true; state.weight = 1f;
            s_Playing.Add(this);
            return true;
        }
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);
        /// <summary>Plays the clip after the others of its layer have ended.</summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            var state = this[animation];
            if (state == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode); else m_Queue.Add(state);
            return state;
        }
        readonly List<AnimationState> m_Queue = new List<AnimationState>();
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { var s = this[animation]; if (s != null) { s.enabled = true; s.weight = targetWeight; s_Playing.Add(this); } }
        public void Stop() { m_Queue.Clear(); foreach (var s in m_States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (var s in m_States) s.time = 0f; }
        public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0f; }
        public void Sample() { }
        public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();

        static readonly HashSet<Animation> s_Playing = new HashSet<Animation>();

        /// <summary>Advances the playing states by the frame's time; a Once state stops at its end and the queue goes on.</summary>
        internal static void Advance(float dt)
        {
            foreach (var a in new List<Animation>(s_Playing))
            {
                if (a.m_Destroyed) { s_Playing.Remove(a); continue; }
                if (!a.isActiveAndEnabled) continue;
                bool any = false;
                foreach (var s in a.m_States)
                {
                    if (!s.enabled) continue;
                    s.time += dt * s.speed;
                    WrapMode mode = s.wrapMode == WrapMode.Default ? a.wrapMode : s.wrapMode;
                    if ((mode == WrapMode.Once || mode == WrapMode.Default) && s.time >= s.length) { s.enabled = false; s.time = 0f; continue; }
                    any = true;
                }
                if (!any && a.m_Queue.Count > 0) { var next = a.m_Queue[0]; a.m_Queue.RemoveAt(0); a.Play(next.name); any = true; }
                if (!any) s_Playing.Remove(a);
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        readonly List<Keyframe> m_Keys = new List<Keyframe>();
        public AnimationCurve(params Keyframe[] keys) { m_Keys.AddRange(keys); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }

        /// <summary>The value at the time: clamped at the ends, Hermite between keys with their tangents.</summary>
        public float Evaluate(float time)
        {
            if (m_Keys.Count == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            var last = m_Keys[m_Keys.Count - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < m_Keys.Count; i++)
            {
                Keyframe a = m_Keys[i - 1], b = m_Keys[i];
                if (time > b.time) continue;
                float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
    }

    /// <summary>
    /// Keeps the state it was told to play and when it started; Rebind starts the default state
    /// over. A state lasts STATE_LENGTH seconds at speed 1 (there are no clips to read), so its
    /// normalized time passes 1 when it has played once.
    /// </summary>
    public class Animator : Behaviour
    {
        internal const float STATE_LENGTH = 1f;

        internal string m_State = string.Empty;
        float m_PlayedTime;             // the state's time (s) when m_Since was taken
        float m_Since = Time.time;      // the start, or the last change of speed
        float m_Speed = 1f;

        public float speed
        {
            get => m_Speed;
            set { m_PlayedTime = StateTime; m_Since = Time.time; m_Speed = value; }
        }

        float StateTime => m_PlayedTime + (Time.time - m_Since) * m_Speed;

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            StartAt(normalizedTime * STATE_LENGTH);
        }
        public void Rebind()
        {
            m_State = string.Empty;
            StartAt(0f);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(m_State, STATE_LENGTH, StateTime / STATE_LENGTH);

        void StartAt(float time)
        {
            m_PlayedTime = time;
            m_Since = Time.time;
        }
    }

    /// <summary>The playing state of an Animator's layer: its name, length and how far it has played.</summary>
    public struct AnimatorStateInfo
    {
        readonly string m_Name;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            m_Name = name;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public float length { get; }
        public float normalizedTime { get; }
        public bool IsName(string name) => m_Name == name;
    }
}
