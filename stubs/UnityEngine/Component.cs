// Stand-in for the Unity engine's UnityEngine.Component and Behaviour: a part of a GameObject;
// Behaviour adds enabled, whose changes run OnEnable/OnDisable as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component() { m_GameObject = GameObject.s_Constructing; }

        /// <summary>
        /// After DestroyNow this still returns the former GameObject, because m_GameObject is never
        /// cleared; Unity throws MissingReferenceException when a destroyed component is used this
        /// way.
        /// </summary>
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(string type) => m_GameObject.GetComponent(type);
        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
        public Component GetComponentInChildren(Type t) => m_GameObject.GetComponentInChildren(t);
        public Component GetComponentInChildren(Type t, bool includeInactive) => m_GameObject.GetComponentInChildren(t, includeInactive);
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type t) => m_GameObject.GetComponentsInChildren(t);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) => m_GameObject.GetComponentsInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => m_GameObject.GetComponentsInChildren(results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_GameObject.GetComponentsInChildren(includeInactive, results);
        public Component GetComponentInParent(Type t) => m_GameObject.GetComponentInParent(t);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_GameObject.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => m_GameObject.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
            if (m_GameObject != null && m_GameObject.m_InScene && this is Behaviour b)
            {
                b.OnDeactivated();
                if (b is MonoBehaviour mb) mb.OnDestroyed();
            }
            m_Destroyed = true;
            m_GameObject?.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_EnabledCalled;

        public bool enabled
        {
            get => m_Enabled;
            // On a destroyed behaviour the new value is still stored and no message runs; Unity
            // throws MissingReferenceException instead.
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject == null || !m_GameObject.m_InScene || !m_GameObject.activeInHierarchy || m_Destroyed) return;
                if (value) OnActivated(); else OnDeactivated();
            }
        }
        internal void SetEnabledSilently(bool value) => m_Enabled = value;
        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;

        /// <summary>The object became active in the hierarchy, or the behaviour was enabled: Awake once, then OnEnable.</summary>
        internal virtual void OnActivated()
        {
            if (!m_Awoken) { m_Awoken = true; Messages.Call(this, "Awake"); if (m_Destroyed || !m_GameObject.activeInHierarchy) return; }
            if (m_Enabled && !m_EnabledCalled) { m_EnabledCalled = true; SceneRegistry.Enabled(this); Messages.Call(this, "OnEnable"); }
        }

        /// <summary>The object left the hierarchy's active part, or the behaviour was disabled: OnDisable.</summary>
        internal virtual void OnDeactivated()
        {
            if (m_EnabledCalled) { m_EnabledCalled = false; Messages.Call(this, "OnDisable"); }
        }
    }
}
