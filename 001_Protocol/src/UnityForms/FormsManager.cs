/*
 * Keeps the game's UI windows in one singleton. EzForm windows built by a factory are registered
 * in formList under an int key and in formDepth in load order, while windows whose factory type is
 * a UIMgr Form are passed to UIMgr instead. ShowForm and LoadForm create a window on first use and
 * reuse it after that; LoadFormOnce and LoadGroupForm give extra copies of one window their own
 * keys. CloseForm removes a window: it unlinks the window from its parent, destroys its panel,
 * drops it from both lists and then closes its twin and child windows. The Escape handlers pick
 * the window to close either from the open queue kept through EnqueueOpenUI or from the newest
 * entry of formDepth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// Reached through NrTSingleton&lt;FormsManager&gt;.Instance; the private constructor keeps
    /// other code from creating a second manager with new.
    /// </summary>
    public class FormsManager : NrTSingleton<FormsManager>
    {
        /// <summary>
        /// Default battle UI depth. GetBattleUIDepth returns it for unlisted ids, and
        /// AddBattleUIDepth counts down from it.
        /// </summary>
        private const float BATTLEUIDEPTH = 800;

        /// <summary>
        /// Tells Get_Show_Position where to place a child vertically: UP uses the parent's y, and
        /// DOWN shifts that by the parent's height minus the child's.
        /// </summary>
        public enum E_FORM_POSITION
        {
            UP              = 0,
            DOWN            ,

        }

        /// <summary>
        /// Builds forms and reports their types. It stays null until SetCreateFactory runs, and
        /// both CreateForm and ShowUIMgrForm depend on it.
        /// </summary>
        private ICreateFormFactory m_iCreater = null;

        /// <summary>
        /// Every registered EzForm by key. ShowForm and LoadForm use the G_ID value, LoadFormOnce
        /// uses 10000 plus a slot, and LoadGroupForm uses a random key.
        /// </summary>
        public Dictionary<int, EzForm> formList;
        
        /// <summary>
        /// Keys in the order forms were registered, so the last entry is the newest; CloseFormESC
        /// searches from that end and CloseForm removes entries.
        /// </summary>
        public List<int>	formDepth;
        // 한개 데이타만 읽기 위한 폼.

        public Dictionary<int, G_ID>  pOnesFomeList;
        /// <summary>
        /// Depth per battle window id, filled by AddBattleUIDepth and read by GetBattleUIDepth.
        /// </summary>
        public Dictionary<G_ID, float>  m_BattleUIDepthList;

        public delegate void Func();
        /// <summary>
        /// Called by Click_EscapeKey outside the world scene when no queued form can be closed, so
        /// SetExitMsgBox must have set it before Escape is used there.
        /// </summary>
        public Func m_exitMsgBox;

        /// <summary>
        /// UIDataManager is initialized first, and the battle depth map must exist before
        /// AddBattleUIDepth fills it.
        /// </summary>
        private FormsManager()
        {
            NrTSingleton<UIDataManager>.Instance.Init();
            formList = new Dictionary<int, EzForm>();
            formDepth = new List<int>();
            pOnesFomeList = new Dictionary<int, G_ID>();
            m_BattleUIDepthList = new Dictionary<G_ID, float>();
            m_QueueOpenForm = new List<EzForm>();
            AddBattleUIDepth();
        }

        public ICreateFormFactory iCreater
        {
            get { return m_iCreater;}
        }

        /// <summary>
        /// CreateForm calls this factory for every new EzForm, so it must be set before the first
        /// form is loaded.
        /// </summary>
        public void SetCreateFactory( ICreateFormFactory factory )
        {
            m_iCreater = factory;
        }
        public void SetExitMsgBox(Func msgBox)
        {
            m_exitMsgBox = msgBox;
        }

        /// <summary>
        /// Setting it, to either value, closes every registered form through CloseAll.
        /// </summary>
        public bool NOUIMode
        {
            get
            {
                return bNoUIMode;
            }
            set
            {
                bNoUIMode = value;
                CloseAll();
            }
        }

        //uiManager를 가지고있는 컴퍼넌트.
        public UIPanelManager PanelManager
        {
            // Created on first read as a GameObject named Dialog Manager at the origin, on the GUI
            // camera's layer, and kept across scene loads by DontDestroyOnLoad. MouseOverFormID,
            // CloseForm and CloseFormESC read the panelManager field directly, so this getter must
            // have run before they are used.
            get
            {
                if (null == panelManager)
                {
                    panelManager = UIPanelManager.Create("Dialog Manager", Vector3.zero);

                    panelManager.gameObject.layer = GUICamera.UILayer;
                    panelManager.advancePastEnd = true;
                    UnityEngine.Object.DontDestroyOnLoad(panelManager);
                }

                return panelManager;
            }
        }


        /// <summary>
        /// Outside the editor a press on the UI counts, while in the editor a click does.
        /// </summary>
        public bool IsMouseEvent()
        {
            if( TsPlatform.IsEditor == false )
            {
                if( UIManager.instance.pressUI == true)
                {
                    return true;
                }
            }
            else
            {
                if (UIManager.instance.ClickUI == true)
                {
                    return true;
                }
            }
            return false;
        }
        //채팅창이 활성화되어 있을때 마우스 휠 체크.
        public bool IsChatMouseOverWhell()
        {
            return UIManager.instance.MouseWhell;
        }

        /// <summary>
        /// Index of the panel under the mouse, or 0 when there is none.
        /// </summary>
        public int MouseOverFormID()
        {
            if (panelManager.MouseOverPanel)
            {
                return panelManager.MouseOverPanel.index;
            }
            return 0;
        }

        public bool Initialize()
        {
            return true;
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Empties the registries without closing or destroying any form or panel. It also drops
        /// the battle depths, so GetBattleUIDepth returns 800 for every id until AddBattleUIDepth
        /// runs again, and it leaves the Escape queue as it is.
        /// </summary>
        public void ClearList()
        {
            formDepth.Clear();
            formList.Clear();
            pOnesFomeList.Clear();
            m_BattleUIDepthList.Clear();
        }

        public void FirstLoadForm()
        {
        }

        #region Form Open/Close Queue

        /// <summary>
        /// Forms are kept in open order and matched by WindowID, so a second form with the same id
        /// is ignored, and so is null. The last entry is the one Click_EscapeKey treats as topmost.
        /// </summary>
        public void EnqueueOpenUI(EzForm form)
        {
            if (form != null)
            {
                bool isExist = false;
                foreach (EzForm existForm in m_QueueOpenForm)
                {
                    if (existForm.WindowID == form.WindowID)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (isExist == false)
                    m_QueueOpenForm.Add(form);
            }
        }

        /// <summary>
        /// Removes by reference, so a different form object with the same WindowID stays in the
        /// queue.
        /// </summary>
        public void DequeueOpenUI(EzForm form)
        {
            if (m_QueueOpenForm.Count > 0)
                m_QueueOpenForm.Remove(form);
        }

        public void ClearOpenUIQueue()
        {
            m_QueueOpenForm.Clear();
        }

        /// <summary>
        /// Does nothing in tutorial mode. When the queue is empty or its top form refuses Escape,
        /// the world scene passes the key to the left main panel's callback if that panel is
        /// loaded, and other scenes show the exit box. Otherwise the top form is closed and
        /// dequeued. A hidden top form is only dequeued and the method runs again, so with a queue
        /// of [A visible, B hidden], B is dropped and A is closed.
        /// </summary>
        public void Click_EscapeKey()
        {
            if (TUTORIAL_MODE.onTutorial == true)
                return;

            // 지금 실행되어 있는 폼의 리스트가 하나도 없으면
            if (m_QueueOpenForm.Count == 0 || m_QueueOpenForm[m_QueueOpenForm.Count - 1].DontCloseByEscape)
            {
                if( Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD )
                {
                    EzForm LeftForm = this.GetForm(G_ID.MAINLEFT_DLG);
                    if (LeftForm != null)
                    {
                        LeftForm.NoMoreEscapeForm_Callback();
                        return;
                    }
                }
                else
                {
                    m_exitMsgBox.Invoke();
                    return;
                }
            }

            EzForm form = m_QueueOpenForm[m_QueueOpenForm.Count - 1];
            if (form.visible)
            {
                if (form.DontCloseByEscape)
                    return;

                form.Close();
                DequeueOpenUI(form);
            }
            else
            {
                DequeueOpenUI(form);
                Click_EscapeKey();
            }
        }

        #endregion

        public void OnGUI()
        {
        }

        /// <summary>
        /// Goes through the PanelManager property, so the panel manager is created first if needed.
        /// </summary>
        public float GetZ()
        {
            return PanelManager.HighestZValue - 2.0f;
        }

        public float GetTopZ()
        {
            return PanelManager.HighestTopZValue - 2.0f;
        }

        // 폼을 보여준다.
        public EzForm ShowForm(G_ID windowID)
        {
            // An already registered form is shown if hidden and returned as it is.
            int key = (int)windowID;
            if (formList.ContainsKey(key))
            {
                if (false == formList[key].Visible)
                {
                    formList[key].Show();
                }
                return formList[key];
            }

            // Ids whose factory type is a UIMgr Form are shown through UIMgr, and for those this
            // method returns null even though a window opens.
            if (ShowUIMgrForm(windowID))
                return null;

            EzForm _tempForm = CreateForm(windowID);

            if (_tempForm != null)
            {
                // Registered and given its WindowID before InitializeForm and OnLoad run, so the
                // form can already be found by its id while it sets itself up.
                formList.Add((int)windowID, _tempForm);
                _tempForm.WindowID = (int)windowID;
                _tempForm.InitializeForm();
                _tempForm.OnLoad();
                _tempForm.Show();

                formDepth.Add((int)windowID);

                // If the form has an icon window that is already registered and the form allows an
                // icon, the icon plays its maximize effect; LoadForm here only returns the
                // existing icon.
                if (_tempForm.HaveIcon && NrTSingleton<FormsManager>.Instance.IsForm((G_ID)_tempForm.MyIconWindowID) && _tempForm.CanMakeIcon())
                {
                    EzForm _Icon = LoadForm((G_ID)_tempForm.MyIconWindowID);
                    if (_Icon != null)
                    {
                        _Icon.ShowMaximizeEffect();
                    }
                }
            }
            else
            {
                return null;
            }
            return _tempForm;
        }

       /// <summary>
       /// Goes through LoadForm and does not check the result for null, so windowID must be one the
       /// factory builds as an EzForm. The value is passed to the form before Show.
       /// </summary>
       public void ShowForm(G_ID windowID,object a_oObject)
        {
            EzForm form = this.LoadForm(windowID);
            form.Set_Value(a_oObject);	
            form.Show();       
        }


        // 이것은 한번에 다양하게 로드할 수 있도록 하기 위해서 만든 것이다. 절데 다른 특별한 경우를 제외하고 사용하면 안된다. 
        public EzForm LoadFormOnce(G_ID windowID)
        {
            EzForm tempForm = null;

            // Up to 501 copies can exist, in slots 0 to 500, and each copy takes key 10000 plus
            // its slot, so slot 3 gives key 10003.
            if (pOnesFomeList.Count <= 500)
            {
                bool bCheck = true;

                // Takes the lowest free slot and records it before CreateForm runs.
                for (int i = 0; i <= 500; ++i)
                {
                    if (pOnesFomeList.ContainsKey(i))
                        continue;
                    
                    bCheck = false;

					int ikey = 10000 + i;
					pOnesFomeList.Add(i, (G_ID)ikey);

                    tempForm = CreateForm(windowID);

                    if (tempForm != null)
                    {
                        // Unlike LoadForm, this runs InitializeForm before WindowID is set and
                        // does not show the form. Orignal_ID keeps the id the form was built from.
                        formList.Add(ikey, tempForm);

                        tempForm.InitializeForm();
                        tempForm.WindowID = ikey;
						tempForm.Orignal_ID = windowID;
                        tempForm.OnLoad();

                        formDepth.Add(ikey);

                        if (tempForm.HaveIcon && NrTSingleton<FormsManager>.Instance.IsForm((G_ID)tempForm.MyIconWindowID) && tempForm.CanMakeIcon() )
                        {
                            EzForm _Icon = LoadForm((G_ID)tempForm.MyIconWindowID);
                            if (_Icon != null)
                            {
                                _Icon.ShowMaximizeEffect();
                            }
                        }
                    }
                    else
                    {
                        return tempForm;
                    }

                    break;
                }

                // 폼데이타가 없으면
                if (bCheck == true)
                {
                    // No free slot was found.
                    return null;
                }
            }
            else
            {
                return null;
            }
            return tempForm; 
        }

        public EzForm LoadGroupForm( G_ID windowID )
        {
            // The key comes from the hash of a random Guid. Non-negative hashes up to 10501 are
            // moved up by 10501, so 42 becomes 10543; as a result a group key never falls in 1 to
            // 10501, the range of form ids and once-form keys that CloseFormESC handles. Negative
            // hashes are kept as they are.
            int rKey = System.Guid.NewGuid().GetHashCode();

            if (10501 >= rKey && 0 <= rKey)
                rKey += 10501;

            // The form is not shown and gets no icon handling; the caller shows it.
            EzForm tempForm = CreateForm(windowID);

            if (tempForm != null)
            {
                formList.Add(rKey, tempForm);

                tempForm.InitializeForm();
                tempForm.WindowID = rKey;
                tempForm.Orignal_ID = windowID;
                tempForm.OnLoad();

                formDepth.Add(rKey);
            }
            else
            {
                return null;
            }
            return tempForm; 
        }

        /// <summary>
        /// Returns the registered form, or builds and registers one without showing it. Unlike
        /// ShowForm it does not check for UIMgr Form ids and always asks the factory's CreateForm.
        /// </summary>
        public EzForm LoadForm( G_ID windowID )
        {
            int key = (int)windowID;

            if (formList.ContainsKey(key))
            {
                return formList[key];
            }

            EzForm tempForm = null;

            tempForm = CreateForm(windowID);

            if (tempForm != null)
            {
                formList.Add((int)windowID, tempForm);

                tempForm.WindowID = (int)windowID;
                tempForm.Orignal_ID = windowID;
                tempForm.InitializeForm();
                tempForm.OnLoad();

                formDepth.Add((int)windowID);

                if (tempForm.HaveIcon && NrTSingleton<FormsManager>.Instance.IsForm((G_ID)tempForm.MyIconWindowID) && tempForm.CanMakeIcon())
                {
                    EzForm _Icon = LoadForm((G_ID)tempForm.MyIconWindowID);
                    if (_Icon != null)
                    {
                        _Icon.ShowMaximizeEffect();
                    }
                }

            }
            else
            {
                return null;
            }
            return tempForm;
        }

        /// <summary>
        /// Only registered EzForm windows count, so a UIMgr Form is never reported as shown.
        /// </summary>
        public bool IsShow(G_ID windowID)
        {
            int key = (int)windowID;
            if (formList.ContainsKey(key))
            {
                if (formList[key].Visible)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Matches by the form's WindowID key, not by reference, so any form registered under the
        /// same key also counts.
        /// </summary>
        public bool IsForm(EzForm form)
        {
            if( null == form )
            {
                return false;
            }
            int key = form.WindowID;
            if (formList.ContainsKey(key))
            {
                return true;
            }
            return false;
        }
        public bool IsForm(G_ID _id)
        {
            int key = (int)_id;
            if (formList.ContainsKey(key))
            {
                return true;
            }
            return false;
        }

        public EzForm GetForm(G_ID windowID)
        {
            int key = (int)windowID;
            if (formList.ContainsKey(key))
            {
                return formList[key];
            }
            return null;
        }

        public void GetForm_InitData(G_ID windowID)
        {
            // Does nothing when the id is not registered.
            EzForm form = GetForm(windowID);
            if (form != null)
            {
                form.InitData();
            }
        }

        public void Refresh(G_ID windowID)
        {
            EzForm form = GetForm(windowID);
            if (form != null)
            {
                form.Refresh();
            }
        }

        /// <summary>
        /// Shows only a registered form; unlike ShowForm it never creates one.
        /// </summary>
        public void Show(G_ID windowID)
        {
            int key = (int)windowID;
            if (formList.ContainsKey(key) == true)
            {
                if (formList[key] == null)
                    return;

                formList[key].Show();
            }
        }

        /// <summary>
        /// IsShow ignores UIMgr Forms, so for those this always calls ShowForm instead of toggling.
        /// </summary>
        public void Switch_Form(G_ID windowID)
        {
            if (this.IsShow(windowID))
            {
                this.CloseForm(windowID);
            }
            else
            {
                this.ShowForm(windowID);
            }        
        }
        

        /// <summary>
        /// A registered EzForm is hidden only when it is visible. Otherwise the UIMgr Form or HUD
        /// menu of that id is hidden, if there is one.
        /// </summary>
        public void Hide(G_ID windowID)
        {
            int key = (int)windowID;
            if (formList.ContainsKey(key))
            {
                if (formList[key].Visible == true)
                {
                    formList[key].Hide();
                }
            }
            else if (GetUIMgrForm(windowID) != null)
            {
                GetUIMgrForm(windowID).Hide();
            }
        }

        // The HUD (Hud_Dlg) opens these as its sub-forms.
        private static G_ID[] s_eaHudMenu = new G_ID[]{
        G_ID.MAINTOP_DLG,
        G_ID.MAINRIGHT_DLG,
        G_ID.MAINLEFT_DLG,
        G_ID.MAINBOTTOM_DLG
                                                };

        /// <summary>
        /// The open UIMgr Form of the id: the one opened under it, or the HUD's menu of that id.
        /// </summary>
        private Form GetUIMgrForm(G_ID windowID)
        {
            Form form = MonoBehaviour_Singleton<UIMgr>.Instance.Get(windowID);
            if (form == null)
            {
                form = Hud_Dlg.GetMenu<Form>(windowID);
            }
            return form;
        }

        /// <summary>
        /// A window that is a UIMgr Form (the factory names its class) is shown through UIMgr: the
        /// open one is shown, any other is opened, but for the HUD's menus, which the HUD opens
        /// when it opens (a menu asked for opens the HUD). False for the other ids, which are EzForm windows.
        /// </summary>
        private bool ShowUIMgrForm(G_ID windowID)
        {
            // With no factory, or a type that is not a Form, the id is left to the EzForm path.
            Type formType = (null == m_iCreater) ? null : m_iCreater.FormType(windowID);
            if (formType == null || !typeof(Form).IsAssignableFrom(formType))
            {
                return false;
            }

            Form form = GetUIMgrForm(windowID);
            if (form != null)
            {
                form.Show();
            }
            else if (Array.IndexOf(s_eaHudMenu, windowID) < 0)
            {
                try
                {
                    // Open is generic and the type is only known at run time, so it is called
                    // through reflection with the id and an empty string.
                    typeof(UIMgr).GetMethod("Open").MakeGenericMethod(formType).Invoke(MonoBehaviour_Singleton<UIMgr>.Instance, new object[] { windowID, string.Empty });
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    // Reflection wraps the exception that Open throws. Rethrowing the inner one
                    // through ExceptionDispatchInfo keeps its original stack trace for the caller.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            else
            {
                // A HUD menu while no HUD is open (the world's stage opens none): the HUD opens, and its menus with it.
                MonoBehaviour_Singleton<UIMgr>.Instance.Open<Hud_Dlg>(G_ID.HUD);
            }
            return true;
        }

        /// <summary>
        /// Sets Visible to bShow on every registered form except the given one, whose state is left
        /// unchanged; null entries are skipped.
        /// </summary>
        public void SetShowExcept( G_ID windowID, bool bShow )
        {
            int key = (int)windowID;        
            foreach (KeyValuePair<int, EzForm> i in formList)
            {
                if (i.Value != null)
                {

                    if (i.Value.WindowID != key)
                    {
                        i.Value.Visible = bShow;
                    }
                }
            }       
        }
       

        /// <summary>
        /// Hides the given form and the form with WindowID 123, and makes every other registered
        /// form visible.
        /// </summary>
        public void ShowExcept( G_ID windowID )
        {
            int key = (int)windowID;
            foreach (KeyValuePair<int, EzForm> i in formList)
            {
                if( i.Value != null )
                {
                    if (i.Value.WindowID == key)
                    {
                        i.Value.Visible = false;
                    }
                    else
                    {
                        if (i.Value.WindowID == 123)
                        {
                            i.Value.Visible = false;
                        }
                        else
                        {
                            i.Value.Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Main UI windows. HideExcept hides them instead of closing them, and Main_Meun closes
        /// them before reopening the scene's set.
        /// </summary>
        private G_ID[] m_eaMainUI = new G_ID[]{
        G_ID.MAINTOP_DLG,
        G_ID.MAINRIGHT_DLG,
        G_ID.MAINLEFT_DLG,
        G_ID.MAINBOTTOM_DLG,
        G_ID.MAIN_MENU_DLG,
        G_ID.CHAT_MOBILE_BTN_DLG,
        G_ID.RIGHTMENU_QUEST_DLG,
        G_ID.MAIN_TROOPCOUNT_DLG,
        G_ID.MAIN_FIXED_DLG,
        G_ID.MAIN_GOLDDRAONGBALL_DLG,
        G_ID.DLG_FPS_NEW,
        G_ID.MainBlackBG
                            };

        /// <summary>
        /// Walks formDepth and leaves the toast message and the chat list background alone. The
        /// given form is made visible, main UI forms are hidden, and any other form marked
        /// ChangeSceneDestory is closed; forms that are neither keep their state.
        /// </summary>
        public void HideExcept(G_ID windowID )
        {
            List<int> destroyList = new List<int>();
            int key = (int)windowID ;
            for( int i = 0 ; i < formDepth.Count ; ++i )
            {
                int formKey = formDepth[i];

                if (!formList.ContainsKey(formKey))
                    continue;

                if (formKey == (int)G_ID.DLG_TOASTMSG || formKey == (int)G_ID.CHATLIST_BACKGROUND)
                    continue;

                EzForm form = formList[formKey];

                if (form != null)
                {
                    if (form.WindowID == key)
                    {
                        form.Visible = true;
                    }
                    else
                    {
                        bool MainUICheck = false;
                        for (int iMainUI = 0; iMainUI < m_eaMainUI.Length; iMainUI++)
                        {
                            if (formKey == (int)m_eaMainUI[iMainUI])
                            {
                                MainUICheck = true;
                            }
                        }

                        if (MainUICheck == true)
                        {
                            if (form.Visible)
                            {
                                form.Visible = false;
                            }
                        }
                        else
                        {
                            if (form.ChangeSceneDestory)
                                destroyList.Add(formKey);
                        }
                    }
                }
            }

            // Closing waits until the loop ends, since CloseForm removes entries from formDepth
            // and formList.
            foreach (int removeKey in destroyList)
            {
                CloseForm((G_ID)removeKey);
            }
        }

        /// <summary>
        /// Closes every form except the given one whose entry is null or marked ChangeSceneDestory.
        /// CloseForm also closes each closed form's twin and children, so keys later in the list
        /// may already be gone; CloseForm then just returns for them.
        /// </summary>
        public void CloseAllExcept( G_ID windowID )
        {
            List<int> destroyList = new List<int>();        
            foreach (KeyValuePair<int, EzForm> i in formList)
            {
                if (i.Key == (int)windowID)
                    continue;

                if (i.Value == null || i.Value.ChangeSceneDestory)
                {
                    destroyList.Add(i.Key);
                }            
            }

            foreach (int removeKey in destroyList)
            {
                CloseForm(removeKey);
            }
        }


        // 로비에서 보이는 UI중에 사용하지않음 녀석을 따로 빼놨다.
        public void CloseAllExceptMainUI()
        {
            // Follows the same rule as CloseAllExcept, but keeps these nine ids.
            List<int> destroyList = new List<int>();
            foreach (KeyValuePair<int, EzForm> i in formList)
            {
                if (i.Key == (int)G_ID.TOOLTIP_ITEMLIST ||
                    i.Key == (int)G_ID.MAINTOP_DLG ||
                    i.Key == (int)G_ID.MAINLEFT_DLG ||
                    i.Key == (int)G_ID.MAINRIGHT_DLG ||
                    i.Key == (int)G_ID.MAINBOTTOM_DLG ||
                    i.Key == (int)G_ID.MAIN_MENU_DLG ||
                    i.Key == (int)G_ID.RIGHTMENU_QUEST_DLG ||
                    i.Key == (int)G_ID.DLG_TOASTMSG ||
                    i.Key == (int)G_ID.DLG_FPS_NEW)
                    continue;

                if (i.Value == null || i.Value.ChangeSceneDestory)
                {
                    destroyList.Add(i.Key);
                }
            }

            foreach (int removeKey in destroyList)
            {
                CloseForm(removeKey);
            }
        }

        /// <summary>
        /// Closes every form whose key is not in windowID, whatever its ChangeSceneDestory flag.
        /// Here bDestroy is true for the listed keys, and those forms are kept, but a listed form
        /// still closes when it is the twin or child of a form that is closed.
        /// </summary>
        public void DestoryWithCloseAllExcept( G_ID[] windowID )
        {
            List<int> destroyList = new List<int>();        
            foreach (KeyValuePair<int, EzForm> i in formList)
            {
                bool bDestroy = false;
                foreach (G_ID _windowID in windowID)
                {
                    if (i.Key == (int)_windowID)
                    {
                        bDestroy = true;
                        break;
                    }
                }

                if (bDestroy == false)
                    destroyList.Add(i.Key);                     
            }

            foreach (int removeKey in destroyList)
            {
                CloseForm(removeKey);
            }
        }

        /// <summary>
        /// Closes every form except the given one, whatever its flags.
        /// </summary>
        public void DestoryWithCloseAllExcept(G_ID windowID)
        {
            List<int> destroyList = new List<int>();
            foreach (KeyValuePair<int, EzForm> i in formList)
            {
                if (i.Key == (int)windowID)
                    continue;

                destroyList.Add(i.Key);                  
            }

            foreach (int removeKey in destroyList)
            {
                CloseForm(removeKey);
            }
        }

        // 모든 폼을 지운다.
        public void CloseAll()
        {
            // Keys are copied first because CloseForm removes entries from formList, which would
            // break a live enumeration.
            List<int> destroyList = new List<int>();
            foreach (KeyValuePair<int, EzForm> i in formList)
            {
                destroyList.Add(i.Key);
            }

            foreach (int removeKey in destroyList)
            {
                CloseForm(removeKey);
            }
        }

        /// <summary>
        /// True after ShowAll and false after HideAll; no other code here changes it.
        /// </summary>
        public bool isShowAllForm
        {
            get;
            private set;
        }

        // 모든 폼을 보여준다.
        public void ShowAll()
        {
            // Loops over a copy of the values, so changes made to formList while forms become
            // visible do not break the loop. The toast message is skipped.
            List<EzForm> formValues = new List<EzForm>(formList.Values);
            foreach (EzForm form in formValues)
            {
                if (form.WindowID == (int)G_ID.DLG_TOASTMSG)
                    continue;

                if (form != null)
                {
                    form.Visible = true;
                }
            }

            isShowAllForm = true;            
        }

        // 모든 폼을 감춘다.
        public void HideAll()
        {
            // Null entries and the toast message are skipped.
            List<EzForm> formValues = new List<EzForm>(formList.Values);
            foreach (EzForm form in formValues)
            {
                if (form == null)
                    continue;

                if (form.WindowID == (int)G_ID.DLG_TOASTMSG)
                    continue;

                form.Visible = false;
            }

            isShowAllForm = false;
        }

        /// <summary>
        /// Clears every form's twin link to formID, so closing those forms later no longer closes
        /// formID through CloseForm's twin step.
        /// </summary>
        public void ReleaseTwinForm(G_ID formID)
        {
            List<EzForm> formValues = new List<EzForm>(formList.Values);
            foreach (EzForm form in formValues)
            {
                if (null == form.InteractivePanel)
                {
                    continue;
                }
                if (form.InteractivePanel.twinFormID == formID)
                {
                    form.InteractivePanel.twinFormID = G_ID.NONE;
                }
            }
        }

        /// <summary>
        /// The key is a once-form key such as 10003, not the id the form was built from.
        /// </summary>
        public bool IsOpenedOnceForm( G_ID key )
        {
			return this.pOnesFomeList.ContainsValue( key );
        }

        public void CloseForm( int key )
        {
            // An unregistered key returns at once, which also ends the recursion when twin or
            // child links point back to a form that is already closed.
            if (false == formList.ContainsKey(key))
            {
                return;
            }

            // 폼을 닫을 때 반드시 없어지는 Once 폼 리스트 
			if (this.pOnesFomeList.ContainsValue((G_ID)key))
			{
				// A once-form frees its slot so LoadFormOnce can reuse it; for key 10003 the entry
				// for slot 3 is removed.
				int onceKey = 0;
				foreach (KeyValuePair<int, G_ID> i in pOnesFomeList)
				{
					if ((int)i.Value == key)
					{
						TsLog.LogWarning("OneFormList-GID:{0}", (G_ID)key);
						onceKey = i.Key;
						break;
					}
				}

				this.pOnesFomeList.Remove(onceKey);
			}

            if (formList.ContainsKey(key))
            {
                formList[key].bDestroy = true;

                // The links are read now because the twin and child forms are closed only after
                // this form's panel is destroyed and its entry removed.
                G_ID twinForm = formList[key].InteractivePanel.twinFormID;
                G_ID parentForm = formList[key].InteractivePanel.parentFormID;
                G_ID childForm0 = formList[key].InteractivePanel.childFormID_0;
                G_ID childForm1 = formList[key].InteractivePanel.childFormID_1;

                // The parent stays open and only drops this child.
                if (IsForm(parentForm))
                {
                    GetForm(parentForm).DeleteChildForm((G_ID)key);
                }

                if (formList[key].HaveIcon)
                {
                    EzForm _Icon = GetForm((G_ID)formList[key].MyIconWindowID);
                    if (_Icon != null)
                    {
                        _Icon.HideMinimizeEffect();
                    }
                }

                if (formList[key].InteractivePanel != null)
                {
                    UIPanelManager.instance.RemovePanel(formList[key].InteractivePanel.name);
                }

                // OnClose and CloseEnd run before the panel is removed from panelManager and its
                // GameObject destroyed. Unity's Destroy takes effect at the end of the frame.
                formList[key].OnClose();
                formList[key].CloseEnd();

                panelManager.RemoveChild(formList[key].InteractivePanel.gameObject);

                formList[key].InteractivePanel.RemoveFocusObject();
                formList[key].InteractivePanel.Clear();
                UnityEngine.Object.Destroy(formList[key].InteractivePanel.gameObject);

                // Removing the form before the linked closes lets a cycle end: if A and B are each
                // other's twin, closing A closes B, and B's twin A is no longer registered.
                formDepth.Remove(formList[key].WindowID);
                formList.Remove(key);

                // An id of zero means there is no link.
                if ((int)twinForm != 0)
                {
                    CloseForm(twinForm);
                }

                if ((int)childForm0 != 0)
                {
                    CloseForm(childForm0);
                }

                if ((int)childForm1 != 0)
                {
                    CloseForm(childForm1);
                }
            }
        }

        /// <summary>
        /// Closes at most one form per call, searching formDepth from the newest entry. It skips
        /// keys outside 1 to 10501, which excludes group forms, and it skips unregistered, null and
        /// hidden forms and forms without a close button.
        /// </summary>
        public void CloseFormESC()
        {
            if (formDepth == null)
                return;

            if (formDepth.Count == 0)
            {
                return;
            }

            for (int i = formDepth.Count - 1; i >= 0; --i)
            {
                if (0 > i)
                    continue;

                if (formDepth == null)
                    continue;

                // 폼 최상위 부터 검색
                int key = formDepth[i];

                if (key <= 0)			//GID_NONE(0)이 걸리면 안되므로.
                    continue;

                if (key > 10501) 
                    continue;

                if (!formList.ContainsKey(key))
                    continue;

                if (formList[key] == null) 
                    continue;

                if (null == formList[key].closeButton)
                {
                    continue;
                }
                
                if (false == formList[key].Visible) 
                    continue;

                // The topmost panel closes through the form's own CloseForm, and any other panel
                // through the manager's.
                if (panelManager.IsTopMost(formList[key].InteractivePanel))
                {
                    formList[key].CloseForm(null);
                    return;
                }
                else
                {
                    CloseForm(key);
                    return;
                }
            }

			// When nothing is left to close, the first press loads the toast message form, and a
			// later press while that form is still registered sends the quit message.
			if( NrTSingleton<FormsManager>.Instance.IsForm(G_ID.DLG_TOASTMSG) )
			{
                GameMessage.MsgHandler.Handle("NrMainSystem_QuitGame");
			}
			else
			{
				NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.DLG_TOASTMSG);
			}
        }

        public void CloseForm(G_ID windowID)
        {
            CloseForm((int)windowID);
        }

        // 폼의 위치를 결정
        public void SetPos(G_ID Id, int X, int Y)
        {
            // Unregistered ids are ignored.
            int key = (int)Id;
            if (formList.ContainsKey(key))
            {
                formList[key].SetLocation(X, Y);
            }
        }

		/// <summary>
		/// Only BATTLEMATCH changes what Main_UI_Show does, and every mode that gets past its
		/// checks ends in the same reset message.
		/// </summary>
		public enum eMAIN_UI_VISIBLE_MODE : int
		{
			COMMON = 0,
			BATTLEMATCH = 1,
			NONE = 2,
			ON = 3,
		}

        /// <summary>
        /// The windows Main_Meun shows in the territory scene.
        /// </summary>
        private static G_ID[] s_eaTerritoryMain = new G_ID[]{
        G_ID.TERRITORY_MAIN_DLG,
        G_ID.MAINTOP_DLG,
        G_ID.MAINRIGHT_DLG,
        G_ID.MAINLEFT_DLG,
        G_ID.MAINBOTTOM_DLG,
        G_ID.MAIN_MENU_DLG,
        G_ID.CHAT_MOBILE_BTN_DLG,
        G_ID.DLG_FPS_NEW,
        G_ID.MainBlackBG
                                                };

        /// <summary>
        /// The world scene's set, which is the territory set without TERRITORY_MAIN_DLG.
        /// </summary>
        private static G_ID[] s_eaWorldMain = new G_ID[]{
        G_ID.MAINTOP_DLG,
        G_ID.MAINRIGHT_DLG,
        G_ID.MAINLEFT_DLG,
        G_ID.MAINBOTTOM_DLG,
        G_ID.MAIN_MENU_DLG,
        G_ID.CHAT_MOBILE_BTN_DLG,
        G_ID.DLG_FPS_NEW,
        G_ID.MainBlackBG
    };

		/// <summary>
		/// BATTLEMATCH is ignored outside the territory and dungeon scenes and while a stage move
		/// is reserved. Every other mode always sends NrMainSystem_ResetScene.
		/// </summary>
		public void Main_UI_Show( eMAIN_UI_VISIBLE_MODE mode )
		{
			Teldetec.Framework.Stage.Scene.Type eScene = Teldetec.Framework.Stage.Scene.CurScene;
			switch( mode )
			{
			case eMAIN_UI_VISIBLE_MODE.BATTLEMATCH:
                if (eScene != Teldetec.Framework.Stage.Scene.Type.TERRITORY && eScene != Teldetec.Framework.Stage.Scene.Type.DUNGEON)
					return;

                if (Teldetec.Framework.Stage.StageSystem.IsReservedMoveStage)
					return;
				break;
			}

			GameMessage.MsgHandler.Handle( "NrMainSystem_ResetScene" );
		}

        /// <summary>
        /// The window key of a popup: above the form ids and the once-loaded forms' block.
        /// </summary>
        public static int MAKE32(PopupType popup)
        {
            // A popup value of 2 gives END plus 3.
            return (int)G_ID.END + 1 + (int)popup;
        }

        /// <summary>
        /// Compares each panel's resource file name, ignoring case, and returns the first match in
        /// the dictionary's order, or 0 when none matches. Forms without a panel are skipped.
        /// </summary>
        public int FindWindowID(string filename)
        {
            foreach (KeyValuePair<int, EzForm> i in formList)
            {
                if (i.Value.InteractivePanel)
                    if ( i.Value.InteractivePanel.resourceFileName.Equals( filename, StringComparison.OrdinalIgnoreCase) )
                    {
                        return i.Key;
                    }
            }

            return 0;
        }

		public Vector2 Get_Show_Position( int a_nParentKey , int a_nChildKey)
		{
			// Places the child with UP by default.
			return Get_Show_Position ( a_nParentKey, a_nChildKey, E_FORM_POSITION.UP );
		}
		public Vector2 Get_Show_Position( int a_nParentKey , int a_nChildKey , E_FORM_POSITION a_ePosition)
		{
			Vector2 pos;
			pos = new Vector2 ();
			// A zero vector comes back when the parent is not registered or is hidden. A child
			// that is not registered is loaded, but not shown, to get its size.
			if (formList.ContainsKey (a_nParentKey)&& formList[a_nParentKey].Visible)
			{
				EzForm form = null;
				if( formList.ContainsKey( a_nChildKey ))
				{
					form = formList[ a_nChildKey ];
				}
				else
				{
					form = LoadForm( (G_ID)a_nChildKey );
				}

				Vector2 ParentPos = (Vector2)formList [a_nParentKey].GetLocation ();
				Vector2 ParentSize = formList [a_nParentKey].GetSize ();

				Vector2 ChildSize = form.GetSize ();		
				// Location y is negated: with a parent y of -100, a height of 400 and a child
				// height of 150, UP gives 100 and DOWN gives 100 + 400 - 150 = 350.
				switch (a_ePosition)
				{
				case E_FORM_POSITION.UP:
					pos.y = -ParentPos.y;
					break;
				case E_FORM_POSITION.DOWN:
					pos.y = -ParentPos.y + ParentSize.y - ChildSize.y;
					break;
				}


				float defaultNewY = ParentPos.x + ParentSize.x;
				// The child goes to the right of the parent unless it would pass the screen's
				// width, and then to the left of it. On a screen 1024 wide, with a parent at x 700
				// and 300 wide and a child 200 wide, 1200 > 1024 gives x 500; with the parent at x
				// 100 it gives 400.
				if ( (ParentPos.x + ParentSize.x + ChildSize.x) > Screen.width)
				{			
					float delta = defaultNewY + ChildSize.x - Screen.width;
					float newYV2 =  ParentPos.x- ChildSize.x;
					if(newYV2 < 0)
					{
						float fAbsDelta = System.Math.Abs(delta);
						float fAbsnewYV2 = System.Math.Abs(newYV2);
						if (fAbsDelta > fAbsnewYV2)
						{	
                            defaultNewY = newYV2;
						}
					}
					else
					{
						defaultNewY = newYV2;
					}
					
					pos.x = ParentPos.x- ChildSize.x;				
				}
				else
				{
					pos.x = ParentPos.x+ ParentSize.x;
				}

				return pos;
            }
            return pos;
		}

       public void ChangedResolution()
       {           
           // Passes the resolution change to every registered form, looping over a copy of the
           // values.
           List<EzForm> formValues = new List<EzForm>(formList.Values);
           foreach (EzForm form in formValues)
           {
               form.ChangedResolution();
           }           
       }

       public int GetOnesFormCount()
       {
           // The number of once-form slots in use.
           return pOnesFomeList.Count;
       }

        public void ShowHide( G_ID windowID  )
        {
            // A form that is not registered is loaded and shown, and a registered one has Visible
            // toggled. It goes through LoadForm, so UIMgr Form ids are not passed to UIMgr.
            EzForm form = GetForm(windowID);
            if (form == null)
            {
                form = LoadForm(windowID);
                if (form != null)
                {
                    form.Show();
                }
            }
            else if (form.Visible == true)
            {
                form.Visible = false;
            }
            else
            {
                form.Visible = true;
            }
        }

        private EzForm CreateForm(G_ID windowID)
        {
            // Every new EzForm is built here by the factory. A null result is logged with the id
            // and returned, and callers treat it as no form.
            EzForm cForm = null;
            if (null == m_iCreater)
            {
                string szLog = string.Format("ICreateFormFactory is Null : {0}", windowID);
                Debug.Log(szLog);
            }
            cForm = m_iCreater.CreateForm( windowID );

            if (null == cForm)
            {
                string szLog = string.Format("value is Null : {0}", windowID);
                Debug.Log(szLog);
            }
            return cForm;
        }

        public float GetBattleUIDepth(G_ID GID)
        {
            // Listed battle windows get their fixed depth, and any other id gets 800.
            float fSensor = BATTLEUIDEPTH;
            if (m_BattleUIDepthList.ContainsKey(GID))
            {
                return m_BattleUIDepthList[GID];
            }
            return fSensor;
        }

        public void AddBattleUIDepth()
        {
            // Depths count down from 800: PLUNDER_GOLD_DLG gets 799, then 798, 797 and 796, and
            // QUEST_TIMEATTACK_DLG gets 795. Dictionary.Add throws on a key already present, so
            // this runs once after each clearing of the map, with the constructor making the first
            // call.
            float fSensor = BATTLEUIDEPTH;
            m_BattleUIDepthList.Add(G_ID.PLUNDER_GOLD_DLG  , fSensor = fSensor - 1 );
            m_BattleUIDepthList.Add(G_ID.BATTLE_AUTOBATTLENOTIFY, fSensor = fSensor - 1 );
            m_BattleUIDepthList.Add(G_ID.BATTLE_CONTROLL , fSensor = fSensor - 1 );
            m_BattleUIDepthList.Add(G_ID.PLUNDER_BATTLE_CONTROLL , fSensor = fSensor - 1 );
            m_BattleUIDepthList.Add(G_ID.QUEST_TIMEATTACK_DLG, fSensor = fSensor - 1 );
        }

		public Texture2D Download_Texture( string a_strAssetPath, G_ID a_eID )
		{
			// Returns the texture only when the bundle already holds it, and returns null when no
			// item can be found for the path.
			Texture2D res = null;			
			TsBundle.WWWItem wItem = null;            
			wItem = TsBundle.Holder.TryGetOrCreateBundle(a_strAssetPath + TsBundle.Option.extAsset);
			
			if (wItem != null)
			{
				// When the bundle was canceled or cannot be read yet, a download is requested, and
				// its result later goes to form a_eID through On_Texture_Request_Download. This
				// call then logs a warning and returns null if no asset is there yet.
				if (wItem.isCanceled || wItem.canAccessAssetBundle == false)
				{	
					wItem.SetItemType(TsBundle.ItemType.TEXTURE2D);
					wItem.SetCallback(On_Texture_Request_Download , a_eID );
					TsImmortal.bundleService.RequestDownloadCoroutine(wItem, TsBundle.DownGroup.RUNTIME);
				}
			}			
			else
			{
				return res;
			}

			if (wItem.mainAsset == null)
			{
				TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}" , wItem.assetPath ); 
			}
			else
			{
				res = wItem.mainAsset as Texture2D;
			}
			// 이미지를 다운로드 받는다
			return res;
		}

		private void On_Texture_Request_Download(TsBundle.IDownloadedItem wItem, object obj)
		{
			// Ignores failed or empty downloads and state that is not a G_ID. A form that is not
			// registered by then gets nothing.
			if (wItem == null || 
				wItem.canAccessAssetBundle == false || 
				wItem.mainAsset == null ||
				false == (obj is G_ID) )
			{
				return;
			}
						
			G_ID eGID = (G_ID)obj;
			EzForm form = NrTSingleton<FormsManager>.Instance.GetForm(eGID);
            if( form != null )
            {
                form.Set_Value(wItem.mainAsset);
				// Marked to unload immediately once the form has taken the asset.
				wItem.unloadImmediate = true;
            }
		}


        public void Main_Meun()
        {
            // Closes the main UI windows and reopens the current scene's set: none in the select
            // scene, the territory set in the territory scene and the world set in the world
            // scene. Other scenes reopen nothing.
            for (int i = 0; i < m_eaMainUI.Length; i++)
            {
                CloseForm(m_eaMainUI[i]);
            }

            switch (Teldetec.Framework.Stage.Scene.CurScene)
            {
                case Teldetec.Framework.Stage.Scene.Type.SELECT:
                    break;
                case Teldetec.Framework.Stage.Scene.Type.TERRITORY:
                    for (int i = 0; i < s_eaTerritoryMain.Length; i++)
                    {
                        ShowForm(s_eaTerritoryMain[i]);
                    }
                    break;
                case Teldetec.Framework.Stage.Scene.Type.WORLD:
					// CloseForm only reaches registered EzForms, so these Hide calls also cover
					// TERRITORY_MAIN_DLG, which the close loop skips, and any UIMgr Forms or HUD
					// menus with these ids.
					for (int i = 0; i < s_eaTerritoryMain.Length; i++)
					{
						Hide(s_eaTerritoryMain[i]);
					}
					for (int i = 0; i < s_eaWorldMain.Length; i++)
					{
						ShowForm(s_eaWorldMain[i]);
					}
                    break;
            }
        }

        public IEnumerator Main_Meun_Async()
        {
            // Shows the territory set one window at a time, each after the previous ShowForm_Async
            // has finished.
            for (int i = 0; i < s_eaTerritoryMain.Length; i++)
            {
                yield return ShowForm_Async(s_eaTerritoryMain[i]);
            }
        }

        public IEnumerator ShowForm_Async(G_ID windowID)
        {
            int key = (int)windowID;
            if (formList.ContainsKey(key))
            {
                if (false == formList[key].Visible)
                {
                    formList[key].Show();
                }
                yield break;
            }

            // Follows the same steps as ShowForm, except that InitializeFormAsync is awaited.
            if (ShowUIMgrForm(windowID))
                yield break;

            EzForm _tempForm = CreateForm(windowID);

            if (_tempForm != null)
            {
                _tempForm.WindowID = (int)windowID;
                yield return _tempForm.InitializeFormAsync();
                _tempForm.OnLoad();
                _tempForm.Show();
                if (_tempForm.HaveIcon && NrTSingleton<FormsManager>.Instance.IsForm((G_ID)_tempForm.MyIconWindowID) && _tempForm.CanMakeIcon())
                {
                    EzForm _Icon = LoadForm((G_ID)_tempForm.MyIconWindowID);
                    if (_Icon != null)
                    {
                        _Icon.ShowMaximizeEffect();
                    }
                }
                // The form is registered only after initialization and Show, so while
                // InitializeFormAsync runs, GetForm and IsForm do not find it.
                formList.Add((int)windowID, _tempForm);
                formDepth.Add((int)windowID);
            }

            yield return true;
        }

        #region field

        /// <summary>
        /// Backing field of NOUIMode.
        /// </summary>
        bool bNoUIMode = false;

        /// <summary>
        /// Backing field of PanelManager; it stays null until that getter first runs.
        /// </summary>
        UIPanelManager panelManager = null;

        /// <summary>
        /// Forms in open order for Click_EscapeKey, with the last entry on top; created in the
        /// constructor.
        /// </summary>
        private List<EzForm> m_QueueOpenForm = null;

        #endregion
    }
}
