using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// Base of the windows FormsManager opens. A window builds its panel and controls in
    /// InitializeComponent (through UIBaseFileManager, from its UI file), finds them by name in
    /// SetComponent, fills them in InitData, and is driven every frame (EzFormDriver) while it is
    /// shown, or always with AlwaysUpdate.
    /// </summary>
    public class EzForm : Object
    {
        public delegate void CLOSE_EVENT(object obj);
        public delegate void DELEGATE_ON_LOAD(G_ID formID);

        /// <summary>
        /// Told the id of every window that finishes loading (the event triggers' form-open
        /// condition hangs here).
        /// </summary>
        public static DELEGATE_ON_LOAD delegateOnLoad;

        public enum eAnimation
        {
            NONE = 0,
            DEFAULT,
            Close,
            Begin_Left,
            Small2Large,
        }

        /// <summary>
        /// Keyed by control name; GetControl looks names up here.
        /// </summary>
        public Dictionary<string, IUIObject> EZControlDictionary = new Dictionary<string, IUIObject>();

        public EzFormPanel InteractivePanel;
        public Button closeButton;
        public DrawTexture BLACK_BG;

        public int WindowID;
        public int MyIconWindowID;
        public int MyMainWindowID;
        public bool HaveIcon;
        public byte ICON_POSTYPE;

        public bool visible = true;
        public bool bDestroy;
        /// <summary>
        /// Keeps a click on the background (CloseForm) from closing the window.
        /// </summary>
        public bool forceAntiClose;
        /// <summary>
        /// Closed when the scene changes (FormsManager.HideExcept and CloseAllExcept); a window that
        /// must live on clears it.
        /// </summary>
        public bool ChangeSceneDestory = true;
        protected bool m_bDontCloseByEscape;
        public bool AlwaysUpdate;
        /// <summary>
        /// Seconds between two FrameUpdate calls while the timer runs (SetTimer).
        /// </summary>
        public float CheckTimeFrame = 1.0f;
        public CLOSE_EVENT CloseEvent;

        private G_ID m_OrignalID = G_ID.NONE;
        private object m_Data;
        private bool m_bTopMost;
        private bool m_bTimer;
        private float m_fTimerStart;

        public EzForm()
        {
        }

        #region life cycle

        public virtual void InitializeComponent()
        {
        }

        public virtual void SetComponent()
        {
        }

        public virtual IEnumerator SetComponentAsync()
        {
            SetComponent();
            yield break;
        }

        public virtual void InitData()
        {
        }

        /// <summary>
        /// Builds the window: its panel and controls, their lookup, then its data.
        /// </summary>
        public void InitializeForm()
        {
            InitializeComponent();
            SetComponent();
            InitData();
        }

        public IEnumerator InitializeFormAsync()
        {
            InitializeComponent();
            yield return SetComponentAsync();
            InitData();
        }

        /// <summary>
        /// Tells delegateOnLoad which window was loaded; a window loaded many times (LoadFormOnce,
        /// LoadGroupForm) reports the id it was asked under.
        /// </summary>
        public virtual void OnLoad()
        {
            if (delegateOnLoad != null)
            {
                delegateOnLoad(Orignal_ID != G_ID.NONE ? Orignal_ID : (G_ID)WindowID);
            }
        }

        public virtual void Update()
        {
        }

        /// <summary>
        /// Runs every CheckTimeFrame seconds while the timer is on.
        /// </summary>
        public virtual void FrameUpdate()
        {
        }

        public virtual void Refresh()
        {
            InitData();
        }

        public virtual void Set_Value(object a_oObject)
        {
            m_Data = a_oObject;
        }

        public virtual void ChangedResolution()
        {
        }

        protected virtual void BeforeOnGUI()
        {
        }

        public virtual void AfterShow()
        {
        }

        /// <summary>
        /// Called by the panel each frame: Update while the window is shown or always updates, and
        /// FrameUpdate each time the timer's period has passed.
        /// </summary>
        internal void PanelUpdate()
        {
            if (bDestroy)
                return;

            if (visible || AlwaysUpdate)
            {
                Update();
            }

            if (m_bTimer && Time.realtimeSinceStartup - m_fTimerStart >= CheckTimeFrame)
            {
                m_fTimerStart = Time.realtimeSinceStartup;
                FrameUpdate();
            }
        }

        internal void PanelOnGUI()
        {
            if (visible)
            {
                BeforeOnGUI();
            }
        }

        public void SetTimer(bool bStart)
        {
            m_bTimer = bStart;
            m_fTimerStart = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Starts or stops the timer with a period of fTimeFrame seconds.
        /// </summary>
        public void SetTimer(bool bStart, float fTimeFrame)
        {
            CheckTimeFrame = fTimeFrame;
            SetTimer(bStart);
        }

        #endregion

        #region open / close

        /// <summary>
        /// Shows the window with its data as it is now (InitData), as the windows that set their
        /// data and then show themselves expect.
        /// </summary>
        public virtual void Show()
        {
            InitData();
            if (InteractivePanel != null)
            {
                InteractivePanel.gameObject.SetActive(true);
                if (m_bTopMost)
                {
                    SetLocationZ(NrTSingleton<FormsManager>.Instance.GetTopZ());
                }
            }
            visible = true;
            NrTSingleton<FormsManager>.Instance.EnqueueOpenUI(this);
            AfterShow();
        }

        public virtual void Hide()
        {
            if (InteractivePanel != null)
            {
                InteractivePanel.gameObject.SetActive(false);
            }
            visible = false;
            NrTSingleton<FormsManager>.Instance.DequeueOpenUI(this);
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (value)
                    Show();
                else
                    Hide();
            }
        }

        /// <summary>
        /// A window FormsManager holds is closed through it (OnClose, CloseEnd, its panel
        /// destroyed); any other window only runs OnClose here and is torn down by its owner.
        /// </summary>
        public virtual void Close()
        {
            FormsManager manager = NrTSingleton<FormsManager>.Instance;
            manager.DequeueOpenUI(this);
            if (manager.IsForm(this) && manager.GetForm((G_ID)WindowID) == this)
            {
                manager.CloseForm(WindowID);
            }
            else
            {
                visible = false;
                OnClose();
            }
        }

        public void CloseNow()
        {
            Close();
        }

        /// <summary>
        /// Closes the window; the controls keep no animation state, so every kind closes at once.
        /// </summary>
        public void CloseAnimation(eAnimation ani)
        {
            Close();
        }

        public virtual void OnClose()
        {
        }

        /// <summary>
        /// The last step of closing: the window counts as destroyed and CloseEvent hears of it.
        /// </summary>
        public void CloseEnd()
        {
            bDestroy = true;
            visible = false;
            if (CloseEvent != null)
            {
                CloseEvent(this);
            }
        }

        public bool IsDestroy()
        {
            return bDestroy;
        }

        /// <summary>
        /// A click handler for a close button or the background: closes the window unless
        /// forceAntiClose holds it open.
        /// </summary>
        public virtual void CloseForm(IUIObject obj)
        {
            if (forceAntiClose)
                return;

            Close();
        }

        public bool DontCloseByEscape
        {
            get { return m_bDontCloseByEscape; }
            set { m_bDontCloseByEscape = value; }
        }

        /// <summary>
        /// Called on the main window when Escape finds no window left to close: asks whether to
        /// leave the game.
        /// </summary>
        public virtual void NoMoreEscapeForm_Callback()
        {
            FormsManager manager = NrTSingleton<FormsManager>.Instance;
            if (manager.m_exitMsgBox != null)
            {
                manager.m_exitMsgBox();
            }
        }

        public void SetCloseButton(Button button)
        {
            closeButton = button;
            if (button != null)
            {
                button.Click = CloseForm;
            }
        }

        public Button GetCloseButton()
        {
            return closeButton;
        }

        #endregion

        #region ids, data

        /// <summary>
        /// The id the window was asked under; a window FormsManager opened with ShowForm has only
        /// its WindowID.
        /// </summary>
        public G_ID Orignal_ID
        {
            get { return m_OrignalID; }
            set { m_OrignalID = value; }
        }

        public object Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        #endregion

        #region panel

        /// <summary>
        /// Makes the window's panel: an object under the panel manager that holds the controls.
        /// A window built from a UI file gets it from UIBaseFileManager; MainBlackBG makes its own.
        /// </summary>
        public EzFormPanel CreateInteractivePanel(G_ID windowID, Vector3 location, bool bCloseButton, bool bTopMost)
        {
            if (InteractivePanel == null)
            {
                GameObject go = new GameObject(windowID.ToString());
                InteractivePanel = go.AddComponent<EzFormPanel>();
                InteractivePanel.form = this;
                InteractivePanel.formID = windowID;
                go.AddComponent<BoxCollider>();
                go.layer = GUICamera.UILayer;
                Transform manager = NrTSingleton<FormsManager>.Instance.PanelManager.transform;
                go.transform.parent = manager;
                if (manager.GetComponent<EzFormDriver>() == null)
                {
                    manager.gameObject.AddComponent<EzFormDriver>();
                }
            }
            TopMost = bTopMost || TopMost;
            InteractivePanel.transform.localPosition = new Vector3(location.x, -location.y, location.z);

            if (bCloseButton && closeButton == null)
            {
                Button button = Button.Create("Button_Close", Vector3.zero);
                InteractivePanel.MakeChild(button.gameObject);
                button.SetLocation(0f, 0f);
                AddDictionaryControl(button.name, button);
                SetCloseButton(button);
            }
            return InteractivePanel;
        }

        public bool TopMost
        {
            get { return m_bTopMost; }
            set { m_bTopMost = value; }
        }

        public bool Draggable
        {
            get { return InteractivePanel != null && InteractivePanel.draggable; }
            set
            {
                if (InteractivePanel != null)
                    InteractivePanel.draggable = value;
            }
        }

        public Vector2 GetSize()
        {
            if (InteractivePanel == null)
                return Vector2.zero;
            return new Vector2(InteractivePanel.width, InteractivePanel.height);
        }

        public float GetSizeX()
        {
            return GetSize().x;
        }

        public float GetSizeY()
        {
            return GetSize().y;
        }

        /// <summary>
        /// Sets the panel's size and fits its collider to it.
        /// </summary>
        public virtual void SetSize(float width, float height)
        {
            if (InteractivePanel == null)
                return;
            InteractivePanel.width = width;
            InteractivePanel.height = height;
            BoxCollider box = InteractivePanel.GetComponent<BoxCollider>();
            if (box != null)
            {
                box.size = new Vector3(width, height, 0f);
                box.center = new Vector3(width * 0.5f, -height * 0.5f, 0f);
            }
        }

        /// <summary>
        /// The panel's local position: x right, y up (a window placed 100 down the screen is at
        /// y = -100), z its depth.
        /// </summary>
        public Vector3 GetLocation()
        {
            if (InteractivePanel == null)
                return Vector3.zero;
            return InteractivePanel.transform.localPosition;
        }

        public float GetLocationX()
        {
            return GetLocation().x;
        }

        /// <summary>
        /// Distance down from the top of the screen, as SetLocation takes it.
        /// </summary>
        public float GetLocationY()
        {
            return -GetLocation().y;
        }

        /// <summary>
        /// Places the window x across and y down from the top left of the screen, keeping its
        /// depth.
        /// </summary>
        public void SetLocation(float x, float y)
        {
            SetLocation(x, y, GetLocation().z);
        }

        public void SetLocation(float x, float y, float z)
        {
            if (InteractivePanel == null)
                return;
            InteractivePanel.transform.localPosition = new Vector3(x, -y, z);
        }

        /// <summary>
        /// Places the window at a named depth: the higher the layer, the smaller z, nearer the
        /// viewer.
        /// </summary>
        public void SetLocation(float x, float y, G_UI_LAYER layer)
        {
            SetLocation(x, y, -(float)layer);
        }

        /// <summary>
        /// As SetLocation(x, y, z): y counts down from the top.
        /// </summary>
        public void SetLocation(Vector3 pos)
        {
            SetLocation(pos.x, pos.y, pos.z);
        }

        public void SetLocationY(float y)
        {
            SetLocation(GetLocationX(), y);
        }

        public void SetLocationZ(float z)
        {
            Vector3 pos = GetLocation();
            SetLocation(pos.x, -pos.y, z);
        }

        /// <summary>
        /// Sets the panel's local position as it is (y up).
        /// </summary>
        public void SetLocalPos(float x, float y, float z)
        {
            if (InteractivePanel == null)
                return;
            InteractivePanel.transform.localPosition = new Vector3(x, y, z);
        }

        public void SetScreenCenter()
        {
            Vector2 size = GetSize();
            SetLocation((GUICamera.width - size.x) * 0.5f, (GUICamera.height - size.y) * 0.5f);
        }

        /// <summary>
        /// The screen centre moved by the offset (y counts down).
        /// </summary>
        public void SetScreenCenter(float offsetX, float offsetY)
        {
            Vector2 size = GetSize();
            SetLocation((GUICamera.width - size.x) * 0.5f + offsetX, (GUICamera.height - size.y) * 0.5f + offsetY);
        }

        #endregion

        #region controls

        /// <summary>
        /// When the name is not registered, returns null and logs a warning with the window id and
        /// the control name.
        /// </summary>
        public IUIObject GetControl(string name)
        {
            IUIObject control;
            if (EZControlDictionary.TryGetValue(name, out control))
            {
                return control;
            }
            TsLog.LogWarning("No Search GetControl : (G_ID= " + (G_ID)WindowID + "), Controlname = " + name, new object[0]);
            return null;
        }

        public void AddDictionaryControl(string name, IUIObject control)
        {
            EZControlDictionary[name] = control;
        }

        /// <summary>
        /// Shows or hides the controls of one layer and leaves the others as they are.
        /// </summary>
        public void SetShowLayer(int layer, bool bShow)
        {
            foreach (IUIObject control in EZControlDictionary.Values)
            {
                if (control == null || control as Toolbar)
                    continue;
                if (control.Layer != layer)
                    continue;
                control.Visible = bShow;
                DropDownList dropDown = control as DropDownList;
                if (null != dropDown)
                {
                    dropDown.SetVisible(bShow);
                }
            }
        }

        /// <summary>
        /// Shows the given layer and hides every other layer but 0; passing 0 changes nothing.
        /// </summary>
        public void ShowLayer(int layer)
        {
            if (layer == 0)
                return;
            ShowLayers(layer, layer);
        }

        public void ShowLayer(int layer1, int layer2)
        {
            if (layer1 == 0 || layer2 == 0)
                return;
            ShowLayers(layer1, layer2);
        }

        private void ShowLayers(int layer1, int layer2)
        {
            foreach (IUIObject control in EZControlDictionary.Values)
            {
                if (control == null || control as Toolbar)
                    continue;
                if (control.Layer == layer1 || control.Layer == layer2)
                {
                    control.Visible = true;
                    DropDownList dropDown = control as DropDownList;
                    if (null != dropDown)
                    {
                        dropDown.SetVisible(true);
                    }
                }
                else if (control.Layer != 0)
                {
                    control.Visible = false;
                    DropDownList dropDown = control as DropDownList;
                    if (null != dropDown)
                    {
                        dropDown.SetVisible(false);
                    }
                }
            }
        }

        /// <summary>
        /// Enables or disables the buttons of one layer.
        /// </summary>
        public void LayerEnable_Button(int layer, bool bEnable)
        {
            foreach (IUIObject control in EZControlDictionary.Values)
            {
                Button button = control as Button;
                if (button != null && button.Layer == layer)
                {
                    button.SetEnabled(bEnable);
                }
            }
        }

        /// <summary>
        /// Makes every control of the window let clicks through.
        /// </summary>
        public void SetNonClickALL()
        {
            foreach (IUIObject control in EZControlDictionary.Values)
            {
                AutoSpriteControlBase sprite = control as AutoSpriteControlBase;
                if (sprite != null)
                {
                    sprite.controlIsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Moves the controls of one layer (-1: of every layer) by x across and y down.
        /// </summary>
        public void SetLayerPosition(int layer, float x, float y)
        {
            foreach (IUIObject control in EZControlDictionary.Values)
            {
                Component component = control as Component;
                if (component == null)
                    continue;
                if (layer != -1 && control.Layer != layer)
                    continue;
                Vector3 pos = component.transform.localPosition;
                component.transform.localPosition = new Vector3(pos.x + x, pos.y - y, pos.z);
            }
        }

        public void MoveControlLayer(float x, float y, int layer)
        {
            SetLayerPosition(layer, x, y);
        }

        /// <summary>
        /// Sets the alpha of every control of the window.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            foreach (IUIObject control in EZControlDictionary.Values)
            {
                SpriteRoot sprite = control as SpriteRoot;
                if (sprite != null)
                {
                    Color color = sprite.color;
                    sprite.SetColor(new Color(color.r, color.g, color.b, alpha));
                }
            }
        }

        /// <summary>
        /// Puts a "new" mark on the top right corner of a control, once.
        /// </summary>
        public void CreateNewImage(string controlName)
        {
            string markName = controlName + "_New";
            if (EZControlDictionary.ContainsKey(markName))
                return;

            Component control = GetControl(controlName) as Component;
            if (control == null || InteractivePanel == null)
                return;

            DrawTexture mark = DrawTexture.Create(markName, Vector3.zero);
            InteractivePanel.MakeChild(mark.gameObject);
            Vector3 pos = control.transform.localPosition;
            float width = control is SpriteRoot ? ((SpriteRoot)control).width : 0f;
            mark.transform.localPosition = new Vector3(pos.x + width, pos.y, pos.z - 0.1f);
            AddDictionaryControl(markName, mark);
        }

        #endregion

        #region backgrounds

        /// <summary>
        /// Puts a black screen behind the window that catches the clicks meant for what lies
        /// behind it.
        /// </summary>
        public void ShowBlackBG()
        {
            MakeBG(1f);
        }

        /// <summary>
        /// As ShowBlackBG, at the alpha given.
        /// </summary>
        public void ShowBlackBG(float alpha)
        {
            MakeBG(alpha);
        }

        /// <summary>
        /// A black screen behind the window; a click on it closes the window.
        /// </summary>
        public void ShowBlackBG_Click_Close()
        {
            MakeBG(1f).AddValueChangedDelegate(CloseForm);
        }

        public void ShowInvisibleBG()
        {
            MakeBG(0f);
        }

        public void ShowInvisibleBG_Click_Close()
        {
            MakeBG(0f).AddValueChangedDelegate(CloseForm);
        }

        private DrawTexture MakeBG(float alpha)
        {
            if (BLACK_BG == null && InteractivePanel != null)
            {
                BLACK_BG = DrawTexture.Create("BLACK_BG", Vector3.zero);
                InteractivePanel.MakeChild(BLACK_BG.gameObject);
                Vector3 pos = GetLocation();
                BLACK_BG.SetSize(GUICamera.width, GUICamera.height);
                BLACK_BG.AddBoxCollider();
                // The screen's top left, seen from the panel, a little behind the window.
                BLACK_BG.transform.localPosition = new Vector3(-pos.x, -pos.y, 1f);
            }
            if (BLACK_BG != null)
            {
                BLACK_BG.SetColor(new Color(0f, 0f, 0f, alpha));
                BLACK_BG.Visible = true;
            }
            return BLACK_BG;
        }

        public void ShowUpperBG(float z, float x, float y, float width, float height)
        {
            MakeScreenPart("BG_Upper", z, x, y, width, height);
        }

        public void ShowBottomBG(float z, float x, float y, float width, float height)
        {
            MakeScreenPart("BG_Bottom", z, x, y, width, height);
        }

        public void ShowLeftBG(float z, float x, float y, float width, float height)
        {
            MakeScreenPart("BG_Left", z, x, y, width, height);
        }

        public void ShowRightBG(float z, float x, float y, float width, float height)
        {
            MakeScreenPart("BG_Right", z, x, y, width, height);
        }

        /// <summary>
        /// A black strip at (x, y) under the panel (y up), of the given size.
        /// </summary>
        private void MakeScreenPart(string name, float z, float x, float y, float width, float height)
        {
            if (InteractivePanel == null)
                return;
            DrawTexture part = GetControl(name) as DrawTexture;
            if (part == null)
            {
                part = DrawTexture.Create(name, Vector3.zero);
                InteractivePanel.MakeChild(part.gameObject);
                AddDictionaryControl(name, part);
            }
            part.SetSize(width, height);
            part.SetColor(Color.black);
            part.transform.localPosition = new Vector3(x, y, z);
            part.Visible = true;
        }

        #endregion

        #region child, twin and icon windows

        /// <summary>
        /// Opens a window as this window's child: it closes with this one.
        /// </summary>
        public EzForm SetChildForm(G_ID childID)
        {
            FormsManager manager = NrTSingleton<FormsManager>.Instance;
            EzForm child = manager.LoadForm(childID);
            if (child == null)
                return null;

            if (InteractivePanel != null)
            {
                if (InteractivePanel.childFormID_0 == G_ID.NONE || InteractivePanel.childFormID_0 == childID)
                    InteractivePanel.childFormID_0 = childID;
                else
                    InteractivePanel.childFormID_1 = childID;
            }
            if (child.InteractivePanel != null)
            {
                child.InteractivePanel.parentFormID = (G_ID)WindowID;
            }
            child.Show();
            return child;
        }

        public void DeleteChildForm(G_ID childID)
        {
            if (InteractivePanel == null)
                return;
            if (InteractivePanel.childFormID_0 == childID)
                InteractivePanel.childFormID_0 = G_ID.NONE;
            if (InteractivePanel.childFormID_1 == childID)
                InteractivePanel.childFormID_1 = G_ID.NONE;
        }

        /// <summary>
        /// A window with an icon form (MyIconWindowID) makes it only while that icon has a main
        /// window to stand for.
        /// </summary>
        public virtual bool CanMakeIcon()
        {
            return MyIconWindowID != 0 && MyIconWindowID != WindowID;
        }

        /// <summary>
        /// An icon is shown while its main window is not.
        /// </summary>
        public virtual bool IsShowIcon()
        {
            return !NrTSingleton<FormsManager>.Instance.IsShow((G_ID)MyMainWindowID);
        }

        /// <summary>
        /// Called on the icon when its main window opens: the icon gives way.
        /// </summary>
        public void ShowMaximizeEffect()
        {
            Hide();
        }

        /// <summary>
        /// Called on the icon when its main window closes: the icon comes back.
        /// </summary>
        public void HideMinimizeEffect()
        {
            if (IsShowIcon())
            {
                Show();
            }
        }

        #endregion
    }
}
