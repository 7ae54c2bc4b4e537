/*
 * Extends an NGUI button with a child label and a background sprite or texture that are kept sized
 * to the button's widget, and exposes Click, Press, DragOver and DragOut delegates. Init_Widget
 * lazily fetches the widget and click delegate that the size properties, OnInit and
 * UpdateComponent depend on; OnInit then builds background and label and hooks click_btn into
 * onClick. UpdateComponent is the shared resize step, rerun whenever the widget changes. Unless
 * UIMgr is prompting exit, OnClick and OnPress share one filter while UIManager's FocusUIInfo is
 * active, letting through the message box OK button or buttons whose name and data match the focus
 * target.
 */
using UnityEngine;
using static Plugin_Item;
using System;
[RequireComponent (typeof(BoxCollider))]
[RequireComponent (typeof(UIWidget))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/Extension/TextButton")]
public class UITextButton : UIButton {

	public UILabel text_label;
	public UISprite bg_Sprite;
	public UITexture bg_Texture;
	private UIWidget _widget;
	/// <summary>
	/// Null until Init_Widget fetches this object's UIWidget, which the size and depth properties
	/// trigger on demand.
	/// </summary>
	public UIWidget widget{ get; private set; }

	/// <summary>
	/// Fetched on the first UpdateComponent and made a trigger whose size follows the widget.
	/// </summary>
	protected BoxCollider btn_Collider;

	private string _text;
	/// <summary>
	/// Reads from the label when there is one; otherwise returns the cached value, which the setter
	/// and Init_Label push to the label.
	/// </summary>
	public string text {
		get {
			if (text_label != null) { 
				return text_label.text; 
			}
			return _text; 
		}
		set {
			_text = value; 
			if (text_label != null) {
				text_label.text = _text;
			}
		}
	}

	/// <summary>
	/// Defaults to 10 until a label exists, after which the label's own size is reported.
	/// </summary>
	private int _fontSize = 10;
	public int fontSize {
		get { 
			if (text_label != null) {
				return text_label.fontSize;
			}
			return _fontSize; 
		}
		set { _fontSize = value; 
			if (text_label != null) {
				text_label.fontSize = _fontSize;
			}
		}
	}

	public UILabel.Effect fontEffectStyle;
	public FontStyle fontStyle;
	public Color fontColor = Color.white;
	public Color fontEffectColor = Color.black;

	private object _data;
	/// <summary>
	/// Keeps strData equal to data.ToString(), or null when data is null.
	/// </summary>
	public object data {
		get { return _data; }
		set {  
			_data = value;
			strData = _data != null ? _data.ToString() : null;
		}
	}

	public string strData;

	public string bgSpriteName;

	/// <summary>
	/// Changing width or height reruns UpdateComponent so the collider, background and label follow
	/// the new size.
	/// </summary>
	public int width {
		get { 
			Init_Widget();
			return widget.width; 
		}
		set { 
			Init_Widget();
			widget.width = value;
			UpdateComponent();
		}
	}

	public int height {
		get { 
			Init_Widget();
			return widget.height; 
		}
		set { 
			Init_Widget();
			widget.height = value;
			UpdateComponent();
		}
	}

	/// <summary>
	/// Unlike width and height, the Depth setter does not call UpdateComponent directly.
	/// </summary>
	public int Depth {
		get {  
			Init_Widget();
			return widget.depth; 
		}
		set {  
			Init_Widget();
			widget.depth = value;
		}
	}

	public Vector2 localSize {
		get {
			Init_Widget();
			return widget.localSize;
		}
	}

	/// <summary>
	/// Start as empty lambdas so they can be invoked with no handler registered; the null checks
	/// before each call still cover a handler set to null.
	/// </summary>
	public System.Action<UITextButton> Click = obj => {};
	public System.Action<UITextButton> DragOver = obj => {};
	public System.Action<UITextButton> DragOut = obj => {};
	public System.Action<UITextButton, bool> Press = (obj, press) => {};

	/// <summary>
	/// Created once by Init_Widget to route NGUI onClick into click_btn and from there to Click.
	/// </summary>
	private EventDelegate clkEvent;

	protected override void OnInit()
	{
		// Init_Widget runs before base.OnInit so widget and clkEvent exist; the Contains check
		// keeps clkEvent from being added twice if OnInit runs again.
		Init_Widget();

		base.OnInit();
		
		Init_BgSprite(bgSpriteName);
		Init_Label(text, fontSize);
		UpdateComponent();

		if(!onClick.Contains(clkEvent))
			onClick.Add(clkEvent);
	}


	#region other form btn
	private BindLinkComp m_BindLinkComp;
	#endregion

	void Awake () {
		m_BindLinkComp = gameObject.GetComponent<BindLinkComp>();
	}

	protected override void OnClick()
	{
		// While UIMgr is prompting exit, every click goes straight to the base handler.
		if(MonoBehaviour_Singleton<UIMgr>.Instance.IsPromptingExit())
		{
			base.OnClick ();
			return;
		}
		// Without an active FocusUIInfo the filter below is skipped and the click reaches
		// base.OnClick.
		if (UIManager.instance.FocusUIInfo != null && UIManager.instance.FocusUIInfo.IsActive()) {
			var msgbox = MonoBehaviour_Singleton<UIMgr>.Instance.Get(G_ID.MSGBOXUI_DLG, string.Empty);
			if (msgbox != null) {
				// The OK button of the message box dialog is let through regardless of the focus
				// target.
				var okbtn = msgbox.GetControl<UITextButton>("Button_OK");
				if (okbtn != null && okbtn == this) {
					base.OnClick ();
					return;
				}

			}

			// For "BT_FreeUP" and "BT_Skill" targets only buttons whose name contains the same
			// marker pass, and unless the focus data is "-1" the button's data string must equal
			// it; e.g. focus data "3" passes a BT_Skill button with data 3 but blocks one with
			// data 4.
			if (UIManager.instance.FocusUIInfo.targetObjName.Contains ("BT_FreeUP")) {
				if (gameObject.name.Contains ("BT_FreeUP")) {
					if (!UIManager.instance.FocusUIInfo.data.ToString ().Equals ("-1")) {
						if (data == null || !data.ToString ().Equals (UIManager.instance.FocusUIInfo.data.ToString ())) {
							return;
						}
					}
				} else {
					return;
				}
			} else if (UIManager.instance.FocusUIInfo.targetObjName.Contains ("BT_Skill")) {
				if (gameObject.name.Contains ("BT_Skill")) {
					if (!UIManager.instance.FocusUIInfo.data.ToString ().Equals ("-1")) {
						if (data == null || !data.ToString ().Equals (UIManager.instance.FocusUIInfo.data.ToString ())) {
							return;
						}
					}
				} else {
					return;
				}
			} else if (UIManager.instance.FocusUIInfo.data.ToString ().Equals ("-1")) {
				if (UIManager.instance.FocusUIInfo.targetObjName != gameObject.name) {
					return;
				}
			} else {
				if (data == null) {
					return;
				}

				// The id is the GameItem's m_lUnique for items, else data.ToString(); the click
				// passes only when the id equals the focus data and the name equals targetObjName,
				// e.g. id "42" passes on a button named as the target and is blocked on any other.
				string _id = "-1";
				if (data is Plugin_Item.GameItem) {
					_id = ((Plugin_Item.GameItem)data).m_lUnique.ToString();
				} else {
					try {
						_id = data.ToString ();
					} catch (InvalidCastException e) {
						TsLog.LogWarning(e.Message);
					}
				}

				if (_id.Equals (UIManager.instance.FocusUIInfo.data.ToString ())) {
					if (UIManager.instance.FocusUIInfo.targetObjName != gameObject.name) {
						return;
					}
				} else if (!_id.Equals (UIManager.instance.FocusUIInfo.data.ToString ())) {
					return;
				}
			}
		}
		base.OnClick ();
	}

	/// <summary>
	/// Fetches the widget once and hooks its onChange to UpdateComponent, so any widget change
	/// re-lays out the children; the widget is re-enabled on every call.
	/// </summary>
	public void Init_Widget(){
		if (widget == null) {
			widget = GetComponent<UIWidget>();
			widget.onChange = delegate() {
				UpdateComponent();
			};
		}
		if (clkEvent == null) {
			clkEvent = new EventDelegate(click_btn);
		}
		widget.enabled = true;
	}

	public void Init_Label(string _text, int _fontSize = 0){
		if(text_label == null){
			// Creates a child label named "Text_Label" only when none is assigned.
			text_label = NGUITools.AddChild<UILabel>(this.gameObject);
			text_label.name = "Text_Label";
		}
		text = _text;
		// A size of 0 or less, the default, keeps the current font size.
		if(_fontSize > 0)
		{
			fontSize = _fontSize;
			text_label.fontSize = fontSize;
		}
		// The font is set to UIMgr's main TrueType font on every call, replacing any font set on
		// the label.
		text_label.trueTypeFont = MonoBehaviour_Singleton<UIMgr>.Instance.mainFontTT;
		text_label.text = _text;
	}

	public void Init_BgSprite(string _spritename){
		// Records the name as both bgSpriteName and the button's normalSprite.
		InitBtnSprite(_spritename);

		if(bg_Sprite == null){
			bg_Sprite = NGUITools.AddChild<UISprite>(this.gameObject);
			bg_Sprite.name = "Bg_Sprite";
		}
		// With an empty name the child sprite is created but left unchanged; otherwise it is
		// shown, any background texture hidden, and it becomes tweenTarget so the button's state
		// tweens act on it.
		if(!string.IsNullOrEmpty(bgSpriteName)) {
			bg_Sprite.gameObject.SetActive(true);
			if(bg_Texture != null) { bg_Texture.gameObject.SetActive(false); }
			tweenTarget = bg_Sprite.gameObject;
			UIAtlas atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(_spritename);
			bg_Sprite.atlas = atlas;
			bg_Sprite.spriteName = _spritename;
			bg_Sprite.type = UIBasicSprite.Type.Sliced;
		}
	}
	/// <summary>
	/// Adopts an existing sprite as background and tween target, then resizes it to the widget.
	/// </summary>
	public void Init_BgSprite(UISprite _bgSprite){
		this.bg_Sprite = _bgSprite;
		tweenTarget = bg_Sprite.gameObject;
		UpdateComponent();
	}

	/// <summary>
	/// Shows a texture background loaded by name through AtlasMgr, hiding any background sprite;
	/// the name is also recorded as normalSprite.
	/// </summary>
	public void Init_BgTexture(string _spritename){
		InitBtnSprite(_spritename);
		if(bg_Texture == null){
			bg_Texture = NGUITools.AddChild<UITexture>(this.gameObject);
			bg_Texture.type = UIBasicSprite.Type.Sliced;
			bg_Texture.name = "Bg_Texture";
		}
		bg_Texture.gameObject.SetActive(true);
		if(bg_Sprite != null) { bg_Sprite.gameObject.SetActive(false); }
		bg_Texture.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(_spritename);
		tweenTarget = bg_Texture.gameObject;
	}

	/// <summary>
	/// tweenTarget is set only when the child texture is created here; a null texture leaves the
	/// current background untouched.
	/// </summary>
	public void Init_BgTexture(Texture2D _tex2d){
		if(bg_Texture == null){
			bg_Texture = NGUITools.AddChild<UITexture>(this.gameObject);
			bg_Texture.name = "Bg_Texture";
			tweenTarget = bg_Texture.gameObject;
		}
		if(_tex2d != null) {
			bg_Texture.gameObject.SetActive(true);
			if(bg_Sprite != null) { bg_Sprite.gameObject.SetActive(false); }
			UIAtlas atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(bgSpriteName);
			bg_Texture.type = UIBasicSprite.Type.Sliced;
			bg_Texture.mainTexture = _tex2d;
		}
	}

		public void Init_BgTexture(UITexture _bgTexture){
		this.bg_Texture = _bgTexture; 
		tweenTarget = bg_Texture.gameObject;
		bg_Texture.gameObject.SetActive(true);
		if(bg_Sprite != null) { bg_Sprite.gameObject.SetActive(false); }
		UpdateComponent();
	}

	private void InitBtnSprite(string _spriteName){
		this.bgSpriteName = _spriteName;
		normalSprite = _spriteName;
	}

	/// <summary>
	/// Builds an NGUI EventDelegate that calls _method on _target by name with one fixed argument;
	/// the method must take at least one parameter, since the first parameter slot is overwritten.
	/// </summary>
	public void AddOnClickEvent(MonoBehaviour _target, string _method, Type _type, object _value){
		EventDelegate tmpEvent = new EventDelegate(_target, _method);
		EventDelegate.Parameter tmpParam = new EventDelegate.Parameter();
		tmpParam.value = _value;
		tmpParam.expectedType = _type;
		tmpEvent.parameters[0] = tmpParam;
		EventDelegate.Add(onClick, tmpEvent);
	}

	/// <summary>
	/// Makes the collider a trigger sized from the widget and copies the widget's size and depth
	/// onto the active background; inactive backgrounds are left unchanged.
	/// </summary>
	public void UpdateComponent(){
		if(btn_Collider == null){
			btn_Collider = GetComponent<BoxCollider>();
		}
		Init_Widget();
		btn_Collider.isTrigger = true;
		widget.autoResizeBoxCollider = true;
		widget.ResizeCollider();
		if (bg_Sprite != null && bg_Sprite.gameObject.activeSelf) {
			bg_Sprite.width = widget.width;
			bg_Sprite.height = widget.height;
			bg_Sprite.depth = widget.depth;
			// Keeps bgSpriteName in step with whatever sprite the background shows after a change.
			bg_Sprite.onChange = OnChageSprite;
		}
		if (bg_Texture != null && bg_Texture.gameObject.activeSelf) {
			bg_Texture.width = widget.width;
			bg_Texture.height = widget.height;
			bg_Texture.depth = widget.depth;
		}
		if (text_label != null) {
			text_label.width = widget.width;
			text_label.height = widget.height;
			// The label sits one depth above the widget and background so its text draws on top.
			text_label.depth = widget.depth + 1;
		}
	}

	void OnChageSprite()
	{
		bgSpriteName = bg_Sprite.spriteName;
	}

	public void click_btn(){
		if (Click != null) {
			Click(this);
		}
	}

	/// <summary>
	/// Uses the same focus filter as OnClick; Press is invoked after base.OnPress only for presses
	/// the filter lets through.
	/// </summary>
	protected override void OnPress (bool isDown)
	{
		if(MonoBehaviour_Singleton<UIMgr>.Instance.IsPromptingExit())
		{
			base.OnPress (isDown);
			if (Press != null) {
				Press (this, isDown);
			}
			return;
		}
		if (UIManager.instance.FocusUIInfo != null && UIManager.instance.FocusUIInfo.IsActive()) {
			
			var msgbox = MonoBehaviour_Singleton<UIMgr>.Instance.Get(G_ID.MSGBOXUI_DLG, string.Empty);
			if (msgbox != null) {
				var okbtn = msgbox.GetControl<UITextButton>("Button_OK");
				if (okbtn != null && okbtn == this) {
					base.OnPress (isDown);
					if (Press != null) {
						Press (this, isDown);
					}

					return;
				}

			}

			if (UIManager.instance.FocusUIInfo.targetObjName.Contains ("BT_FreeUP")) {
				if (gameObject.name.Contains ("BT_FreeUP")) {
					if (!UIManager.instance.FocusUIInfo.data.ToString ().Equals ("-1")) {
						if (data == null || !data.ToString ().Equals (UIManager.instance.FocusUIInfo.data.ToString ())) {
							return;
						}
					}
				} else {
					return;
				}
			} else if (UIManager.instance.FocusUIInfo.targetObjName.Contains ("BT_Skill")) {
				if (gameObject.name.Contains ("BT_Skill")) {
					if (!UIManager.instance.FocusUIInfo.data.ToString ().Equals ("-1")) {
						if (data == null || !data.ToString ().Equals (UIManager.instance.FocusUIInfo.data.ToString ())) {
							return;
						}
					}
				} else {
					return;
				}
			} else if (UIManager.instance.FocusUIInfo.data.ToString ().Equals ("-1")) {
				if (UIManager.instance.FocusUIInfo.targetObjName != gameObject.name) {
					return;
				}
			} else {
				if (data == null) {
					return;
				}

				string _id = "-1";
				if (data is Plugin_Item.GameItem) {
					_id = ((Plugin_Item.GameItem)data).m_lUnique.ToString();
				} else {
					try {
						_id = data.ToString ();
					} catch (InvalidCastException e) {
						TsLog.LogWarning(e.Message);
					}
				}

				if (_id.Equals (UIManager.instance.FocusUIInfo.data.ToString ())) {
					if (UIManager.instance.FocusUIInfo.targetObjName != gameObject.name) {
						return;
					}
				} else if (!_id.Equals (UIManager.instance.FocusUIInfo.data.ToString ())) {
					return;
				}
			}
		}

		base.OnPress (isDown);
		if (Press != null) {
			Press (this, isDown);
		}
	}

	/// <summary>
	/// Base drag handling runs first, then the DragOver callback; OnDragOut follows the same order.
	/// </summary>
	protected override void OnDragOver ()
	{
		base.OnDragOver ();
		if (DragOver != null) {
			DragOver (this);
		}
	}

	protected override void OnDragOut()
	{
		base.OnDragOut ();
		if (DragOut != null) {
			DragOut (this);
		}
	}

}
