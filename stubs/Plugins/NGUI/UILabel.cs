// Stand-in for NGUI's UILabel: a widget that keeps its text, font, size, effect, alignment and
// overflow; it measures nothing on screen and draws nothing.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Crispness { Never, OnDesktop, Always }

    [SerializeField] string mText = "";
    [SerializeField] Font mTrueTypeFont;
    [SerializeField] UIFont mFont;
    [SerializeField] int mFontSize = 16;
    [SerializeField] FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Vector2 mEffectDistance = Vector2.one;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] bool mEncoding = true;
    [SerializeField] int mMaxLineCount;
    [SerializeField] int mSpacingX, mSpacingY;

    /// <summary>The key of the localised text group the label was filled from; empty when none.</summary>
    public string mLocaleGroupKey = string.Empty;

    public string text
    {
        get => mText;
        set
        {
            value = value ?? string.Empty;
            if (mText == value) return;
            mText = value;
            MarkAsChanged();
        }
    }

    /// <summary>The text as shown: colour and style codes taken out when encoding is on.</summary>
    public string processedText => mEncoding ? NGUIText.StripSymbols(mText) : mText;

    public Font trueTypeFont { get => mTrueTypeFont; set { mTrueTypeFont = value; MarkAsChanged(); } }
    public UIFont bitmapFont { get => mFont; set { mFont = value; MarkAsChanged(); } }
    public int fontSize { get => mFontSize; set { mFontSize = Mathf.Clamp(value, 0, 256); MarkAsChanged(); } }
    public FontStyle fontStyle { get => mFontStyle; set { mFontStyle = value; MarkAsChanged(); } }
    public NGUIText.Alignment alignment { get => mAlignment; set { mAlignment = value; MarkAsChanged(); } }
    public Effect effectStyle { get => mEffectStyle; set { mEffectStyle = value; MarkAsChanged(); } }
    public Color effectColor { get => mEffectColor; set { mEffectColor = value; MarkAsChanged(); } }
    public Vector2 effectDistance { get => mEffectDistance; set { mEffectDistance = value; MarkAsChanged(); } }
    public Overflow overflowMethod { get => mOverflow; set { mOverflow = value; MarkAsChanged(); } }
    public bool supportEncoding { get => mEncoding; set { mEncoding = value; MarkAsChanged(); } }
    public int maxLineCount { get => mMaxLineCount; set { mMaxLineCount = Mathf.Max(value, 0); MarkAsChanged(); } }
    public int spacingX { get => mSpacingX; set { mSpacingX = value; MarkAsChanged(); } }
    public int spacingY { get => mSpacingY; set { mSpacingY = value; MarkAsChanged(); } }

    public override Material material
    {
        get
        {
            if (mMat != null) return mMat;
            if (mFont != null) return mFont.material;
            return mTrueTypeFont != null ? mTrueTypeFont.material : null;
        }
        set { mMat = value; }
    }

    /// <summary>Takes the value of the popup list that is changing now (UIPopupList.current).</summary>
    public void SetCurrentSelection()
    {
        if (UIPopupList.current != null) text = UIPopupList.current.value;
    }
}
