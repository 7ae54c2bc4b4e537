/*
 * Builds and manages one dialog on screen, along with the child dialogs opened from it. Create<T>
 * instantiates the prefab mapped to a form id and binds a new Form of type T to it. Open then
 * places the UI under the 2D UI root, can add a background sprite, and assigns a panel depth.
 * Child containers are kept in three collections (per id, per tag, and in load order) so they can
 * be looked up and closed later. Close detaches the container from its parent, closes its children
 * in reverse load order, destroys the UI and raises onChanged; each child also reports to UIMgr
 * through that event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Font = UnityEngine.Font;
using Object = UnityEngine.Object;

/// <summary>
/// The constructor is private, so instances come only from Create&lt;T&gt;. That way mainForm is
/// always created right after the UI.
/// </summary>
public class FormContainer
{
    /// <summary>
    /// Open adds this gap to UIMgr's lastOrderDepth to get the new panel depth, so a lastOrderDepth
    /// of 20 gives a depth of 25.
    /// </summary>
    private const int DEPTH_GAP = 5;

    /// <summary>
    /// SetDepth uses this value in place of the computed depth whenever isTopDepth is set. It is
    /// static and public, so one value is shared by every container and anyone can change it.
    /// </summary>
    public static int TopDepth = 10000;

    /// <summary>
    /// Open creates this background only when it is still null. Once set, it stops a second
    /// background being added if Open is called again on the same container.
    /// </summary>
    public UISprite formBG;
    /// <summary>
    /// CreateFormUI uses this id to pick the prefab path, and GetForm compares against it to decide
    /// whether the caller wants mainForm itself.
    /// </summary>
    public G_ID formId;

    /// <summary>
    /// Only CreateForm assigns this, and Close does not reset it. The mainForm null checks
    /// therefore matter only before CreateForm has run.
    /// </summary>
    public Form mainForm { get; private set; }
    /// <summary>
    /// Holds the instantiated prefab. It is null when no prefab was loaded, and Close sets it back
    /// to null after destroying the object.
    /// </summary>
    public GameObject formUI { get; private set; }
    /// <summary>
    /// The parent's Load_SubForm sets this. Close uses it to remove the container from the parent's
    /// collections and then clears it, so that removal happens only once.
    /// </summary>
    public FormContainer parentContainer { get; private set; }
    /// <summary>
    /// Holds the last value applied by SetDepth, which is the same value written to the root
    /// UIPanel.
    /// </summary>
    public int depth;
    /// <summary>
    /// Comes from UIMgr.createIdx when the container is created. Close_SubForm and
    /// Close_SubFormByIndex match on it to find the entry in subContainerOrder_List, and it also
    /// appears in the coroutine runner's name.
    /// </summary>
    public int createId;

    /// <summary>
    /// The container's index within its parent's list for its form id. It is rewritten whenever a
    /// sibling with the same id is removed, and Close passes it to Close_SubFormByIndex for
    /// untagged children.
    /// </summary>
    public int order;

    /// <summary>
    /// When this is non-empty, Close removes the container from its parent by tag. When it is
    /// empty, the removal goes by order.
    /// </summary>
    public string tag;

    /// <summary>
    /// Starts with an empty handler, so raising the event never needs a null check. In this class
    /// it is raised with Open at the end of Open and with Close at the end of Close.
    /// </summary>
    public event Action<FormContainer, ActionType> onChanged = (_container, _actionType) => { };

    public bool isFixed;

    /// <summary>
    /// SetDepth reads this and uses TopDepth in place of the requested depth when it is set.
    /// </summary>
    public bool isTopDepth { get; set; }

    public bool isUpdateable;
    /// <summary>
    /// Set to true at the end of Close, after the UI object has been handed to Object.Destroy.
    /// </summary>
    public bool isDestory;
    /// <summary>
    /// When false, Open adds no background at all, whatever the other background flags say.
    /// </summary>
    public bool isFormBg = true;
    /// <summary>
    /// Picks the "Win_T_BlackBG" sprite for the background instead of the default
    /// "Win_T_BlackBG40".
    /// </summary>
    public bool isBlackBg;
    /// <summary>
    /// When true, the background takes mainForm.root's width and height. When false, it gets a
    /// fixed 1280 by 720 size.
    /// </summary>
    public bool isFitBg;
    /// <summary>
    /// When true, the background gets a UIButton whose click goes through CloseExceptForTutorial.
    /// </summary>
    public bool isCloseBg;
    public bool isDontCloseByEsc;

    /// <summary>
    /// Reports the root object's own active flag (activeSelf), not whether it is active in the
    /// hierarchy. It returns false, and the setter does nothing, once formUI is null.
    /// </summary>
    public bool isVisible
    {
        get
        {
            if (formUI != null)
            {
                return formUI.activeSelf;
            }
            return false;
        }
        set
        {
            if (formUI != null)
            {
                NGUITools.SetActive(formUI, value);
            }
        }
    }

    /// <summary>
    /// Holds each form id's children in load order; a child's order field is its index here. When
    /// the last child of an id is removed, the whole key is removed rather than left with an empty
    /// list.
    /// </summary>
    public Dictionary<G_ID, BetterList<FormContainer>> subContainerList_Dic = new Dictionary<G_ID, BetterList<FormContainer>>();
    /// <summary>
    /// Holds only tagged children, with one container per tag within a form id. A duplicate tag is
    /// logged and not stored, so lookups keep finding the first container that registered it.
    /// </summary>
    public Dictionary<G_ID, Dictionary<string, FormContainer>> subContainerTag_Dic = new Dictionary<G_ID, Dictionary<string, FormContainer>>();
    /// <summary>
    /// Gets an entry on every Load_SubForm call, whatever the form id. Close_AllSubForm walks it
    /// backwards, so the most recently loaded child closes first.
    /// </summary>
    public BetterList<FormContainer> subContainerOrder_List = new BetterList<FormContainer>();

    /// <summary>
    /// Open never adds a background for these ids, even when isFormBg is true.
    /// </summary>
    public List<G_ID> m_NoBG_GID_Exceptions = new List<G_ID>() {
        G_ID.DLG_Tutorial_Comment_Location_Data,
        G_ID.CAPTION_DLG,
        G_ID.DLG_Caption_Big,
        G_ID.DLG_Caption_Small
    };

    /// <summary>
    /// Created lazily by InitCoroutineRunner the first time a coroutine is started or stopped.
    /// </summary>
    CoroutineRunner coroutineRunner;
    /// <summary>
    /// Caches Resources.Load results per form id, including null results. It is an instance field,
    /// and it is filled by the one CreateFormUI call in the constructor.
    /// </summary>
    Dictionary<G_ID, GameObject> cacheedFormUI_Dic = new Dictionary<G_ID, GameObject>();

    /// <summary>
    /// The UI is instantiated before any Form exists. parentContainer starts null, so the container
    /// is top-level until a parent's Load_SubForm assigns one.
    /// </summary>
    private FormContainer(G_ID _formId, int _createdId)
    {
        parentContainer = null;
        formId = _formId;
        createId = _createdId;
        formUI = CreateFormUI(_formId);
    }

    /// <summary>
    /// The container is constructed before CreateForm runs, so Form.Init receives a container whose
    /// formUI is already set (or null if no prefab was found).
    /// </summary>
    public static FormContainer Create<T>(G_ID _formId, int _createdId)
    {
        FormContainer container = new FormContainer(_formId, _createdId);
        container.CreateForm<T>();
        return container;
    }

    /// <summary>
    /// T needs a public parameterless constructor and must derive from Form. Otherwise
    /// Activator.CreateInstance or the cast throws.
    /// </summary>
    private void CreateForm<T>()
    {
        mainForm = (Form)Activator.CreateInstance(typeof(T));
        mainForm.Init(formId, this);
    }

    /// <summary>
    /// For the container's own id, this returns mainForm. For any other id, it returns the
    /// first-loaded child (index 0) of that id, or default(T) when there is none. GetSubForm with
    /// no tag returns the last-loaded child instead.
    /// </summary>
    public T GetForm<T>(G_ID _formId)
    {
        if (_formId == formId)
        {
            return (T)(object)mainForm;
        }
        else
        {
            return GetSubFormIdx<T>(_formId, 0);
        }
    }

    /// <summary>
    /// With no tag, this takes the most recently loaded child of the id. For example, with three
    /// children it reads index 2. With a tag, it goes through the tag dictionary.
    /// </summary>
    public T GetSubForm<T>(G_ID _formId, string _tag = "")
    {
        if (string.IsNullOrEmpty(_tag))
        {
            int index = Get_SubContainerLastIdx(_formId);
            return GetSubFormIdx<T>(_formId, index);
        }
        return GetSubFormByTag<T>(_formId, _tag);
    }

    /// <summary>
    /// Returns default(T) when the id or tag is not registered. The cast through object throws if
    /// the stored Form is not a T.
    /// </summary>
    public T GetSubFormByTag<T>(G_ID _formId, string _tag)
    {
        FormContainer container = GetSubContaineByTag(_formId, _tag);
        if (container != null)
        {
            return (T)(object)container.mainForm;
        }
        else
        {
            return default(T);
        }
    }

    /// <summary>
    /// Returns default(T) when the index is at or beyond the list size. Because of this, the index
    /// 0 that Get_SubContainerLastIdx returns for an id with no children yields default.
    /// </summary>
    public T GetSubFormIdx<T>(G_ID _formId, int _index)
    {
        FormContainer container = GetSubContainerByIdx(_formId, _index);
        if (container != null)
        {
            return (T)(object)container.mainForm;
        }
        else
        {
            return default(T);
        }
    }

    /// <summary>
    /// Uses the same selection rule as GetSubForm (last-loaded child when the tag is empty, tag
    /// lookup otherwise) but returns the container instead of its Form.
    /// </summary>
    public FormContainer GetSubContainer(G_ID _formId, string _tag)
    {
        FormContainer container = null;
        if (string.IsNullOrEmpty(_tag))
        {
            int index = Get_SubContainerLastIdx(_formId);
            container = GetSubContainerByIdx(_formId, index);
        }
        else
        {
            container = GetSubContaineByTag(_formId, _tag);
        }
        return container;
    }

    /// <summary>
    /// Returns null when the id has no list or the list is shorter than _index + 1.
    /// </summary>
    public FormContainer GetSubContainerByIdx(G_ID _formId, int _index)
    {
        BetterList<FormContainer> formContainerList;
        if (subContainerList_Dic.TryGetValue(_formId, out formContainerList))
        {
            if (formContainerList.size > _index)
            {
                return formContainerList[_index];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when either the form id or the tag is missing from the tag dictionary.
    /// </summary>
    public FormContainer GetSubContaineByTag(G_ID _formId, string _tag)
    {
        if (subContainerTag_Dic.ContainsKey(_formId))
        {
            Dictionary<string, FormContainer> tagDic = subContainerTag_Dic[_formId];
            FormContainer container = null;
            if (tagDic.TryGetValue(_tag, out container))
            {
                return container;
            }
        }
        return null;
    }

    /// <summary>
    /// Does nothing, and leaves the depth field unchanged, while mainForm or formUI is null. The
    /// root object must carry a UIPanel, because GetComponent returns null otherwise.
    /// </summary>
    public void SetDepth(int _depth)
    {
        if (mainForm != null && formUI != null)
        {
            int resultDepth = _depth;
            if (isTopDepth)
            {
                resultDepth = TopDepth;
            }
            depth = resultDepth;

            formUI.GetComponent<UIPanel>().depth = resultDepth;
        }
    }

    /// <summary>
    /// Runs Init_Load every time it is called, including when Load_SubForm reuses an existing
    /// container, and returns mainForm cast to T.
    /// </summary>
    public T Load<T>()
    {
        if (mainForm != null)
        {
            mainForm.Init_Load();
            return (T)(object)mainForm;
        }
        else
        {
            return default(T);
        }
    }

    /// <summary>
    /// Open runs in this order: Load, parenting, the optional background, depth, Init_Open, and
    /// finally the onChanged notification. It returns default(T) when there is no Form.
    /// </summary>
    public T Open<T>()
    {
        if (mainForm != null)
        {
            T result = Load<T>();
            if (result != null)
            {
                formUI.layer = (int)UnityDefine.TsLayer.GUI;
                // Transform.SetParent keeps the world position by default, so the local position
                // and scale are reset to zero and one right after reparenting.
                formUI.transform.SetParent(MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.transform);
                formUI.transform.localPosition = Vector3.zero;
                formUI.transform.localScale = Vector3.one;

                Type formType = typeof(T);
                string formName = formType.ToString();

                // A background is added only when all three hold: the id is not in the exception
                // list, no background exists yet, and isFormBg is true.
                if (!this.m_NoBG_GID_Exceptions.Contains(this.formId) && formBG == null && isFormBg)
                {
                    string formBgName = "Win_T_BlackBG40";
                    if (isBlackBg)
                    {
                        formBgName = "Win_T_BlackBG";
                    }

                    // The atlas is looked up from the sprite name, so whichever of the two names
                    // is chosen must exist in an atlas that AtlasMgr knows.
                    UIAtlas atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(formBgName);

                    formBG = NGUITools.AddSprite(formUI, atlas, formBgName);
                    // Moves the background to the first child slot of the form's root, ahead of
                    // the form's own widgets in the hierarchy.
                    formBG.transform.SetAsFirstSibling();
                    formBG.name = string.Format("{0}_BG", formId.ToString());

                    // The collider lets the background widget receive touch input across its area.
                    NGUITools.AddWidgetCollider(formBG.gameObject);

                    if (isFitBg)
                    {
                        formBG.width = mainForm.root.width;
                        formBG.height = mainForm.root.height;
                    }
                    else
                    {
                        formBG.width = 1280;
                        formBG.height = 720;
                    }

                    if (isCloseBg)
                    {
                        NGUITools.AddWidgetCollider(formBG.gameObject);
                        // tweenTarget is set to the background itself, so any button tween acts on
                        // the background.
                        UIButton btn = formBG.gameObject.AddComponent<UIButton>();
                        btn.tweenTarget = formBG.gameObject;
                        // Clicks go through CloseExceptForTutorial, so during the tutorial a
                        // background tap on the inventory tooltip is ignored.
                        EventDelegate ev = new EventDelegate(delegate ()
                        {
                            CloseExceptForTutorial();
                        });
                        btn.onClick.Add(ev);
                    }
                }

                // UIMgr.currentDepth goes up by one on each successful Open and down by one in
                // each Close.
                UIMgr.currentDepth++;
                // For example, if lastOrderDepth is 40, SetDepth receives 45. With isTopDepth set,
                // SetDepth overrides that with TopDepth, which starts at 10000.
                int depth = MonoBehaviour_Singleton<UIMgr>.Instance.lastOrderDepth + DEPTH_GAP;
                this.SetDepth(depth);

                // Init_Open runs only after the UI is parented, the background exists and the
                // depth has been applied.
                mainForm.Init_Open();

                // 새로운 containter가 늘어났음
                onChanged(this, ActionType.Open);

                // Any onChanged handler, including UIMgr's for child containers, runs before the
                // caller receives the Form.
                return (T)(object)mainForm;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Show, Hide and Refresh only forward to the matching Form hook, and they do nothing when
    /// there is no Form.
    /// </summary>
    public void Show()
    {
        if (mainForm == null)
        {
            return;
        }
        mainForm.Init_Show();
    }

    public void Hide()
    {
        if (mainForm == null)
        {
            return;
        }
        mainForm.Init_Hide();
    }

    public void Refresh()
    {
        if (mainForm == null)
        {
            return;
        }
        mainForm.Init_Refresh();
    }

    /// <summary>
    /// 퀘스트 완료 튜토리얼 도중에 인벤토리를 Close 버튼의 콜백으로 닫으면 다시 인벤을 여는 구조적으로 이상한 실수를 하므로
    /// 튜토리얼 도중 인벤Tooltip의 Close 호출을 무시함. 생략시 무한 루프에 빠진다
    /// 버그 참고: 4112 튜토리얼_"화살표"에서 무기 착용시 팅김
    /// </summary>
    public void CloseExceptForTutorial()
    {
        if (TUTORIAL_MODE.onTutorial && formId == G_ID.INVENTORY_TOOLTIP_DLG)
        {
            return;
        }
        Close();
    }

    /// <summary>
    /// Close runs in this order: detach from the parent, Init_Close, the close callback, closing
    /// the children, destroying the UI, and finally the onChanged notification.
    /// </summary>
    public void Close()
    {
        if (mainForm == null)
        {
            return;
        }
        // The parent is told to remove this container without closing it again (the last argument
        // is true), because this Close is already running. The removal goes by tag when this
        // container has one, and by order otherwise.
        if (parentContainer != null)
        {
            if (!string.IsNullOrEmpty(tag))
            {
                parentContainer.Close_SubForm(formId, tag, true);
            }
            else
            {
                parentContainer.Close_SubFormByIndex(formId, order, true);
            }
            parentContainer = null;
        }
        mainForm.Init_Close();
        // This is paired with the increment in Open.
        UIMgr.currentDepth--;

        // CloseEvent is an optional callback on the Form. It receives the Form's closeEventObj.
        if (mainForm.CloseEvent != null)
        {
            mainForm.CloseEvent(mainForm.closeEventObj);
        }

        // Open reparents each child's UI under uiRoot2D, not under this form, so destroying formUI
        // would not remove the child UIs. The children have to be closed explicitly.
        Close_AllSubForm();

        // Unity carries out Object.Destroy at the end of the frame, and any coroutine runner
        // parented to formUI goes with it. Setting formUI to null makes isVisible report false and
        // turns SetDepth into a no-op.
        Object.Destroy(formUI);
        formUI = null;
        // The flag is set before onChanged fires, so handlers see the container as destroyed.
        isDestory = true;

        // 없어질 것임
        onChanged(this, ActionType.Close);
    }

    /// <summary>
    /// Returns 0 when the form id has no list.
    /// </summary>
    private int Get_SubContainerCount(G_ID _formId)
    {
        int index = 0;
        if (subContainerList_Dic.ContainsKey(_formId))
        {
            index = subContainerList_Dic[_formId].size;
        }
        return index;
    }

    /// <summary>
    /// Maps a count of 3 to index 2. A count of 0 still maps to 0, so callers rely on the index
    /// lookup returning null in that case.
    /// </summary>
    private int Get_SubContainerLastIdx(G_ID _formId)
    {
        int index = Get_SubContainerCount(_formId);
        if (index > 0)
        {
            return index - 1;
        }
        return 0;
    }

    /// <summary>
    /// SubForm Load <br />
    /// tag에 name을 지정할 경우 Form을 여러 개 띄울 수 있음
    /// </summary>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    /// <param name="_formId">_form identifier.</param>
    /// <param name="_tag">_tag.</param>
    public T Load_SubForm<T>(G_ID _formId, string _tag = "")
    {
        // Without a tag, the most recently loaded child of this id is reused when one exists.
        int index = Get_SubContainerLastIdx(_formId);
        FormContainer container = GetSubContainerByIdx(_formId, index);
        // A new container is created whenever a tag is given, so several tagged copies of the same
        // form can coexist. Without a tag, a new one is created only when the id has no child yet.
        if (!string.IsNullOrEmpty(_tag) || container == null)
        {
            // The create index is read from UIMgr here and is not advanced in this method.
            container = FormContainer.Create<T>(_formId, UIMgr.createIdx);
            container.tag = _tag;
            container.parentContainer = this;
            // Children report their Open and Close through UIMgr's handler. The top-level
            // container gets no subscription here.
            container.onChanged += MonoBehaviour_Singleton<UIMgr>.Instance.OnFormContainerChanged;
            BetterList<FormContainer> containerList;
            // The container is appended to the end of its id's list, which makes it the
            // last-loaded child for untagged lookups.
            if (subContainerList_Dic.TryGetValue(_formId, out containerList))
            {
                containerList.Add(container);
            }
            else
            {
                containerList = new BetterList<FormContainer>();
                containerList.Add(container);
                subContainerList_Dic.Add(_formId, containerList);
            }

            // Tag registration is skipped for untagged children, so those are reachable only by
            // index.
            if (!string.IsNullOrEmpty(_tag))
            {
                if (subContainerTag_Dic.ContainsKey(_formId))
                {
                    Dictionary<string, FormContainer> tagDic = subContainerTag_Dic[_formId];
                    if (tagDic.ContainsKey(_tag))
                    {
                        // The new container stays in the index list and the order list even though
                        // its tag is rejected, so a tag lookup keeps returning the earlier
                        // container.
                        Debug.LogError("Duplicated tag : " + _tag);
                    }
                    else
                    {
                        tagDic.Add(_tag, container);
                    }
                }
                else
                {
                    Dictionary<string, FormContainer> tagDic = new Dictionary<string, FormContainer>();
                    tagDic.Add(_tag, container);
                    subContainerTag_Dic.Add(_formId, tagDic);
                }
            }
        }
        // Both new and reused containers are the last entry at this point. For example, loading a
        // third child of an id gives it order 2.
        container.order = Get_SubContainerLastIdx(_formId);
        // Every call appends an entry here, including calls that reuse an existing container.
        subContainerOrder_List.Add(container);

        // The return value is the child's Form after Init_Load. Opening it is left to the caller
        // or to Open_SubForm.
        return container.Load<T>();
    }

    public T Open_SubForm<T>(G_ID _formId, string _tag = "")
    {
        // The result is cast through Form, so T must derive from Form.
        Form form = (Form)(object)Load_SubForm<T>(_formId, _tag);
        form.Open<T>();
        return (T)(object)form;
    }

    /// <summary>
    /// Show_SubForm and Hide_SubForm look children up only by tag. Unlike Close_SubForm, they do
    /// not fall back to the last-loaded child.
    /// </summary>
    public void Show_SubForm(G_ID _formId, string _tag = "")
    {
        FormContainer container = GetSubContaineByTag(_formId, _tag);
        if (container != null)
        {
            container.Show();
        }
    }
    public void Hide_SubForm(G_ID _formId, string _tag = "")
    {
        FormContainer container = GetSubContaineByTag(_formId, _tag);
        if (container != null)
        {
            container.Hide();
        }
    }

    /// <summary>
    /// Without a tag, this targets the most recently loaded child of the id. _isOnlyRemove set to
    /// true drops the bookkeeping without closing the child; Close uses it when the child is
    /// already closing itself.
    /// </summary>
    public void Close_SubForm(G_ID _formId, string _tag = "", bool _isOnlyRemove = false)
    {
        FormContainer container = null;

        bool isUseTag = !string.IsNullOrEmpty(_tag);
        if (isUseTag)
        {
            container = GetSubContaineByTag(_formId, _tag);
        }
        else
        {
            int index = Get_SubContainerLastIdx(_formId);
            container = GetSubContainerByIdx(_formId, index);
        }

        if (container != null)
        {
            if (isUseTag)
            {
                // Removing the tag first means the tag lookup no longer finds the child.
                subContainerTag_Dic[_formId].Remove(_tag);
            }

            BetterList<FormContainer> containerList = subContainerList_Dic[_formId];

            // When the id has a single child, the whole key is removed so that the count for the
            // id drops back to 0.
            if (containerList.size == 1)
            {
                subContainerList_Dic.Remove(_formId);
            }
            else
            {
                // The child is removed at its stored order, and the remaining children are then
                // renumbered. For example, removing order 1 from orders 0, 1, 2 leaves orders 0
                // and 1.
                containerList.RemoveAt(container.order);
                for (int i = 0; i < containerList.size; ++i)
                {
                    containerList[i].order = i;
                }
            }

            // The loop does not stop at the first match, so if several entries share this
            // createId, the last one is removed.
            int remove_Idx = -1;
            for (int i = 0; i < subContainerOrder_List.size; ++i)
            {
                if (subContainerOrder_List[i].createId == container.createId)
                {
                    remove_Idx = i;
                }
            }
            if (remove_Idx >= 0)
            {
                subContainerOrder_List.RemoveAt(remove_Idx);
            }

            // Close runs after the bookkeeping is gone. The child's parentContainer is cleared
            // first, so its Close does not call back here.
            if (!_isOnlyRemove)
            {
                container.parentContainer = null;
                container.Close();
            }
        }
    }

    /// <summary>
    /// A child's Close calls this when the child has no tag, so only the index list and the order
    /// list hold entries for it.
    /// </summary>
    public void Close_SubFormByIndex(G_ID _formId, int _index, bool _isOnlyRemove = false)
    {
        FormContainer container = null;

        container = GetSubContainerByIdx(_formId, _index);

        if (container != null)
        {
            BetterList<FormContainer> containerList = subContainerList_Dic[_formId];

            if (containerList.size == 1)
            {
                subContainerList_Dic.Remove(_formId);
            }
            else
            {
                // Renumbering keeps each sibling's order equal to its list index, which later
                // index-based removals depend on.
                containerList.RemoveAt(container.order);
                for (int i = 0; i < containerList.size; ++i)
                {
                    containerList[i].order = i;
                }
            }

            int remove_Idx = -1;
            for (int i = 0; i < subContainerOrder_List.size; ++i)
            {
                if (subContainerOrder_List[i].createId == container.createId)
                {
                    remove_Idx = i;
                }
            }
            if (remove_Idx >= 0)
            {
                subContainerOrder_List.RemoveAt(remove_Idx);
            }

            if (!_isOnlyRemove)
            {
                container.Close();
            }
        }
    }

    /// <summary>
    /// Each child's Close calls back into this container and removes the child from
    /// subContainerOrder_List during the loop. Walking from the end keeps the indices that are
    /// still to be visited valid.
    /// </summary>
    public void Close_AllSubForm()
    {
        if (subContainerOrder_List.size > 0)
        {
            int maxIdx = subContainerOrder_List.size - 1;
            for (int i = maxIdx; i >= 0; --i)
            {
                FormContainer container = subContainerOrder_List[i];
                container.Close();
            }
        }

        // The collections are cleared at the end whatever the callbacks left behind, so the
        // container ends up with no children.
        subContainerOrder_List.Clear();
        subContainerTag_Dic.Clear();
        subContainerList_Dic.Clear();
    }

    /// <summary>
    /// When formUI exists, the runner is created under it, so the runner is destroyed along with
    /// the form. Without formUI, it is created under uiRoot2D.
    /// </summary>
    void InitCoroutineRunner()
    {
        if (coroutineRunner == null)
        {
            if (formUI != null)
            {
                coroutineRunner = NGUITools.AddChild<CoroutineRunner>(formUI);
            }
            else
            {
                coroutineRunner = NGUITools.AddChild<CoroutineRunner>(MonoBehaviour_Singleton<UIMgr>.Instance.uiRoot2D.gameObject);
            }
            // The runner's name combines the form id and createId (the id appears twice in the
            // format).
            coroutineRunner.name = string.Format("{0}_{1}_CoroutineRunner({0})", formId.ToString(), createId);
        }
    }

    /// <summary>
    /// The runner is created on demand before the coroutine starts, so coroutines can be started
    /// before Open.
    /// </summary>
    public void StartCoroutine(IEnumerator _coroutine)
    {
        InitCoroutineRunner();
        coroutineRunner.StartCoroutine(_coroutine);
    }

    /// <summary>
    /// This also creates a runner if none exists yet, even though there is nothing to stop on a new
    /// runner.
    /// </summary>
    public void StopCoroutine(IEnumerator _coroutine)
    {
        InitCoroutineRunner();
        coroutineRunner.StopCoroutine(_coroutine);
    }

    /// <summary>
    /// Unlike the other two coroutine calls, this does nothing when no runner has been created.
    /// </summary>
    public void StopAllCoroutine()
    {
        if (coroutineRunner == null)
        {
            return;
        }
        coroutineRunner.StopAllCoroutines();
    }

    /// <summary>
    /// Maps the form id to a prefab path under "UI/", loads it once through the cache, and returns
    /// a new instance, or null when no prefab was loaded.
    /// </summary>
    private GameObject CreateFormUI(G_ID _formId)
    {
        GameObject prefab = null;
        if (!cacheedFormUI_Dic.TryGetValue(_formId, out prefab))
        {
            string path = string.Empty;
            // Several ids share one prefab, for example the territory message box ids. Ids not
            // listed keep an empty path.
            switch (_formId)
            {
                case G_ID.NONE: path = string.Empty; break;
                case G_ID.DLG_MOBILE_INTRO: path = "Login/DLG_MobileIntro"; break;
                case G_ID.DLG_LOADINGPAGE: path = "DLG_Loadingpage_mobile"; break;
                case G_ID.DLG_MOBILE_LOGIN: path = "Login/DLG_MobileLogin"; break;
                case G_ID.SERVER_SELECTION_LIST_DLG: path = "Login/DLG_ServerChannel"; break;
                case G_ID.TERRITORY_MAIN_DLG: path = "Territory/DLG_territory_Main"; break;
                case G_ID.HUD: path = "Main/dlg_hud"; break;
                case G_ID.MAINTOP_DLG: path = "Main/dlg_main_top_mobile"; break;
                case G_ID.MAINBOTTOM_DLG: path = "Main/dlg_main_bottom_mobile"; break;
                case G_ID.MAINLEFT_DLG: path = "Main/dlg_main_left_mobile"; break;
                case G_ID.MAINRIGHT_DLG: path = "Main/dlg_main_right_mobile"; break;
                case G_ID.GENERAL_BOOK_DLG: path = "General/dlg_general_book_mobile"; break;
                case G_ID.INVENTORY_DLG: path = "Inven/dlg_Inventory_mobile"; break;
                case G_ID.DLG_GOONZU_INFO: path = "Goonzu/dlg_goonzu_info_mobile"; break;
                case G_ID.SYSTEM_MAIN_DLG: path = "system_option/dlg_System_Main_Mobile"; break;
                case G_ID.CHALLENGE_DLG: path = "Challenge/DLG_Challenge_mobile"; break;
                case G_ID.NEWGUILD_MAIN_MYGUILD_DLG: path = "Guild/dlg_myguild_main_mobile"; break;
                case G_ID.MAILBOX_DLG: path = "Mail/dlg_mail_mobile"; break;
                case G_ID.LOADINGSPIN_DLG: path = "Login/DLG_Reconnect"; break;
                case G_ID.GENERAL_LIST_DLG: path = "General/dlg_general_list_mobile"; break;
                case G_ID.MESSAGEBOX_TERRITORY:
                case G_ID.TERRITORYMSGBOX_DLG:
                case G_ID.TERRITORY_BATTLE_READY_DLG:
                case G_ID.TERRITORY_MESSAGEBOX_DLG:
                case G_ID.TERRITORY_MESSAGE_BOX:
                case G_ID.TERRITORY_MESSAGE_BOX_P:
                case G_ID.TERRITORY_MSGBOX:
                case G_ID.TERRITORY_MSGBOX_DLG:
                case G_ID.MSGBOX_TERRITORY_DLG: path = "Territory/DLG_Territory_MessageBox"; break;
                case G_ID.BUILDING_DETAIL_DLG: path = "Territory/dlg_build_detail_mobile"; break;
                case G_ID.BUILDLIST_DLG: path = "Territory/dlg_buildlist_mobile"; break;
                case G_ID.BUILDING_UPGRADE_DLG: path = "Territory/dlg_buildupgrade_mobile"; break;
                case G_ID.BUILD_TRAINING: path = "Territory/dlg_Building_Training_Sword_mobile"; break;
                case G_ID.SUBGENERAL_SELECE_DLG: path = "General/DLG_SubGeneral_Select_mobile"; break;
                case G_ID.WORLD_MAIN_DLG: path = "World/DLG_World_Main_mobile"; break;
                case G_ID.WORLD_EMPTY_MENU_DLG: path = "World/DLG_World_EmptyMenu_mobile"; break;
                case G_ID.WORLD_FLAG_DLG: path = "World/DLG_World_Flag_SetFocus_mobile"; break;
                case G_ID.WORLD_GENERAL_DLG: path = "World/DLG_World_General_mobile"; break;
                case G_ID.PORTRAIT_RAID: path = "World/DLG_World_Raid_Portrait_mobile"; break;
                case G_ID.WORLD_RESOURCEMENU_DLG: path = "World/DLG_World_ResourceMenu_mobile"; break;
                case G_ID.WORLD_ENTHRONE_CAPITAL_MENU_DLG: path = "World/DLG_World_Enthrone_CapitalMenu_mobile"; break;
                case G_ID.WORLD_ENTHRONE_STATECASTLE_MENU_DLG: path = "World/DLG_World_Enthrone_StateCastleMenu_mobile"; break;
                case G_ID.WORLD_ENTHRONE_CATAPULT_MENU_DLG: path = "World/DLG_World_Enthrone_CatapultMenu_mobile"; break;
                case G_ID.WORLD_NPC_CASTLE_MENU_DLG: path = "World/DLG_World_NPCMenu_mobile"; break;
                case G_ID.MSGBOX_TRANSFER1_DLG: path = "MsgBox/DLG_MsgBox_Transfer1_mobile"; break;
                case G_ID.SERVICE_AGREEMENT_DLG: path = "Agreement/DLG_Service_Agreement_mobile"; break;
                case G_ID.DLG_INTROMSGBOX:
                case G_ID.DLG_INTROMSGBOX_MEMORY: path = "MsgBox/DLG_IntroMsgBox_mobile"; break;
                case G_ID.NATION_DLG: path = "Nation/dlg_nation_mobile"; break;
                case G_ID.MSGBOX_DLG:
                case G_ID.MSGBOX_LADDER_DLG:
                case G_ID.DLG_MSGBOX_SKILL_ERROR: path = "MsgBox/DLG_MsgBox_mobile"; break;
                case G_ID.MSGBOX_BIG_DLG:
                case G_ID.MSGBOXUI_DLG:
                case G_ID.MSGBOX_NOCLOSE_DLG:
                case G_ID.COMM_MSGBOX:
                case G_ID.MSG_BOX_86:
                case G_ID.MSG_UI:
                case G_ID.SYSTEM_LOGOUT_DLG:
                case G_ID.SYSTEMMSGBOX_DLG: path = "Common/DLG_SubConfirm_mobile"; break;
                case G_ID.SYSTEM_ACCOUNT_DLG: path = "system_option/dlg_System_Account_Mobile"; break;
                case G_ID.SYSTEM_CHARRESET_MENU_DLG: path = "System_Option/dlg_system_CharReset_mobile"; break;
                case G_ID.SYSTEM_CHARRESET_DLG: path = "MsgBox/DLG_MsgBox_CharReset_mobile"; break;
                case G_ID.SYSTEM_CONFIG_DLG: path = "system_option/dlg_System_Config_mobile"; break;
                case G_ID.DLG_StoryMode_Main: path = "StoryMode/DLG_StoryMode_Main_mobile"; break;
                case G_ID.DLG_StoryMode_Battle: path = "StoryMode/DLG_StoryMode_Battle_mobile"; break;
                case G_ID.DLG_Dialogue: path = "StoryMode/DLG_Dialogue_mobile"; break;
                case G_ID.DLG_StoryMode_General: path = "StoryMode/DLG_StoryMode_General_mobile"; break;
                case G_ID.DAILY_REWARD_DLG: path = "dlg_daily_reward_mobile"; break;
                case G_ID.CAPTION_DLG: path = "EventTrigger/DLG_MiniDramaCaption_mobile"; break;
                case G_ID.TERRITORY_GENERAL_SELECT_DLG: path = "General/dlg_territory_general_select_mobile"; break;
                case G_ID.SELECT_SOL_DLG: path = "General/dlg_Select_Sol_mobile"; break;
                case G_ID.WORLD_MONSTER_INFO_DLG: path = "Expedition/dlg_World_monster_info"; break;
                case G_ID.FIND_MOBILE_DLG: path = "Expedition/dlg_Find_mobile"; break;
                case G_ID.DLG_BUFFSTATE: path = "Buff/DLG_Buffstate_mobile"; break;
                case G_ID.NOTIFY_MESSAGE_DLG: path = "Main/DLG_Notify_Message_mobile"; break;
                case G_ID.RESOURCE_INFO_DLG: path = "Territory/dlg_resource_info_mobile"; break;
                case G_ID.DLG_STAT_INFO: path = "General/dlg_Stat_Info_mobile"; break;
                case G_ID.SOLDIER_LIST_DLG: path = "Soldier/dlg_soldier_list_mobile"; break;
                case G_ID.PUB_DLG: path = "Pub/dlg_pub_mobile"; break;
                case G_ID.MSGBOX_BUY_DLG: path = "MsgBox/DLG_MsgBox_Buy_mobile"; break;
                case G_ID.DLG_GenFromInfo: path = "General/DLG_GenFromInfo_mobile"; break;
                case G_ID.DLG_CASTLEWALL: path = "Territory/dlg_Wall_mobile"; break;
                case G_ID.SOL_EVACUATE_DLG: path = "Soldier/dlg_sol_evacuate_mobile"; break;
                case G_ID.DLG_MSGBOX_TIMECUT: path = "MsgBox/DLG_MsgBox_UseACCItem_mobile"; break;
                case G_ID.SOLDIER_INFO_DLG: path = "Soldier/dlg_soldier_info_mobile"; break;
                case G_ID.DLG_SOLFIRE: path = "MsgBox/DLG_MsgBox_SolFire_mobile"; break;
                case G_ID.DLG_TRAPFIRE: path = "MsgBox/DLG_MsgBox_TrapFire_mobile"; break;
                case G_ID.EXPEDITION_MAIN_DLG: path = "Expedition/dlg_Expedition_main_mobile"; break;
                case G_ID.EXPEDITION_DETAIL_DLG: path = "Expedition/dlg_Expedition_detail_mobile"; break;
                case G_ID.EXPEDITION_REWARD_DLG: path = "Expedition/dlg_Expedition_reward_mobile"; break;
                case G_ID.SOL_UPGRADE_DLG: path = "Soldier/dlg_Sol_Upgrade_mobile"; break;
                case G_ID.DLG_ALTAR: path = "Altar/dlg_altar_mobile"; break;
                case G_ID.NEWGUILD_SUPPORT_DLG: path = "Guild/dlg_guild_support_info_mobile"; break;
                case G_ID.DLG_GUILD_ASSIST_INFO: path = "Guild/dlg_guild_Assist_info_mobile"; break;
                case G_ID.DLG_GACHA_RESULT: path = "Gacha/DLG_Gacha_Result_mobile"; break;
                case G_ID.ITEMLIST_DLG: path = "Item/DLG_ItemList_mobile"; break;
                case G_ID.DLG_GenMagicInfo: path = "General/DLG_GenMagicInfo_mobile"; break;
                case G_ID.GENERAL_EVOLUTION_DLG: path = "General/dlg_General_Evolution_mobile"; break;
                case G_ID.BATTLEPOWER_DLG: path = "Item/DLG_BattlePower_mobile"; break;
                case G_ID.GENITEMMENU_DLG: path = "Item/DLG_GenItemMenu_mobile"; break;
                case G_ID.GENERAL_EVOLUTION_SKILL_DLG: path = "General/dlg_moohonskill_list_mobile"; break;
                case G_ID.EVOLUTION_SKILL_LEARN_DLG: path = "General/dlg_moohon_skill_Info_mobile"; break;
                case G_ID.SOUL_EXCHANGE_DLG: path = "Moohon/dlg_moohon_exchange_mobile"; break;
                case G_ID.DLG_CUSTOM_USER_ITEM: path = "VIP/dlg_VIPUseItem_mobile"; break;
                case G_ID.FORGE_DLG: path = "item/DLG_Item_Forge_mobile"; break;
                case G_ID.FORGE_REINFORCE_DLG: path = "item/DLG_Item_Forge_Reinforce_mobile"; break;
                case G_ID.GACHA_RESULT11_DLG: path = "Gacha/DLG_Gacha_Result11_mobile"; break;
                case G_ID.DLG_MEDICALCORPS: path = "Medicalcorps/dlg_medicalcorps_mobile"; break;
                case G_ID.GUILD_MILITARY_INFO: path = "Guild/dlg_guild_Military_info_mobile"; break;
                case G_ID.DLG_VIP: path = "VIP/dlg_Vip_mobile"; break;
                case G_ID.DLG_VIPToolTip: path = "VIP/dlg_VIPtooltip_mobile"; break;
                case G_ID.DLG_RANKING: path = "Ranking/dlg_Ranking_mobile"; break;
                case G_ID.RANKING_REWARD_SHOW: path = "Ranking/DLG_RankingRewardShow_mobile"; break;
                case G_ID.NEWGUILD_GUILDINFO_DLG: path = "Guild/dlg_guild_Info_mobile"; break;
                case G_ID.NEWGUILD_VIEWMEMBER_DLG: path = "Guild/dlg_guild_member2_mobile"; break;
                case G_ID.NEWGUILD_MAIN_DLG: path = "Guild/dlg_guild_main_mobile"; break;
                case G_ID.DLG_EVENT_RAKNING_HISTORY: path = "Goonzu/dlg_KingEventRanking_History_mobile"; break;
                case G_ID.DLG_SYSTEMMESSAGE: path = "DLG_SystemMessage_mobile"; break;
                case G_ID.TRADE_CASHSTORE_DLG: path = "pub/dlg_TradeMerchant_GoldGet_mobile"; break;
                case G_ID.STORE_BUYINFO_DLG: path = "Store/dlg_Buy_Info_mobile"; break;
                case G_ID.TRADE_DLG: path = "pub/dlg_TradeMerchant_mobile"; break;
                case G_ID.TRADE_BUYITEM_MSGBOX:
                case G_ID.MSGBOX_BUYITEM_DLG: path = "MsgBox/DLG_MsgBox_BuyItem_mobile"; break;
                case G_ID.TRADE_EXCHANGESHOP_DLG: path = "pub/dlg_ExchangeShop_info_mobile"; break;
                case G_ID.dlg_MGMG_main: path = "MGMG/dlg_MGMG_main_mobile"; break;
                case G_ID.dlg_MGMG_Ranking: path = "MGMG/dlg_MGMG_Ranking_mobile"; break;
                case G_ID.dlg_MGMG_Quest: path = "MGMG/dlg_MGMG_Quest_mobile"; break;
                case G_ID.dlg_MGMG_Result: path = "MGMG/dlg_MGMG_Result_mobile"; break;
                case G_ID.dlg_MGMG_Buy: path = "MGMG/dlg_MGMG_Buy_mobile"; break;
                case G_ID.DLG_MsgBox_MGMG: path = "MsgBox/DLG_MsgBox_MGMG_mobile"; break;
                case G_ID.DLG_MsgBox_MGMG_Pay: path = "MsgBox/DLG_MsgBox_MGMG_Pay_mobile"; break;
                case G_ID.DLG_MGMG_Promotion: path = "MGMG/DLG_MGMG_Promotion_mobile"; break;
                case G_ID.INVENTORY_TOOLTIP_DLG: path = "Inven/dlg_Inventory_tooltip_mobile"; break;
                case G_ID.ITEM_UPGRADE_DLG: path = "Item/DLG_Item_Upgrade_mobile"; break;
                case G_ID.ITEM_MERGE_DLG: path = "Item/DLG_Item_Merge_mobile"; break;
                case G_ID.ITEM_UPGRADE_RESULT_DLG: path = "Item/DLG_Item_Upgrade_Result_mobile"; break;
                case G_ID.ITMECOMPARE_DLG: path = "Item/DLG_ItemCompare_mobile"; break;
                case G_ID.DLG_Challenge_Complete: path = "Challenge/DLG_Challenge_Complete_mobile"; break;
                case G_ID.DLG_SpecialChallenge_Complete: path = "Challenge/DLG_SpecialChallenge_Complete_mobile"; break;
                case G_ID.DLG_CHAR_LEVELUP: path = "Goonzu/DLG_LevelUp_mobile"; break;
                case G_ID.WORLD_PERFECTGET_DLG: path = "World/dlg_Resource_PerfectGet_mobile"; break;
                case G_ID.DLG_World_Guide: path = "World/DLG_World_Guide_mobile"; break;
                case G_ID.ITEM_MERGE_RESULT_DLG: path = "Item/DLG_Item_Merge_Resultt_mobile"; break;
                case G_ID.NEWGUILD_BATTLE_CALL_DLG: path = "Guild/dlg_guild_battle_call_mobile"; break;
                case G_ID.DLG_World_BigMap: path = "World/DLG_World_BigMap_mobile"; break;
                case G_ID.WORLD_BOOKMARKLIST_DLG: path = "World/DLG_World_BookMarkList_mobile"; break;
                case G_ID.WORLD_GPS_DLG: path = "World/DLG_World_GPS_mobile"; break;
                case G_ID.WORLD_BOOKMARK_DLG: path = "World/DLG_World_BookMark_mobile"; break;
                case G_ID.DLG_StoryMode_Battle_Result:
                case G_ID.DLG_StoryMode_Battle_Result_Sweep: path = "StoryMode/DLG_StoryMode_Battle_Result_mobile"; break;
                case G_ID.MAILBOX_RESOURCE_DLG: path = "Mail/dlg_Resource_mail_mobile"; break;
                case G_ID.MAILBOX_MONBATTLE_DLG: path = "Mail/dlg_Monster_mail_mobile"; break;
                case G_ID.WARHISTORY_DLG:
                case G_ID.MONSTERINVADE_DLG: path = "Mail/dlg_Battle_mail_mobile"; break;
                case G_ID.LOGIN_SERVER_SELECT_DLG:
                case G_ID.DLG_SERVER_SELECT: path = "World/DLG_Server_Select_mobile"; break;
                case G_ID.DLG_TIME_REWARD_GETITEM: path = "MsgBox/DLG_MsgBox_GetItem_mobile"; break;
                case G_ID.GROWTHEVENT2_DETAIL_DLG:
                case G_ID.DLG_Challenge_reward: path = "Challenge/DLG_Challenge_reward_mobile"; break;
                case G_ID.NEWGUILD_MEMBER_DLG: path = "Guild/dlg_guild_member_mobile"; break;
                case G_ID.NEWGUILD_GPRANK_DLG: path = "Guild/DLG_GiveRank_mobile"; break;
                case G_ID.NEWGUILD_ACCGUILDREWARD_DLG: path = "Guild/dlg_AccGuildReward_mobile"; break;
                case G_ID.NEWGUILD_MAIL_DLG: path = "Mail/dlg_guild_mail_mobile"; break;
                case G_ID.NEWGUILD_BATTLE_INFO_DLG: path = "Guild/dlg_guild_battle_info_mobile"; break;
                case G_ID.NEWGUILD_SKILL_DLG: path = "Guild/dlg_guild_skill_mobile"; break;
                case G_ID.NEWGUILD_SKILL_DETAIL_DLG: path = "Guild/dlg_guild_skill_detail_mobile"; break;
                case G_ID.NEWGUILD_STORE_OPTION_DLG: path = "Guild/dlg_guild_store_option_mobile"; break;
                case G_ID.NEWGUILD_STORE_DLG: path = "Guild/dlg_guild_store_mobile"; break;
                case G_ID.NEWGUILD_OPTION_DLG: path = "Guild/dlg_guild_option_mobile"; break;
                case G_ID.NEWGUILD_FLAG_MAIN_DLG: path = "Guild/dlg_guild_Flag_main_mobile"; break;
                case G_ID.NEWGUILD_INVITE_DLG: path = "Guild/dlg_guild_invite_member_mobile"; break;
                case G_ID.NEWGUILD_OPTION_GUILDINFO_DLG: path = "Guild/dlg_guild_option_guildinfo_mobile"; break;
                case G_ID.NEWGUILD_MEMBER_OPTION_DLG: path = "Guild/dlg_guild_member_option_mobile"; break;
                case G_ID.NEWGUILD_MYGUILD_COMPLETE_DLG: path = "guild/DLG_myguild_complete_mobile"; break;
                case G_ID.NEWGUILD_STORE_CONFIRM_DLG: path = "Guild/DLG_GuildStore_Confirm_mobile"; break;
                case G_ID.DLG_GM: path = "dlg_GM_mobile"; break;
                case G_ID.COLOSSEUM_MAIN_DLG: path = "PVP/DLG_PVP_Main_mobile"; break;
                case G_ID.COLOSSEUM_WEEKLY_REWARD_DLG: path = "PVP/DLG_PVPWeeklyReward_mobile"; break;
                case G_ID.COLOSSEUM_GENERAL_SELECT_DLG: path = "PVP/DLG_PVP_GenSetting_mobile"; break;
                case G_ID.COLOSSEUM_HISTORY_DLG: path = "PVP/dlg_PVP_BattleLog_Mobile"; break;
                case G_ID.COLOSSEUM_RANKING_REWARD_DLG: path = "PVP/dlg_PVP_RankingReward_mobile"; break;
                case G_ID.COLOSSEUM_WAITING_DLG: path = "PVP/DLG_PVPWaiting_mobile"; break;
                case G_ID.COLOSSEUM_RANKING_ENEMYINFO_DLG: path = "PVP/DLG_PVP_Ranking_Detail_mobile"; break;
                case G_ID.MSGBOX_GUILDSKILL_DLG: path = "MsgBox/DLG_MsgBox_GuildSkill_mobile"; break;
                case G_ID.NEWGUILD_FLAG_MSG_DLG: path = "Guild/DLG_GuildFlag_MSG_mobile"; break;
                case G_ID.MSGBOX_TEXPANSION_DLG: path = "MsgBox/DLG_MsgBox_TExpansion"; break;
                case G_ID.MSGBOX_BUYRESOURCE_DLG: path = "MsgBox/DLG_MsgBox_BuyResource_mobile"; break;
                case G_ID.MSGBOX_SCOUT_DLG: path = "MsgBox/DLG_MsgBox_Scout_mobile"; break;
                case G_ID.STORE_DLG: path = "Store/dlg_Store_mobile"; break;
                case G_ID.DAILY_REWARD_DETAIL_DLG: path = "dlg_daily_reward_detail_mobile"; break;
                case G_ID.DLG_StoryMode_Sweep_Result: path = "StoryMode/DLG_StoryMode_Sweep_Result_mobile"; break;
                case G_ID.RESULT_BOXITEM_DLG:
                case G_ID.RESULT_TICKETITEM_DLG: path = "MsgBox/DLG_GetBOXItem_mobile"; break;
                case G_ID.DLG_MSGBOX_GAMECLOSE: path = "MsgBox/DLG_MsgBox_GameClose_mobile"; break;
                case G_ID.CHANGENAME_DLG: path = "Login/DLG_MakeName_mobile"; break;
                case G_ID.DLG_AutoPieceMerge_Result: path = "Item/DLG_AutoPieceMerge_Result_mobile"; break;
                case G_ID.DLG_STAFF_OFFICE: path = "Staffoffice/dlg_Staffoffice_mobile"; break;
                case G_ID.DLG_STAFF_OFFICE_DETAIL: path = "Staffoffice/dlg_Staffoffice_detail_mobile"; break;
                case G_ID.DLG_GOONZU_SKILL_TREE: path = "Goonzu/dlg_goonzuskilltree_mobile"; break;
                case G_ID.DLG_SKILLTOOLTIP: path = "Goonzu/dlg_skilltooltip_mobile"; break;
                case G_ID.DLG_MSGBOX_SKILL_RESET: path = "MsgBox/DLG_MsgBox_Skillreset_mobile"; break;
                case G_ID.DLG_MSGBOX_USE_ACTIVE_SKILL: path = "MsgBox/DLG_MsgBox_UseActiveSkill_mobile"; break;
                case G_ID.DLG_ACTIVE_SKILL: path = "Goonzu/dlg_activeskill_mobile"; break;
                case G_ID.DLG_ENEMY_INFO: path = "Main/dlg_Enemy_info_mobile"; break;
                case G_ID.WARHISTORY_SOLDETAIL_DLG: path = "Mail/dlg_Sol_Detail_mobile"; break;
                case G_ID.WARHISTORY_RESOURCE_DLG: path = "Mail/dlg_ResourceBattle_mail_mobile"; break;
                case G_ID.WARHISTORY_ENTHRONE_DLG: path = "Mail/dlg_Enthrone_Battle_mail_mobile"; break;
                case G_ID.WARHISTORY_HOSPITAL_FULL_DLG: path = "Mail/dlg_SolDead_Deatil_mobile"; break;
                case G_ID.WARHISTORY_SCOUT_DLG: path = "Mail/dlg_scout_mail_mobile"; break;
                case G_ID.WARHISTORY_SCOUT_GENERAL_DLG: path = "Mail/dlg_scout_generalinfo_mobile"; break;
                case G_ID.MSGBOX_BUYGOLD_DLG: path = "MsgBox/DLG_MsgBox_BuyGold_mobile"; break;
                case G_ID.DLG_COMMENT: path = "Goonzu/DLG_Comment_mobile"; break;
                case G_ID.DLG_MSGBOX_CURE_ASSIST_CALL: path = "MsgBox/DLG_MsgBox_CureAssistCall_mobile"; break;
                case G_ID.DLG_CHARRESET_INFO: path = "System_Option/dlg_CharResetInfo_mobile"; break;
                case G_ID.DLG_ENTHRONE_MAIN: path = "Enthrone/dlg_Enthrone_Main_mobile"; break;
                case G_ID.DLG_StoryMode_Guide: path = "StoryMode/DLG_Storymode_Guide_mobile"; break;
                case G_ID.GROWTHEVENT_DLG: path = "Event/dlg_growth_plan_mobile"; break;
                case G_ID.EVENT_DLG: path = "Event/dlg_EventMain_mobile"; break;
                case G_ID.GROWTHEVENT2_DLG: path = "Event/dlg_growth_plan2_mobile"; break;
                case G_ID.STORE_BUYINFO_GROUP_DLG: path = "Store/dlg_Buy_Info_Group_mobile"; break;
                case G_ID.CHAT_MAIN_DLG: path = "Chat/DLG_Chat_mobile"; break;
                case G_ID.DLG_RESTRICTION: path = "dlg_restriction_mobile"; break;
                case G_ID.CHARGED_ITEM_DLG: path = "MsgBox/DLG_MsgBox_charged_mobile"; break;
                case G_ID.ACCPURCHASEREWARD_DLG: path = "Store/dlg_AccPurchaseReward_mobile"; break;
                case G_ID.DLG_COUPON: path = "System_Option/dlg_Coupon_mobile"; break;
                case G_ID.DLG_SYSTEM_CS: path = "System_Option/dlg_System_CS_mobile"; break;
                case G_ID.DLG_Caption_Small: path = "EventTrigger/DLG_Caption_Small_mobile"; break;
                case G_ID.DLG_Caption_Big: path = "EventTrigger/DLG_Caption_Big_mobile"; break;
                case G_ID.DLG_Tutorial_Comment_Location_Data: path = "EventTrigger/DLG_Tutorial_Comment_Location_Data_mobile"; break;
                case G_ID.GUILD_MILITARY_SUPPORT: path = "Guild/dlg_guild_Military_Support_mobile"; break;
                case G_ID.FORGE_REINFORCE_MERGE_DLG: path = "item/DLG_Item_Forge_Reinforce_Merge_mobile"; break;
                case G_ID.DLG_MSGBOX_CURE_ASSIST_CANCEL: path = "MsgBox/DLG_MsgBox_CureAssistCancel"; break;
                case G_ID.DLG_GUILD_ASSIST_GIVE: path = "Guild/DLG_Guild_Assist_Give"; break;
                case G_ID.EVENT_RAID: path = "Raid/DLG_Raid_Lobby"; break;
                case G_ID.WORLD_RAID_MONSTER_DLG: path = "Raid/dlg_raid_boss_info"; break;
                case G_ID.REWARD_RAID: path = "Raid/DLG_Raid_Reward"; break;
                case G_ID.ALERT_RAID: path = "Raid/dlg_raid_alert"; break;
                case G_ID.HELP_RAID: path = "Raid/dlg_raid_help"; break;
                case G_ID.DLG_PICKUP_GACHA: path = "Gacha/DLG_Pickup_Gacha"; break;
                case G_ID.DLG_EMPEROR_POPUP: path = "Expedition/dlg_Emperor_popup"; break;
                case G_ID.MSGBOX_LACK_GUNBALL: path = "MsgBox/DLG_MsgBox_Gunball_Buy_mobile"; break;
            }

            // The "as GameObject" cast gives null when the loaded asset is missing or is not a
            // GameObject.
            prefab = Resources.Load(string.Format("UI/{0}", path)) as GameObject;
            // The TryGetValue check above guarantees the key is new, so Add cannot throw here.
            cacheedFormUI_Dic.Add(_formId, prefab);
        }

        if (prefab != null)
        {
            // The instance is created at the origin and not parented; Open later parents it under
            // uiRoot2D.
            GameObject formObject = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            formObject.transform.localScale = new Vector3(1f, 1f, 1f);

            return formObject;
        }
        return null;
    }

    /// <summary>
    /// Describes the change reported through onChanged. This class raises only Open and Close.
    /// </summary>
    public enum ActionType
    {
        Open,
        Close,
        Refresh,
        SortOrder,
    } ;
}
