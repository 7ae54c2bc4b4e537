// Stand-in for EZ GUI's SpriteText: a text object that keeps its text, size, anchor, alignment,
// effect and wrapping width, and measures its text by character count; it draws nothing.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right, Left = Middle_Left, Right = Middle_Right }
    public enum Alignment_Type { LEFT, CENTER, RIGHT, Left = LEFT, Center = CENTER, Right = RIGHT }
    public enum Font_Effect { FONT_EFFECT_NONE, OUTLINE, Stroke, BORDER_STROKE, BORDER_STROKE2, Outline_Underline }
    public enum MULTILINE_TYPE { SINGLE, NORMAL }

    [SerializeField] string text = "";
    [SerializeField] float characterSize = 15f;
    [SerializeField] Anchor_Pos anchor = Anchor_Pos.Upper_Left;
    [SerializeField] Alignment_Type alignment = Alignment_Type.LEFT;

    public TextAsset font;
    public Color color = Color.white;
    public Font_Effect fontEffect = Font_Effect.FONT_EFFECT_NONE;
    /// <summary>0: one line; otherwise the text wraps at maxWidth.</summary>
    public int multiline = 1;
    /// <summary>The width the text wraps at; 0 for no limit.</summary>
    public float maxWidth;
    public float offsetZ;
    public bool password;
    public bool parseColorTags = true;
    public bool Persistent;
    public Rect3D ClippingRect;

    public string Text
    {
        get => text;
        set => text = value ?? "";
    }

    public float CharacterSize => characterSize;
    public Anchor_Pos Anchor => anchor;
    public Alignment_Type Alignment => alignment;

    public void SetCharacterSize(float size) => characterSize = size;
    public void SetAnchor(Anchor_Pos a) => anchor = a;
    public void SetAlignment(Alignment_Type a) => alignment = a;
    public void SetColor(Color c) => color = c;

    /// <summary>The text as shown: colour tags ([#rrggbb]) taken out when they are parsed, masked for passwords.</summary>
    public string DisplayString
    {
        get
        {
            string s = text;
            if (parseColorTags)
            {
                var sb = new System.Text.StringBuilder(s.Length);
                for (int i = 0; i < s.Length; i++)
                {
                    if (s[i] == '[' && i + 8 < s.Length + 1 && s.IndexOf(']', i) == i + 8 && s[i + 1] == '#') { i += 8; continue; }
                    sb.Append(s[i]);
                }
                s = sb.ToString();
            }
            return password ? new string('*', s.Length) : s;
        }
    }

    /// <summary>The width of the longest line: each character counts as half the character size.</summary>
    public float GetTextWidth()
    {
        float widest = 0f;
        foreach (string line in DisplayString.Split('\n')) widest = Mathf.Max(widest, line.Length * characterSize * 0.5f);
        return widest;
    }

    /// <summary>The width taken: the text's, but no wider than maxWidth when it wraps.</summary>
    public float TotalWidth => multiline != 0 && maxWidth > 0f ? Mathf.Min(GetTextWidth(), maxWidth) : GetTextWidth();

    /// <summary>The height taken: one character size per line, wrapped lines included.</summary>
    public float TotalHeight
    {
        get
        {
            int lines = 0;
            foreach (string line in DisplayString.Split('\n'))
            {
                float w = line.Length * characterSize * 0.5f;
                lines += multiline != 0 && maxWidth > 0f && w > maxWidth ? Mathf.CeilToInt(w / maxWidth) : 1;
            }
            return lines * characterSize;
        }
    }
}
