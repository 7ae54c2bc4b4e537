/*
 * Wraps one UI window object held by a FormContainer and gives subclasses lifecycle hooks plus
 * helpers for its bound controls, position, layer and sub-windows. Init must run first: it stores
 * the id and container and fetches the DataBindContext and root widget that the control, layer,
 * size and position helpers read. The Init_* methods call the virtual hooks in a fixed order and
 * use two flags to decide whether component and data setup still need to run. Open, Close,
 * sub-form and coroutine calls are handed back to the container and do nothing when there is none.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

public class Form
{
    public G_ID formId;
    public FormContainer container{ get; private set; }
    public DataBindContext dataBindContext{ get; private set; }

    public UIWidget root { get; private set; }
    public object closeEventObj;
    #region   open close show hide del destroy

    public delegate void CLOSE_EVENT(object obj);

	public enum UI_TYPE {
		HUD,
		MAIN,
		POPUP,
		SYSTEM,
		STUFFY,
		UI_MENU,
		DEPTH_STATIC,
		INVALIDE,
		NONE,
		SIMPLE,
		ST_U,
		STANDALONE,
		TIP,
		UI_TYPE_00,
		UT_FORM,
	}

	public UI_TYPE uiType = UI_TYPE.MAIN;

    public CLOSE_EVENT CloseEvent;

    /// <summary>
    /// Set to false by Init_Load and to true at the end of Init_Close, so it reports whether the
    /// last lifecycle step was a close.
    /// </summary>
    public bool isDestory{ get; private set; }

    /// <summary>
    /// Guards OnInitComponent so it runs once per Form instance, however many times the form is
    /// opened.
    /// </summary>
    private bool isInitComponent = false;
    /// <summary>
    /// Guards OnInitData inside Init_Load; Init_Open clears it again after opening, so data is set
    /// up anew on every open while components are not.
    /// </summary>
    private bool isLoaded = false;

    /// <summary>
    /// Reads and writes the container's visibility; with no container it reads false and ignores
    /// writes.
    /// </summary>
    public bool isVisible
    {
        get
        {
            if (container != null)
            {
                return container.isVisible;
            }
            return false;
        }
        set {
            if (container != null) {
                container.isVisible = value;
            }
        }
    }

    //初始化
    public bool Init(G_ID _formId, FormContainer _container)
    {
        // Returns false only when the form object exists but has no DataBindContext; with no form
        // object at all it still returns true, leaving dataBindContext and root null so later
        // helpers fall back to their defaults.
        formId = _formId;
        container = _container;
        if (container.formUI != null) {
            dataBindContext = container.formUI.GetComponent<DataBindContext>();
            if (dataBindContext == null) return false;
            // Prefers the control bound as "RootContainer"; without it the UIWidget on the form
            // object itself becomes the root used for size and position.
            root = dataBindContext.Get<UIWidget>("RootContainer");
            if (root == null) {
				root = container.formUI.GetComponent<UIWidget>();
			}
        }
        return true;
    }

    //初始化控件，只初始化一次
    public virtual void OnInitComponent()
    {
    }

    //初始化数据，关闭后再打开初始化一次（可重复打开的窗口用），
    public virtual void OnInitData()
    {
    }

    public virtual void OnShow()
    {

    }

    public virtual void OnHide()
    {

    }

    public virtual void OnEnter()
    {
        
    }
    
    // 每次关闭用一次
    public virtual void OnClose()
    {
    }
    
    //窗口此次将要打开，或已打开，在OnEnter方法之后调用
    public virtual void OnRefresh()
    {
        
    }

    /// <summary>
    /// Runs the one-time component setup, then data setup if the load flag is clear; Init_Open
    /// calls this before any show hook.
    /// </summary>
    public void Init_Load()
    {
        // Clearing the destroyed flag makes a form closed earlier count as live again once it is
        // reloaded.
        isDestory = false;
        if (!isInitComponent)
        {
            OnInitComponent();
            isInitComponent = true;
        }
        if (!isLoaded)
        {
            OnInitData();
            isLoaded = true;
        }
    }
    /// <summary>
    /// OnShow runs while the container is still hidden; Init_Hide uses the reverse order, hiding
    /// first and then calling OnHide.
    /// </summary>
    public void Init_Show()
    {
        OnShow();
        isVisible = true;
    }
    public void Init_Hide()
    {
        isVisible = false;
        OnHide();
    }
    /// <summary>
    /// Full open sequence: load, show, OnEnter, then OnRefresh. Resetting isLoaded at the end makes
    /// the next open call OnInitData again, e.g. opening twice runs OnInitComponent once and
    /// OnInitData twice.
    /// </summary>
    public void Init_Open()
    {
        Init_Load();
        Init_Show();
        OnEnter();
        OnRefresh();
        isLoaded = false;
    }
    /// <summary>
    /// Hides, calls OnClose, then marks the form destroyed; isInitComponent stays set, so reopening
    /// does not rebuild components.
    /// </summary>
    public void Init_Close()
    {
        Init_Hide();
        OnClose();
        isDestory = true;
    }
    /// <summary>
    /// Re-runs the data, enter and refresh hooks on a form without changing its visibility or
    /// either load flag.
    /// </summary>
    public void Init_Refresh()
    {
        OnInitData();
        OnEnter();
        OnRefresh();
    }

    //得到一个控件
    public T GetControl<T>(string _key)
    {
        // Returns the type's default, null for reference types, when Init found no
        // DataBindContext.
        if (dataBindContext != null)
        {
            return dataBindContext.Get<T> (_key);
        }
        return default(T);
    }

    public GameObject GetLayer (int _layer) {
        // Bound layers are named by index, e.g. _layer 2 looks up "Layer_2"; the bound
        // BindLinkComp's linked object is returned, or null when no such binding exists.
        var _name = string.Format ("Layer_{0}", _layer);
        if (dataBindContext.Get<BindLinkComp>(_name) != null) { 
            return dataBindContext.Get<BindLinkComp>(_name).linkGameObject;
        } else {
            return null;
        }
    }
    #endregion

    #region container
    //打开
    public void Open<T>()
    {
        // Each method in this region forwards to the owning container and is silently skipped when
        // the form has no container.
        if(container != null)
            container.Open<T>();
    }
    //关闭
    public void Close()
    {
        if (container != null)
            container.Close();
    }
    //显示
    public void Show()
    {
        if (container != null)
            container.Show();
    }
    //隐藏
    public void Hide()
    {
        if (container != null)
            container.Hide();
    }
    //刷新
    public void Refresh()
    {
        if (container != null)
            container.Refresh();
    }

    //打开子窗口
    public void Open_SubForm<T>(G_ID _formId, string _tag = ""){
        if(container != null){
            container.Open_SubForm<T>(_formId, _tag);
        }
    }

    //关闭子窗口
    public void Close_SubForm(G_ID _formId, string _tag){
        if(container != null){
            container.Close_SubForm(_formId, _tag, false);
        }
    }

    public void Close_AllSubForm() {
        if (container != null) {
            container.Close_AllSubForm();
        }
    }

    //显示子窗口
    public void Show_SubForm(G_ID _formId, string _tag){
        if(container != null){
            container.Show_SubForm(_formId, _tag);
        }
    }

    //隐藏子窗口
    public void Hide_SubForm(G_ID _formId, string _tag){
        if(container != null){
            container.Hide_SubForm(_formId, _tag);
        }
    }

    public T Get_SubForm<T>(G_ID _formId, string _tag){
        if(container != null){
            return container.GetSubFormByTag<T>(_formId, _tag);
        }
        return default(T);
    }

    #endregion

    #region WindowProperty
    /// <summary>
    /// The form object held by the container, or null without a container.
    /// </summary>
    public GameObject gameobject
    {
        get{
            if(container != null)
                return container.formUI;
            return null;
        }
    }

    public Transform transform{
        get{
            if(container != null)
                return container.formUI.transform;
            return null;
        }
    }

    /// <summary>
    /// Size of the root widget, or zero when there is no root.
    /// </summary>
    public Vector2 size
    {
        get {
			if (root != null) {
				return new Vector2 (root.width, root.height);
			} else {
				return Vector2.zero;
			}
        }
    }

    /// <summary>
    /// Setting the layer changes the form object and passes its transform to
    /// GameUtility.ChangeChildLayer with the same value; with no container or form object the
    /// getter returns 0 and the setter does nothing.
    /// </summary>
    public int layer
    {
        get
        {
            if (container != null && container.formUI != null)
            {
                return container.formUI.layer;
            }
            return 0;
        }
        set
        {
            if (container != null && container.formUI != null)
            {
                container.formUI.layer = value;
                GameUtility.ChangeChildLayer(container.formUI.transform, value);
            }
        }
    }
    /// <summary>
    /// 设置相对于屏幕 位置
    /// </summary>
    /// <param name="_x"></param>
    public void SetPositionX(float _x) {
        if(container == null) return;
        var tmpVec = container.formUI.transform.localPosition;
        tmpVec.x = _x;
        container.formUI.transform.localPosition = tmpVec;
    }
    /// <summary>
    /// 设置相对于屏幕 位置
    /// </summary>
    /// <param name="_y"></param>
    public void SetPositionY(float _y) {
        if(container == null) return;
        var tmpVec = container.formUI.transform.localPosition;
        tmpVec.y = _y;
        // Keeps the form object's current x and z but applies them, with the new y, to the root
        // widget's local position through SetPosition(Vector3).
        SetPosition(tmpVec);

    }

    public void SetPosition(float _x, float _y){
        if(container == null) return;
        var tmpVec = container.formUI.transform.localPosition;
        // Passes z as 0, so this overload also resets the root's local z.
        SetPosition(_x, _y, 0);
    }

    public void SetPosition(Vector3 _pos){
        SetPosition(_pos.x, _pos.y, _pos.z);
    }

    public void SetPosition(float _x, float _y, float _z){
        if(container == null) return;
        // Moves the root widget's transform; nothing happens without a container or root.
        if(root != null)
            this.root.transform.localPosition = new Vector3(_x, _y, _z);
    }

    public void SetShowLayer(int _layer, bool _isShow = true){
        if (dataBindContext != null)
        {
            // Shows or hides the GameObject linked as "Layer_N"; an index with no such binding is
            // ignored.
            var tmpLayer = GetLayer(_layer);
            if(tmpLayer != null) tmpLayer.SetActive(_isShow);
        }
    }

    /// <summary>
    /// 获得窗体坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetPosition(){
		if (root != null) {
			return this.root.transform.localPosition;
		} else {
			return Vector3.one;
		}
    }
    public float GetPositionX() {
        var p = GetPosition();
        return p.x;
    }
    public float GetPositionY() {
        var p = GetPosition();
        return p.y;
    }
    public float GetPositionZ() {
        var p = GetPosition();
        return p.z;
    }
    /// <summary>
    ///  相对父节点坐标 设置
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void SetLocation(float x, float y){
        // Takes the form object's world-space z and passes it as the local z to the three-argument
        // overload.
        SetLocation(x, y, container.formUI.transform.position.z);
    }
    /// <summary>
    /// 相对父节点坐标 设置
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public void SetLocation(float x, float y, float z) {
        if(container!=null && root != null)
            this.root.transform.localPosition = new Vector3(x, y,z);
    }

    #endregion

    #region close button
    /// <summary>
    /// 给按钮添加关闭事件
    /// </summary>
    /// <param name="_closeBtn"></param>
    public void SetCloseButton(UITextButton _closeBtn){
        if(_closeBtn != null){
            // Assigns rather than adds, so this replaces any Click handler already set on the
            // button.
            _closeBtn.Click = new System.Action<UITextButton>((obj) => { this.container.Close(); });
        }
    }

    /// <summary>
    /// 给按钮添加关闭事件
    /// </summary>
    /// <param name="_closeBtn"></param>
    public void SetCloseButton(UIButton _closeBtn){
        if(_closeBtn != null){
            // Appends to the NGUI onClick list, so handlers already on a plain UIButton still run
            // alongside the close.
            _closeBtn.onClick.Add(new EventDelegate( ()=>{ this.container.Close(); } ));
        }
    }
    #endregion

    #region Coroutine
    /// <summary>
    /// Coroutine calls run on the container and are ignored when there is none.
    /// </summary>
    public void StartCoroutine(IEnumerator _coroutine)
    {
        if (container != null)
        {
            container.StartCoroutine(_coroutine);
        }
    }

    public void StopCoroutine(IEnumerator _coroutine)
	{
		if (container != null) {
            container.StopCoroutine (_coroutine);
        }
	}

	public void StopAllCoroutine() {
		if (container != null) {
            container.StopAllCoroutine ();
        }
	}
    #endregion
}
