using System.Collections.Generic;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// The object an EzForm's controls hang under (EzForm.InteractivePanel), one of the panel
    /// manager's panels: it knows its window and the windows linked to it. EzFormDriver drives the windows of all live panels, shown or
    /// hidden, every frame.
    /// </summary>
    public class EzFormPanel : UIPanelBase
    {
        internal static readonly List<EzFormPanel> s_Live = new List<EzFormPanel>();

        public EzForm form;
        public G_ID formID;
        /// <summary>
        /// The UI file the window was built from (FormsManager.FindWindowID looks windows up by it).
        /// </summary>
        public string resourceFileName = string.Empty;

        public G_ID twinFormID = G_ID.NONE;
        public G_ID parentFormID = G_ID.NONE;
        public G_ID childFormID_0 = G_ID.NONE;
        public G_ID childFormID_1 = G_ID.NONE;

        public float width;
        public float height;
        public bool draggable = true;
        public bool depthChangeable = true;

        public void MakeChild(GameObject child)
        {
            child.transform.parent = transform;
        }

        /// <summary>
        /// Drops the keyboard focus if it is on one of this window's fields.
        /// </summary>
        public void RemoveFocusObject()
        {
            Component focused = UIManager.instance.FocusObject as Component;
            if (focused != null && focused.transform.IsChildOf(transform))
            {
                UIManager.instance.FocusObject = null;
            }
        }

        /// <summary>
        /// Takes the window's controls off the panel.
        /// </summary>
        public void Clear()
        {
            if (form != null)
            {
                form.EZControlDictionary.Clear();
            }
            List<Transform> children = new List<Transform>();
            foreach (Transform child in transform)
            {
                children.Add(child);
            }
            foreach (Transform child in children)
            {
                Object.Destroy(child.gameObject);
            }
        }

        void Awake()
        {
            s_Live.Add(this);
        }

        void OnDestroy()
        {
            s_Live.Remove(this);
        }
    }
}
