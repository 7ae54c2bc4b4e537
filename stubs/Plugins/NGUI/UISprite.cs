// Stand-in for NGUI's UIBasicSprite, UISprite and UITexture: widgets that show an atlas sprite
// or a texture; they keep the sprite name, texture, material, type and fill and draw nothing.
using System;
using UnityEngine;

/// <summary>
/// Sprite and texture widgets keep their atlas, sprite name, texture, material, fill and type, but
/// MarkAsChanged triggers no redraw and nothing is ever drawn, unlike NGUI.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum AdvancedType { Invisible, Sliced, Tiled }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public AdvancedType centerType = AdvancedType.Sliced;
    public AdvancedType leftType = AdvancedType.Sliced;
    public AdvancedType rightType = AdvancedType.Sliced;
    public AdvancedType bottomType = AdvancedType.Sliced;
    public AdvancedType topType = AdvancedType.Sliced;

    public virtual Type type { get => mType; set { mType = value; MarkAsChanged(); } }
    public FillDirection fillDirection { get => mFillDirection; set { mFillDirection = value; MarkAsChanged(); } }
    public float fillAmount { get => mFillAmount; set { mFillAmount = Mathf.Clamp01(value); MarkAsChanged(); } }
    public bool invert { get => mInvert; set { mInvert = value; MarkAsChanged(); } }
    public Flip flip { get => mFlip; set { mFlip = value; MarkAsChanged(); } }

    /// <summary>The sliced borders: left, bottom, right, top.</summary>
    public virtual Vector4 border { get => Vector4.zero; set { } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    bool mGrayScale;

    public UIAtlas atlas
    {
        get => mAtlas;
        set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } }
    }

    public string spriteName
    {
        get => mSpriteName;
        set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
    }

    /// <summary>Shown in grey instead of its colours.</summary>
    public bool isGrayScale => mGrayScale;

    public void SetGrayScale(bool gray) { mGrayScale = gray; MarkAsChanged(); }

    public bool isValid => GetAtlasSprite() != null;

    public UISpriteData GetAtlasSprite() => mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;

    public override Material material
    {
        get => mAtlas != null ? mAtlas.spriteMaterial : null;
        set { }
    }

    public override Texture mainTexture
    {
        get => mAtlas != null ? mAtlas.texture : null;
        set { }
    }

    public override Vector4 border
    {
        get
        {
            UISpriteData sd = GetAtlasSprite();
            return sd != null ? new Vector4(sd.borderLeft, sd.borderBottom, sd.borderRight, sd.borderTop) : Vector4.zero;
        }
        set { }
    }

    /// <summary>Sizes the widget to the sprite's own pixels.</summary>
    public void MakePixelPerfect()
    {
        UISpriteData sd = GetAtlasSprite();
        if (sd == null) return;
        if (mType == Type.Simple || mType == Type.Filled || !sd.hasBorder)
            SetDimensions(sd.width + sd.paddingLeft + sd.paddingRight, sd.height + sd.paddingTop + sd.paddingBottom);
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Shader mShader;
    [SerializeField] Vector4 mBorder = Vector4.zero;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public override Texture mainTexture
    {
        get => mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null);
        set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } }
    }

    public override Material material
    {
        get => mMat;
        set { if (mMat != value) { mMat = value; MarkAsChanged(); } }
    }

    public Shader shader
    {
        get => mMat != null ? mMat.shader : mShader;
        set { mShader = value; }
    }

    public override Vector4 border { get => mBorder; set { mBorder = value; MarkAsChanged(); } }

    public Rect uvRect { get => mRect; set { mRect = value; MarkAsChanged(); } }

    /// <summary>Sizes the widget to the texture's pixels.</summary>
    public void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex != null) SetDimensions(tex.width, tex.height);
    }
}
