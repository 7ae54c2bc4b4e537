// Stand-in for NGUI's UIInput: a text field that keeps its value and shows it in its label.
// Typed text (Insert) passes the validation and the character limit; a value change runs
// onChange, and Submit (or the return key) runs onSubmit.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum KeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }
    public enum OnReturnKey { Default, Submit, NewLine }

    public delegate char OnValidate(string text, int charIndex, char addedChar);

    /// <summary>The input whose onChange or onSubmit is running now.</summary>
    public static UIInput current;
    /// <summary>The input that has the keyboard focus.</summary>
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public KeyboardType keyboardType = KeyboardType.Default;
    public bool hideInput;
    public Validation validation = Validation.None;
    public int characterLimit;
    /// <summary>
    /// savedAs is never read in this stub. NGUI's UIInput stores the value in PlayerPrefs under
    /// that key and restores it when it starts.
    /// </summary>
    public string savedAs;
    public Color activeTextColor = Color.white;
    public OnValidate onValidate;

    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    /// <summary>
    /// These start empty and white in this stub. NGUI's UIInput takes the default text and colour
    /// from its label when it initialises.
    /// </summary>
    protected string mDefaultText = "";
    protected Color mDefaultColor = Color.white;

    public string defaultText
    {
        get => mDefaultText;
        set { mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public Color defaultColor
    {
        get => mDefaultColor;
        set { mDefaultColor = value; UpdateLabel(); }
    }

    public string text { get => value; set => this.value = value; }

    public string value
    {
        get => mValue;
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected
    {
        get => selection == this;
        set { if (value) selection = this; else if (selection == this) selection = null; }
    }

    public void RemoveFocus() { if (selection == this) selection = null; }

    /// <summary>Types the text at the end: each character passes the validation, up to the limit.</summary>
    public virtual void Insert(string text)
    {
        if (string.IsNullOrEmpty(text)) return;
        StringBuilder sb = new StringBuilder(mValue);
        foreach (char c in text)
        {
            if (c == '\n' || c == '\r')
            {
                if (onReturnKey == OnReturnKey.NewLine) sb.Append('\n');
                else { value = sb.ToString(); Submit(); return; }
                continue;
            }
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
            char ch = onValidate != null ? onValidate(sb.ToString(), sb.Length, c) : (validation != Validation.None ? Validate(sb.ToString(), sb.Length, c) : c);
            if (ch != 0) sb.Append(ch);
        }
        value = sb.ToString();
    }

    /// <summary>Runs the onSubmit delegates.</summary>
    public void Submit()
    {
        if (!NGUITools.GetActive(this)) return;
        UIInput prev = current;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = prev; }
    }

    /// <summary>The character to add under the validation, or 0 when it is refused.</summary>
    protected char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                return (char)0;
            case Validation.Float:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                if (ch == '.' && !text.Contains(".")) return ch;
                return (char)0;
            case Validation.Alphanumeric:
                return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
            case Validation.Username:
                if (ch >= 'A' && ch <= 'Z') return (char)(ch - 'A' + 'a');
                return (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') ? ch : (char)0;
            case Validation.Name:
                if (char.IsLetter(ch)) return (pos == 0 || text[pos - 1] == ' ') ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
                if (ch == ' ' && pos > 0 && text[pos - 1] != ' ') return ch;
                if (ch == '\'' && pos > 0 && text[pos - 1] != '\'' && !text.Contains("'")) return ch;
                return (char)0;
            case Validation.Filename:
                return System.Array.IndexOf(System.IO.Path.GetInvalidFileNameChars(), ch) >= 0 || ch == ':' || ch == '*' || ch == '?' || ch == '"' || ch == '<' || ch == '>' || ch == '|' || ch == '/' || ch == '\\' ? (char)0 : ch;
        }
        return ch;
    }

    protected void ExecuteOnChange()
    {
        if (current != null || !EventDelegate.IsValid(onChange)) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }

    /// <summary>Shows the value (masked for passwords), or the default text when empty.</summary>
    public void UpdateLabel()
    {
        if (label == null) return;
        // The default text shows here even while the input is selected. NGUI's UIInput shows an
        // empty label in the active colour while the input has focus.
        if (string.IsNullOrEmpty(mValue))
        {
            label.text = mDefaultText;
            label.color = mDefaultColor;
            return;
        }
        label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        label.color = activeTextColor;
    }

    protected virtual void Start() => UpdateLabel();

    void OnSelect(bool isSelected) => this.isSelected = isSelected;
}
