// Stand-in for the Unity engine's animation types: Animation keeps its clips and states and advances
// a playing state's time by the frame's time (nothing moves); Animator keeps its parameters;
// AnimationCurve evaluates its keys for real (linear between keys).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public AnimationEvent[] events { get => m_Events.ToArray(); set { m_Events.Clear(); m_Events.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { if (curve != null && curve.length > 0) length = Mathf.Max(length, curve[curve.length - 1].time); }
        public void ClearCurves() { }
        public void SampleAnimation(GameObject go, float time) { }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
        public AnimationClip clip { get; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float time { get; set; }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get => length > 0f ? speed / length : 0f; set => speed = value * length; }
        public float length => clip.length;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationBlendMode blendMode { get; set; }
        public void AddMixingTransform(Transform mix) { }
        public void AddMixingTransform(Transform mix, bool recursive) { }
        public void RemoveMixingTransform(Transform mix) { }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

        public AnimationState this[string name] => m_States.Find(s => s.name == name);
        public int GetClipCount() => m_States.Count;
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState(clip, newName));
        }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) => AddClip(clip, newName);
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) => AddClip(clip, newName);
        public void RemoveClip(string clipName) => m_States.RemoveAll(s => s.name == clipName);
        public void RemoveClip(AnimationClip clip) => m_States.RemoveAll(s => s.clip == clip);

        public bool isPlaying => m_States.Exists(s => s.enabled);
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public bool Play() => clip != null ? Play(clip.name) : m_States.Count > 0 && Play(m_States[0].name);
        public bool Play(PlayMode mode) => Play();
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
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); return this[animation]; }
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { var s = this[animation]; if (s != null) { s.enabled = true; s.weight = targetWeight; s_Playing.Add(this); } }
        public void Stop() { foreach (var s in m_States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (var s in m_States) s.time = 0f; }
        public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0f; }
        public void Sample() { }
        public void SyncLayer(int layer) { }
        public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();

        static readonly HashSet<Animation> s_Playing = new HashSet<Animation>();

        /// <summary>Advances the playing states by the frame's time; a Once state stops at its end.</summary>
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
                if (!any) s_Playing.Remove(a);
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; tangentMode = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0; }
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public int tangentMode { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys { get => m_Keys.ToArray(); set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); } }
        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            int i = m_Keys.FindIndex(k => k.time >= key.time);
            if (i >= 0 && m_Keys[i].time == key.time) return -1;
            if (i < 0) i = m_Keys.Count;
            m_Keys.Insert(i, key);
            return i;
        }
        public void MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); AddKey(key); }
        public void RemoveKey(int index) => m_Keys.RemoveAt(index);
        public void SmoothTangents(int index, float weight) { }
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
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int m_Hash; internal float m_Time;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
        public int nameHash => m_Hash;
        public int fullPathHash => m_Hash;
        public int shortNameHash => m_Hash;
        public float normalizedTime => m_Time;
        public float length => 1f;
        public bool loop => false;
        public bool IsTag(string tag) => false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        int m_State;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (char c in name ?? string.Empty) h = h * 31 + c; return h; } }
        public void SetBool(string name, bool value) => m_Params[StringToHash(name)] = value;
        public bool GetBool(string name) => m_Params.TryGetValue(StringToHash(name), out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => m_Params[StringToHash(name)] = value;
        public float GetFloat(string name) => m_Params.TryGetValue(StringToHash(name), out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => m_Params[StringToHash(name)] = value;
        public int GetInteger(string name) => m_Params.TryGetValue(StringToHash(name), out var v) && v is int i ? i : 0;
        public void SetTrigger(string name) => m_Params[StringToHash(name)] = true;
        public void ResetTrigger(string name) => m_Params.Remove(StringToHash(name));
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => m_State = StringToHash(stateName);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => m_State = stateNameHash;
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0f) => m_State = StringToHash(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Hash = m_State };
        public void Rebind() { }
        public void Update(float deltaTime) { }
    }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
}
