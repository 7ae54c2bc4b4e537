// Stand-in for EZ GUI's AutoSpriteControlBase, the base of every sprite control (buttons, labels,
// images, bars): it keeps the control's text, data, visibility, state looks (one TextureAnim per
// state), position in UI space (x right, y down) and size, and raises its delegates when it is
// used. A control is used through the pointer path, OnInput(POINTER_INFO), as the UI manager
// hands it a pointer event: a TAP on an enabled, shown control raises its input delegates and
// then its value-changed delegate. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public partial class AutoSpriteControlBase : SpriteRoot, IUIObject
{
    /// <summary>How the image is mirrored.</summary>
    public enum INVERSE_MODE
    {
        NULL = 0,
        LEFT_TO_RIGHT = 1,
        TOP_TO_BOTTOM = 2,
        TOPLEFT_TO_BOTTOMRIGHT = 3,
    }

    /// <summary>The text object of the control; made when text is first set on a control without one.</summary>
    public SpriteText spriteText;

    /// <summary>Any value the caller keeps with the control (the same as Data).</summary>
    public object data;

    /// <summary>The looks of the control's states, in state order.</summary>
    public TextureAnim[] States = new TextureAnim[0];
    /// <summary>The playable animations built from States.</summary>
    protected UVAnimation[] animations = new UVAnimation[0];
    protected UVAnimation curAnim;

    /// <summary>Set to keep the look from following the control's state.</summary>
    public bool StopPlayAnim;
    /// <summary>The image is a repeated pattern rather than one picture.</summary>
    protected bool m_bPattern;

    public string ToolTip = string.Empty;
    public eOverView OverViewType;
    public string OverViewString = string.Empty;
    public bool ShowToolTip = true;
    /// <summary>Whether the control plays its press effect when used.</summary>
    public bool EffectAni = true;
    /// <summary>The time (Time.time) of the last tap on the control.</summary>
    public float last_click_time;
    /// <summary>The local position the box animation returns to.</summary>
    public Vector3 BoxStartPosition;

    protected EZValueChangedDelegate changeDelegate;
    protected EZInputDelegate inputDelegate;
    protected EZValueChangedDelegate mouseOverDelegate;
    protected EZValueChangedDelegate mouseOutDelegate;

    protected bool m_controlIsEnabled = true;
    protected int m_layer;
    protected string m_text = string.Empty;
    protected string m_colorText = string.Empty;
    protected SpriteTile.SPRITE_TILE_MODE m_tileMode;
    protected Vector2 m_tileSize;
    protected bool m_pointerOver;
    protected INVERSE_MODE m_inverseMode;
    bool m_colliderOff;

    /// <summary>Whether the control is clipped (by a list's viewable area), and the clipping rectangle in its local space.</summary>
    protected bool clipped;
    protected Rect localClipRect;
    Rect3D m_clippingRect;

    float m_boxTime = -1f;
    const float BoxAnimTime = 0.5f;
    const float BoxAnimHeight = 10f;

    // IUIObject / IEZDragDrop

    public object Data
    {
        get { return data; }
        set { data = value; }
    }

    public virtual bool Visible
    {
        get { return !IsHidden(); }
        set { Hide(!value); }
    }

    public int Layer
    {
        get { return m_layer; }
        set { m_layer = value; }
    }

    public override void Hide(bool tf)
    {
        base.Hide(tf);
        if (spriteText != null) spriteText.gameObject.SetActive(!tf);
    }

    // Enabled state

    /// <summary>A disabled control shows its disabled look and takes no input.</summary>
    public virtual bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set
        {
            m_controlIsEnabled = value;
            OnEnableChanged();
        }
    }

    public bool isEnabled
    {
        get { return controlIsEnabled; }
        set { controlIsEnabled = value; }
    }

    public void SetEnabled(bool enable)
    {
        controlIsEnabled = enable;
    }

    /// <summary>Called when the control is enabled or disabled; a control with a disabled look shows it here.</summary>
    protected virtual void OnEnableChanged()
    {
    }

    // Text

    public virtual string Text
    {
        get { return m_text; }
        set
        {
            m_text = value ?? string.Empty;
            if (spriteText == null && m_text.Length > 0) CreateSpriteText();
            if (spriteText != null) spriteText.Text = m_colorText + m_text;
        }
    }

    /// <summary>The text (the same as Text).</summary>
    public string text
    {
        get { return Text; }
        set { Text = value; }
    }

    public void SetText(string text)
    {
        Text = text;
    }

    public string GetText()
    {
        return Text;
    }

    /// <summary>A colour tag ([#rrggbb]) put before the text.</summary>
    public string ColorText
    {
        get { return m_colorText; }
        set
        {
            m_colorText = value ?? string.Empty;
            if (spriteText != null) spriteText.Text = m_colorText + m_text;
        }
    }

    public void SetFontEffect(SpriteText.Font_Effect effect)
    {
        if (spriteText == null) CreateSpriteText();
        spriteText.fontEffect = effect;
    }

    public void SetFontSize(int size)
    {
        if (spriteText == null) CreateSpriteText();
        spriteText.SetCharacterSize(size);
    }

    /// <summary>Lets the text wrap at the control's width, or keeps it on one line.</summary>
    public void SetMultiLine(bool multi)
    {
        if (spriteText == null) CreateSpriteText();
        spriteText.multiline = multi ? 1 : 0;
        spriteText.maxWidth = multi ? width : 0f;
    }

    /// <summary>Makes the text object as a child of the control, at its top-left corner.</summary>
    protected SpriteText CreateSpriteText()
    {
        GameObject go = new GameObject("Text");
        go.layer = gameObject.layer;
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        spriteText = go.AddComponent<SpriteText>();
        spriteText.Persistent = true;
        if (IsHidden()) go.SetActive(false);
        return spriteText;
    }

    // Position and size, in UI space: x right, y down from the parent's origin.

    public Vector3 GetLocation()
    {
        return transform.localPosition;
    }

    public float GetLocationX()
    {
        return transform.localPosition.x;
    }

    /// <summary>The distance down from the parent's origin, as SetLocation takes it.</summary>
    public float GetLocationY()
    {
        return -transform.localPosition.y;
    }

    public void SetLocation(float x, float y)
    {
        SetLocation(x, y, transform.localPosition.z);
    }

    public void SetLocation(float x, float y, float z)
    {
        transform.localPosition = new Vector3(x, -y, z);
    }

    public void SetLocation(Vector3 pos)
    {
        SetLocation(pos.x, pos.y, pos.z);
    }

    public void SetLocationX(float x)
    {
        SetLocation(x, GetLocationY());
    }

    public void SetLocationY(float y)
    {
        SetLocation(GetLocationX(), y);
    }

    public void SetLocationZ(float z)
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, pos.y, z);
    }

    /// <summary>Places the control with y measured up, as the local position holds it.</summary>
    public void SetLocation_Inverse(float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    public Vector2 GetSize()
    {
        return new Vector2(width, height);
    }

    /// <summary>The size as a vector (the same as GetSize).</summary>
    public Vector2 localSize
    {
        get { return GetSize(); }
    }

    public override void SetSize(float w, float h)
    {
        base.SetSize(w, h);
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) FitCollider(box);
    }

    /// <summary>The control's rectangle in UI space (top-left corner, y down), from its world position.</summary>
    public Rect GetControlRect()
    {
        Vector3 pos = transform.position;
        Vector2 offset = AnchorOffset;
        return new Rect(pos.x + offset.x, -pos.y - offset.y, width, height);
    }

    /// <summary>The centre of the control's quad in its local space (y up).</summary>
    public Vector3 GetCenterPoint()
    {
        Vector2 offset = AnchorOffset;
        return new Vector3(offset.x + width * 0.5f, offset.y - height * 0.5f, 0f);
    }

    /// <summary>The rectangle (in world space) outside which the control is cut off.</summary>
    public Rect3D ClippingRect
    {
        get { return m_clippingRect; }
        set
        {
            m_clippingRect = value;
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 a = toLocal.MultiplyPoint3x4(value.bottomLeft);
            Vector3 b = toLocal.MultiplyPoint3x4(value.topRight);
            localClipRect = Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
            clipped = true;
        }
    }

    public bool IsClipped
    {
        get { return clipped; }
    }

    public void Unclip()
    {
        clipped = false;
    }

    // Colour and alpha

    public override void SetColor(Color c)
    {
        base.SetColor(c);
        if (spriteText != null) spriteText.SetColor(new Color(spriteText.color.r, spriteText.color.g, spriteText.color.b, c.a));
    }

    public virtual void SetAlpha(float a)
    {
        SetColor(new Color(color.r, color.g, color.b, a));
    }

    public float GetAlpha()
    {
        return color.a;
    }

    public float alpha
    {
        get { return GetAlpha(); }
        set { SetAlpha(value); }
    }

    // Images

    /// <summary>Shows the whole texture: the control's material takes it and the UVs cover it.</summary>
    public virtual void SetTexture(Texture texture)
    {
        if (m_Material == null) m_Material = new Material(Shader.Find("Transparent/VertexLit"));
        m_Material.mainTexture = texture;
        SetUVs(new Rect(0f, 0f, 1f, 1f));
    }

    /// <summary>Shows the whole texture through a new material of the named shader.</summary>
    public void SetTexture(Texture2D texture, string shaderName)
    {
        Material m = new Material(Shader.Find(shaderName));
        m.mainTexture = texture;
        SetMaterial(m);
        SetUVs(new Rect(0f, 0f, 1f, 1f));
    }

    /// <summary>
    /// Cuts the image from the texture by pixel coordinates: the lower-left corner measured from
    /// the texture's top-left (y down) and the size in pixels (the control's size when left out).
    /// </summary>
    public void SetTextureUVs(Vector2 lowerLeftPixel)
    {
        SetTextureUVs(lowerLeftPixel, new Vector2(width, height));
    }

    public void SetTextureUVs(Vector2 lowerLeftPixel, Vector2 pixelSize)
    {
        Texture tex = m_Material != null ? m_Material.mainTexture : null;
        float tw = tex != null && tex.width > 0 ? tex.width : 1f;
        float th = tex != null && tex.height > 0 ? tex.height : 1f;
        SetUVs(new Rect(lowerLeftPixel.x / tw, 1f - lowerLeftPixel.y / th, pixelSize.x / tw, pixelSize.y / th));
    }

    public void SetInverseMode(INVERSE_MODE mode)
    {
        m_inverseMode = mode;
    }

    public bool IsInverseMode(INVERSE_MODE mode)
    {
        return m_inverseMode == mode;
    }

    /// <summary>How the image fills the control: one picture, or tiles of the given pixel size.</summary>
    public void SetSpriteTile(SpriteTile.SPRITE_TILE_MODE mode, float tileWidth, float tileHeight)
    {
        m_tileMode = mode;
        m_tileSize = new Vector2(tileWidth, tileHeight);
    }

    public SpriteTile.SPRITE_TILE_MODE TileMode
    {
        get { return m_tileMode; }
    }

    // State looks

    /// <summary>Plays the look of a state from the given frame.</summary>
    public void PlayAnim(int index, int frame)
    {
        if (index < 0 || index >= animations.Length || animations[index] == null) return;
        curAnim = animations[index];
        curAnim.SetCurrentFrame(frame);
        CSpriteFrame f = curAnim.GetCurrentFrame();
        if (f != null) SetUVs(f.uvs);
    }

    public void PlayAnim(int index)
    {
        PlayAnim(index, 0);
    }

    /// <summary>The name of the state look now shown.</summary>
    public string GetCurAnimName()
    {
        return curAnim != null ? curAnim.name : string.Empty;
    }

    /// <summary>Shows a state's look, unless the look is held (StopPlayAnim).</summary>
    protected void SetStateLook(int state)
    {
        if (!StopPlayAnim) PlayAnim(state, 0);
    }

    /// <summary>Makes one state look per state, and their animations.</summary>
    protected void SetStateCount(int count)
    {
        States = new TextureAnim[count];
        for (int i = 0; i < count; i++) States[i] = new TextureAnim();
        BuildAnimations();
    }

    protected void BuildAnimations()
    {
        animations = new UVAnimation[States.Length];
        for (int i = 0; i < States.Length; i++)
        {
            if (States[i] == null) States[i] = new TextureAnim();
            animations[i] = new UVAnimation();
            animations[i].SetAnim(States[i], i);
        }
    }

    // Colliders

    /// <summary>Gives the control a box collider of its size, so that pointer rays hit it.</summary>
    public void AddBoxCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) box = gameObject.AddComponent<BoxCollider>();
        FitCollider(box);
    }

    public void SetUseBoxCollider(bool use)
    {
        if (use)
        {
            AddBoxCollider();
            return;
        }
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null) box.enabled = false;
    }

    /// <summary>Turns the control's collider on or off; a control without a working collider takes no taps.</summary>
    public void EnableCollider(bool enable)
    {
        m_colliderOff = !enable;
        Collider c = GetComponent<Collider>();
        if (c != null) c.enabled = enable;
    }

    public bool IsColliderEnabled
    {
        get { return !m_colliderOff; }
    }

    void FitCollider(BoxCollider box)
    {
        box.enabled = true;
        Vector2 offset = AnchorOffset;
        box.size = new Vector3(width, height, 0.001f);
        box.center = new Vector3(offset.x + width * 0.5f, offset.y - height * 0.5f, 0f);
    }

    // Delegates

    public void SetValueChangedDelegate(EZValueChangedDelegate del)
    {
        changeDelegate = del;
    }

    public void AddValueChangedDelegate(EZValueChangedDelegate del)
    {
        changeDelegate = (EZValueChangedDelegate)System.Delegate.Combine(changeDelegate, del);
    }

    public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
    {
        changeDelegate = (EZValueChangedDelegate)System.Delegate.Remove(changeDelegate, del);
    }

    public void SetInputDelegate(EZInputDelegate del)
    {
        inputDelegate = del;
    }

    public void AddInputDelegate(EZInputDelegate del)
    {
        inputDelegate = (EZInputDelegate)System.Delegate.Combine(inputDelegate, del);
    }

    public void RemoveInputDelegate(EZInputDelegate del)
    {
        inputDelegate = (EZInputDelegate)System.Delegate.Remove(inputDelegate, del);
    }

    public void AddMouseOverDelegate(EZValueChangedDelegate del)
    {
        mouseOverDelegate = (EZValueChangedDelegate)System.Delegate.Combine(mouseOverDelegate, del);
    }

    public void AddMouseOutDelegate(EZValueChangedDelegate del)
    {
        mouseOutDelegate = (EZValueChangedDelegate)System.Delegate.Combine(mouseOutDelegate, del);
    }

    /// <summary>Raises the value-changed delegate, as a change of the control's value does.</summary>
    protected void RaiseValueChanged()
    {
        if (changeDelegate != null) changeDelegate(this);
    }

    // Input

    public void OnInput(POINTER_INFO ptr)
    {
        OnInput(ref ptr);
    }

    /// <summary>
    /// Takes a pointer event: a hidden or disabled control, or one the UI manager's focus keeps
    /// out, ignores it; otherwise the input delegates see it, and a TAP (or a RELEASE over the
    /// control) then counts as a click. Moving over the control and releasing off it raise the
    /// mouse-over and mouse-out delegates.
    /// </summary>
    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (!Visible || !controlIsEnabled) return;
        if (!UIManager.instance.IsInputAllowed(this)) return;

        UIPanelManager panels = UIPanelManager.instance;
        if (panels != null)
        {
            UIPanelBase panel = GetComponentInParent<UIPanelBase>();
            if (panel != null) panels.MouseOverPanel = panel;
        }

        if (inputDelegate != null) inputDelegate(ref ptr);

        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
                UIManager.instance.pressUI = true;
                UIManager.instance.CurPressObject = this;
                // As EZ GUI's manager does, a press moves the keyboard focus: a control that takes
                // none (a button) takes it from the field that had it, which is told it lost it.
                if (!(this is IKeyFocusable))
                    UIManager.instance.FocusObject = null;
                OnPress();
                break;
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                UIManager.instance.pressUI = false;
                UIManager.instance.ClickUI = true;
                last_click_time = Time.time;
                OnClick();
                break;
            case POINTER_INFO.INPUT_EVENT.MOVE:
            case POINTER_INFO.INPUT_EVENT.DRAG:
                if (!m_pointerOver)
                {
                    m_pointerOver = true;
                    if (mouseOverDelegate != null) mouseOverDelegate(this);
                }
                break;
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                UIManager.instance.pressUI = false;
                OnReleaseOff();
                if (m_pointerOver)
                {
                    m_pointerOver = false;
                    if (mouseOutDelegate != null) mouseOutDelegate(this);
                }
                break;
        }
    }

    protected virtual void OnPress()
    {
    }

    protected virtual void OnReleaseOff()
    {
    }

    /// <summary>What a click does: by default it raises the value-changed delegate.</summary>
    protected virtual void OnClick()
    {
        RaiseValueChanged();
    }

    // The reward box's hop: up and back down to BoxStartPosition.

    public void TweenBoxAnimation()
    {
        transform.localPosition = BoxStartPosition;
        m_boxTime = 0f;
    }

    protected virtual void Update()
    {
        if (m_boxTime < 0f) return;
        m_boxTime += Time.deltaTime;
        float t = Mathf.Clamp01(m_boxTime / BoxAnimTime);
        transform.localPosition = BoxStartPosition + new Vector3(0f, Mathf.Sin(t * Mathf.PI) * BoxAnimHeight, 0f);
        if (t >= 1f) m_boxTime = -1f;
    }
}
