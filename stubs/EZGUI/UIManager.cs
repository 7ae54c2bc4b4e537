// Stand-in for EZ GUI's UI manager, as the game's build had it: the one object that knows the
// state of UI input (a control pressed or clicked, the wheel over the chat), the keyboard focus,
// the camera UI rays are cast from, and a focus request that lets input through to one control
// only (FocusUI, set by the tutorials). Tap(point) is the pointer's way in: the front-most shown,
// enabled control under a point of UI space gets a PRESS and a TAP.
using System.Collections.Generic;
using UnityEngine;

public partial class UIManager : MonoBehaviour
{
    /// <summary>A request that only one control (in one window) takes input, until it is turned off.</summary>
    public class FocusUI
    {
        /// <summary>Controls outside the window (tooltips, message boxes, loading) still take input.</summary>
        public bool NLB_FreePass;
        /// <summary>The name of the window the control stands in.</summary>
        public string containerName = string.Empty;
        /// <summary>The name of the control.</summary>
        public string targetObjName = string.Empty;
        /// <summary>Any control within an object whose name holds targetObjName passes.</summary>
        public bool weakCheck;
        /// <summary>When not -1, the control's data must match it.</summary>
        public object data = -1;
        /// <summary>Turns the request off once one input has passed.</summary>
        public bool passOnlyOne;

        bool m_active;

        public void SetActive(bool active)
        {
            m_active = active;
        }

        public bool IsActive()
        {
            return m_active;
        }

        /// <summary>Whether the control may take input under this request.</summary>
        public bool Allows(IUIObject control)
        {
            if (!m_active) return true;
            Transform t = control.transform;
            bool inContainer = string.IsNullOrEmpty(containerName) || HasAncestorNamed(t, containerName, false);
            if (!inContainer) return NLB_FreePass;

            bool isTarget = weakCheck ? HasAncestorNamed(t, targetObjName, true) : control.name == targetObjName;
            if (!isTarget) return false;

            string want = data != null ? data.ToString() : "-1";
            if (want != "-1" && (control.Data == null || control.Data.ToString() != want)) return false;

            if (passOnlyOne) m_active = false;
            return true;
        }

        static bool HasAncestorNamed(Transform t, string name, bool contains)
        {
            for (; t != null; t = t.parent)
            {
                if (contains ? t.name.Contains(name) : t.name == name) return true;
            }
            return false;
        }
    }

    static UIManager s_Instance;

    /// <summary>The manager; made on a new object when the scene has none.</summary>
    public static UIManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("UIManager");
                s_Instance = go.AddComponent<UIManager>();
            }
            return s_Instance;
        }
    }

    /// <summary>A control is held pressed.</summary>
    public bool pressUI;
    /// <summary>A control was clicked this frame.</summary>
    public bool ClickUI;
    /// <summary>The wheel turns over the chat window.</summary>
    public bool MouseWhell;
    public bool CollectCheck;
    public bool CollectFlingSwitchOn;
    public FocusUI FocusUIInfo;
    /// <summary>The control pressed last.</summary>
    public IUIObject CurPressObject;
    /// <summary>The camera UI rays are cast from.</summary>
    public Camera rayCamera;
    /// <summary>The font new text objects take.</summary>
    public TextAsset defaultFont;

    IKeyFocusable m_focus;
    float m_formScale = 1f;

    /// <summary>The control that has the keyboard focus; a change tells the old field it lost it and the new one it got it.</summary>
    public IKeyFocusable FocusObject
    {
        get { return m_focus; }
        set
        {
            if (m_focus == value) return;
            UITextField old = m_focus as UITextField;
            m_focus = value;
            if (old != null) old.LostFocus();
            UITextField now = value as UITextField;
            if (now != null) now.GotFocus();
        }
    }

    /// <summary>Whether the on-screen keyboard is up: a field has the focus on a phone.</summary>
    public bool IsMobileKeyboard()
    {
        return m_focus != null && Application.isMobilePlatform;
    }

    /// <summary>Text sent by the phone's own keyboard: it goes into the focused field and is committed.</summary>
    public void GetIOSIMEKeyboard(string text)
    {
        UITextField field = m_focus as UITextField;
        if (field == null) return;
        field.Text = text;
        field.Commit();
    }

    /// <summary>The scale the windows are shown at.</summary>
    public float FormScale
    {
        get { return m_formScale; }
    }

    /// <summary>Zooms the windows (the panel manager's object) by the pinch amount, between half and twice their size.</summary>
    public void SetScaleForm(float delta, Vector3 center)
    {
        m_formScale = Mathf.Clamp(m_formScale + delta, 0.5f, 2f);
        UIPanelManager panels = UIPanelManager.instance;
        if (panels != null) panels.transform.localScale = new Vector3(m_formScale, m_formScale, 1f);
    }

    /// <summary>Whether a focus request lets the control take input.</summary>
    public bool IsInputAllowed(IUIObject control)
    {
        return FocusUIInfo == null || FocusUIInfo.Allows(control);
    }

    /// <summary>
    /// A tap at a point of UI space (x right, y down from the top-left): the front-most shown,
    /// enabled control whose rectangle holds the point gets a PRESS and then a TAP. Answers the
    /// control, or null when none is there.
    /// </summary>
    public AutoSpriteControlBase Tap(Vector2 point)
    {
        AutoSpriteControlBase hit = null;
        foreach (AutoSpriteControlBase c in Object.FindObjectsOfType<AutoSpriteControlBase>())
        {
            if (!c.gameObject.activeInHierarchy || !c.Visible || !c.controlIsEnabled || !c.IsColliderEnabled) continue;
            if (!c.GetControlRect().Contains(point)) continue;
            if (hit == null || c.transform.position.z < hit.transform.position.z) hit = c;
        }
        if (hit == null) return null;
        POINTER_INFO ptr = new POINTER_INFO();
        ptr.devicePos = new Vector3(point.x, point.y, 0f);
        ptr.origPos = ptr.devicePos;
        ptr.targetObj = hit;
        ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
        hit.OnInput(ref ptr);
        ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
        hit.OnInput(ref ptr);
        return hit;
    }

    void Awake()
    {
        if (s_Instance == null) s_Instance = this;
        if (rayCamera == null)
        {
            GUICamera gui = Object.FindObjectOfType<GUICamera>();
            rayCamera = gui != null ? gui.cachedCamera : Camera.main;
        }
    }

    void LateUpdate()
    {
        ClickUI = false;
    }

    void OnDestroy()
    {
        if (s_Instance == this) s_Instance = null;
    }
}
