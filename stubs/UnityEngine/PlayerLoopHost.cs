// The stand-in engine's player loop: what Unity's player does each frame, for the player example
// (stubs/UnityPlayer) and the tests. Not an engine name: the game does not use it.
//   PlayerLoopHost.DataFolder = folder;  // Application.dataPath; Resources/, StreamingAssets/ ... under it
//   PlayerLoopHost.RunFrame();           // one frame (real elapsed time), or RunFrame(seconds)
//   PlayerLoopHost.RunFrames(n);         // n frames or until Application.Quit; HasQuit says which
// Each frame: Time advances, Input takes the state set since the last frame, Start (once, before a
// script's first Update), FixedUpdate, Update, Invoke calls, coroutines, LateUpdate, OnGUI,
// WaitForEndOfFrame coroutines, then the Destroy calls that are due. An exception thrown from a
// message or coroutine is logged and the frame goes on, as in the engine.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    public static class PlayerLoopHost
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrameAt = -1;
        static bool s_QuitHandled;

        /// <summary>The data folder (Application.dataPath); Resources, StreamingAssets, the persistent and cache folders are under it.</summary>
        public static string DataFolder { get => Application.s_DataPath; set => Application.SetDataFolder(value); }

        /// <summary>Seconds per frame for the first frame of RunFrame() with no argument.</summary>
        public static float FrameSeconds { get; set; } = 1f / 30f;

        /// <summary>True once Application.Quit was called and the quitting frame has ended.</summary>
        public static bool HasQuit => s_QuitHandled;

        /// <summary>Called with the scene's name when the game loads a scene (after the old scene's objects are gone).</summary>
        public static Action<string> SceneLoader { get; set; }

        /// <summary>One frame that lasts the real time since the last frame.</summary>
        public static void RunFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float dt = s_LastFrameAt < 0 ? FrameSeconds : (float)(now - s_LastFrameAt);
            RunFrame(dt);
        }

        /// <summary>Runs frames until the count is reached or the game quits; returns the number run.</summary>
        public static int RunFrames(int count, float secondsPerFrame = -1f)
        {
            int n = 0;
            while (n < count && !s_QuitHandled)
            {
                if (secondsPerFrame < 0f) RunFrame(); else RunFrame(secondsPerFrame);
                n++;
            }
            return n;
        }

        public static void RunFrame(float seconds)
        {
            s_LastFrameAt = s_Clock.Elapsed.TotalSeconds;
            Time.BeginFrame(seconds);
            Input.BeginFrame();

            RunStarts();
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate");
            }
            Each("Update");
            Animation.Advance(Time.deltaTime);
            Scheduler.RunInvokes();
            Scheduler.Resume(false);
            Each("LateUpdate");
            Each("OnGUI");
            Scheduler.Resume(true);
            RunDestroys(false);

            Input.EndFrame();
            if (Application.s_QuitRequested && !s_QuitHandled)
            {
                foreach (var b in SceneRegistry.Behaviours()) if (!b.m_Destroyed) Messages.Call(b, "OnApplicationQuit");
                PlayerPrefs.Save();
                s_QuitHandled = true;
            }
        }

        static void RunStarts()
        {
            foreach (var b in SceneRegistry.Behaviours())
            {
                if (b.m_Started || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                Messages.Call(b, "Start");
            }
        }

        static void Each(string message)
        {
            foreach (var b in SceneRegistry.Behaviours())
                if (b.m_Started && b.isActiveAndEnabled) Messages.Call(b, message);
        }

        /// <summary>Sends a message (OnApplicationPause, OnApplicationFocus...) to every script of the scene.</summary>
        public static void SendToAll(string message, object value = null)
        {
            foreach (var b in SceneRegistry.Behaviours()) if (!b.m_Destroyed) Messages.Call(b, message, value);
        }

        sealed class PendingDestroy { public Object Target; public float At; }
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();

        internal static void ScheduleDestroy(Object obj, float delay) => s_Destroys.Add(new PendingDestroy { Target = obj, At = Time.time + delay });

        static void RunDestroys(bool all)
        {
            foreach (var d in s_Destroys.ToArray())
            {
                if (!all && Time.time < d.At) continue;
                s_Destroys.Remove(d);
                try { d.Target.DestroyNow(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Loads a scene: every object not kept by DontDestroyOnLoad goes (unless additive), then SceneLoader makes the new one's.</summary>
        internal static void LoadScene(string name, bool additive = false)
        {
            if (!additive)
            {
                foreach (var go in SceneRegistry.Snapshot())
                    if (!go.m_Destroyed && go.transform.parent is null && !go.m_DontDestroyOnLoad) go.DestroyNow();
                Application.s_LoadedLevelName = name;
            }
            Time.s_LevelLoadTime = Time.time;
            SceneLoader?.Invoke(name);
            foreach (var b in SceneRegistry.Behaviours()) if (!b.m_Destroyed) Messages.Call(b, "OnLevelWasLoaded", 0);
        }

        /// <summary>Empties the scene and sets time, input and the quit flag back to the start (between tests).</summary>
        public static void Reset()
        {
            RunDestroys(true);
            foreach (var go in SceneRegistry.Snapshot()) if (!go.m_Destroyed && go.transform.parent is null) go.DestroyNow();
            SceneRegistry.Clear();
            Scheduler.Reset();
            Time.Reset();
            Input.Reset();
            Application.s_QuitRequested = false;
            s_QuitHandled = false;
            s_LastFrameAt = -1;
        }

        /// <summary>Names a layer (the project's layer settings), for LayerMask.NameToLayer.</summary>
        public static void SetLayerName(int layer, string name) => LayerMask.s_Names[layer] = name;

        // Input as the player sets it; it counts from the next frame on.
        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void ReleaseKey(KeyCode key) => Input.Release(key);
        public static void TypeText(string text) => Input.s_PendingString += text;
        public static void SetMousePosition(Vector3 position) => Input.s_MousePosition = position;
        public static void SetMouseButton(int button, bool pressed) { if (pressed) Input.Press(KeyCode.Mouse0 + button); else Input.Release(KeyCode.Mouse0 + button); }
        public static void SetTouches(params Touch[] touches) => Input.s_Touches = touches ?? new Touch[0];
        public static void SetAxis(string axisName, float value) => Input.s_Axes[axisName] = value;
    }

    /// <summary>The objects of the scene (not those of prefab assets) and the scripts the loop runs.</summary>
    internal static class SceneRegistry
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        [ThreadStatic] static int s_LoadingAsset;

        /// <summary>True while a prefab file is read: its objects stay out of the scene.</summary>
        internal static bool LoadingAsset => s_LoadingAsset > 0;
        internal static void BeginAsset() => s_LoadingAsset++;
        internal static void EndAsset() => s_LoadingAsset--;

        internal static void Add(GameObject go) => s_Objects.Add(go);
        internal static void Remove(GameObject go) => s_Objects.Remove(go);
        internal static List<GameObject> Snapshot() => new List<GameObject>(s_Objects);
        internal static int RootIndex(GameObject go) => s_Objects.FindAll(o => o.transform.parent is null).IndexOf(go);

        /// <summary>A prefab's object put under a scene object joins the scene with its children.</summary>
        internal static void AddTree(GameObject go)
        {
            go.m_InScene = true;
            s_Objects.Add(go);
            foreach (var c in go.transform.m_Children) AddTree(c.gameObject);
        }

        internal static void Enabled(Behaviour b)
        {
            if (b is MonoBehaviour mb && !mb.m_InUpdateList) { mb.m_InUpdateList = true; s_Behaviours.Add(mb); }
        }

        internal static MonoBehaviour[] Behaviours()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            return s_Behaviours.ToArray();
        }

        internal static void Clear() { s_Objects.Clear(); s_Behaviours.Clear(); }
    }
}
