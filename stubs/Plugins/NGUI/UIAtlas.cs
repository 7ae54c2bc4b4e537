// Stand-in for NGUI's UIAtlas, UISpriteData and UIFont: an atlas keeps its sprites' rectangles
// by name and the material (texture) they are cut from; a font keeps its material and size.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;

    public bool hasBorder => (borderLeft | borderRight | borderTop | borderBottom) != 0;

    public void SetRect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public void SetBorder(int left, int bottom, int right, int top) { borderLeft = left; borderBottom = bottom; borderRight = right; borderTop = top; }

    public void CopyFrom(UISpriteData sd)
    {
        if (sd == null) return;
        name = sd.name; x = sd.x; y = sd.y; width = sd.width; height = sd.height;
        borderLeft = sd.borderLeft; borderRight = sd.borderRight; borderTop = sd.borderTop; borderBottom = sd.borderBottom;
        paddingLeft = sd.paddingLeft; paddingRight = sd.paddingRight; paddingTop = sd.paddingTop; paddingBottom = sd.paddingBottom;
    }
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public float pixelSize = 1f;
    /// <summary>When set, this atlas only points at another one and answers from it.</summary>
    public UIAtlas replacement;

    public Texture texture
    {
        get
        {
            if (replacement != null) return replacement.texture;
            return spriteMaterial != null ? spriteMaterial.mainTexture : null;
        }
    }

    /// <summary>The sprite of that name, or null.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (replacement != null) return replacement.GetSprite(name);
        if (string.IsNullOrEmpty(name) || spriteList == null) return null;
        foreach (UISpriteData sd in spriteList) if (sd != null && sd.name == name) return sd;
        return null;
    }

    /// <summary>The sprites' names, in the order the atlas holds them.</summary>
    public List<string> GetListOfSprites()
    {
        if (replacement != null) return replacement.GetListOfSprites();
        List<string> list = new List<string>();
        if (spriteList != null) foreach (UISpriteData sd in spriteList) if (sd != null) list.Add(sd.name);
        return list;
    }

    /// <summary>
    /// The body is empty in this stub, so nothing is refreshed. NGUI's UIAtlas marks the sprites
    /// and labels drawn from the atlas as changed so they rebuild.
    /// </summary>
    public void MarkAsChanged() { }
}

public class UIFont : MonoBehaviour
{
    public Material material;
    public int defaultSize = 16;
    public Font dynamicFont;
    public UIAtlas atlas;
    public UIFont replacement;

    public bool isDynamic => dynamicFont != null;
    /// <summary>
    /// Here the texture comes only from the material field, and neither replacement nor atlas is
    /// consulted. NGUI's UIFont answers from its replacement first and takes its material from the
    /// atlas when one is set.
    /// </summary>
    public Texture texture => material != null ? material.mainTexture : null;
}

/// <summary>Stand-in for NGUI's NGUIText: the text layout settings the labels share.</summary>
public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
    public enum SymbolStyle { None, Normal, Colored }

    /// <summary>Removes [rrggbb] colour codes and [-], [b], [i]... style codes from the text.</summary>
    public static string StripSymbols(string text)
    {
        if (text == null) return null;
        var sb = new System.Text.StringBuilder(text.Length);
        for (int i = 0; i < text.Length; )
        {
            char c = text[i];
            if (c == '[')
            {
                int end = text.IndexOf(']', i + 1);
                if (end > i)
                {
                    string code = text.Substring(i + 1, end - i - 1);
                    if (IsSymbol(code)) { i = end + 1; continue; }
                }
            }
            sb.Append(c);
            i++;
        }
        return sb.ToString();
    }

    static bool IsSymbol(string code)
    {
        switch (code)
        {
            // Only a bare [url] is matched here, so [url=...] codes stay in the text. NGUI's
            // StripSymbols removes them as well.
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s": case "sub": case "/sub": case "sup": case "/sup": case "c": case "/c": case "url": case "/url":
                return true;
        }
        if (code.Length == 6 || code.Length == 8)
        {
            foreach (char ch in code) if (!Uri.IsHexDigit(ch)) return false;
            return true;
        }
        return false;
    }

    /// <summary>The colour a [rrggbb] or [rrggbbaa] code gives.</summary>
    public static Color ParseColor(string text, int offset = 0)
    {
        float r = Convert.ToInt32(text.Substring(offset, 2), 16) / 255f;
        float g = Convert.ToInt32(text.Substring(offset + 2, 2), 16) / 255f;
        float b = Convert.ToInt32(text.Substring(offset + 4, 2), 16) / 255f;
        float a = text.Length - offset >= 8 ? Convert.ToInt32(text.Substring(offset + 6, 2), 16) / 255f : 1f;
        return new Color(r, g, b, a);
    }

    public static string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f), g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f), b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
    }
}
