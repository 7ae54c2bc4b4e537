// Stand-in for EZ GUI's text field: a control that takes typed text while it has the keyboard
// focus. A tap (or SetFocus) gives it the focus (raising its focus delegate, and the focus-lost
// delegate of the field that had it); setting Text puts text in it (passed through the validation
// delegate, raising the value-changed delegate); typed text comes through SetInputText, which cuts
// it at maxLength as the keyboard does; Commit hands the text to the commit delegates, as the Enter
// key does.
using UnityEngine;

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
    /// <summary>The longest text kept; 0 for no limit.</summary>
    public int maxLength;
    /// <summary>Shows the text masked.</summary>
    public bool password;

    protected EZKeyboardCommitDelegate commitDelegate;
    protected EZValueChangedDelegate focusDelegate;
    protected EZValueChangedDelegate focusLostDelegate;
    protected ValidationDelegate validationDelegate;

    public bool Password
    {
        get { return password; }
        set
        {
            password = value;
            if (spriteText != null) spriteText.password = value;
        }
    }

    public string Content
    {
        get { return Text; }
    }

    public override string Text
    {
        get { return base.Text; }
        set
        {
            string text = value ?? string.Empty;
            if (text == base.Text) return;
            base.Text = text;
            if (validationDelegate != null) base.Text = validationDelegate(this) ?? string.Empty;
            if (spriteText != null) spriteText.password = password;
            RaiseValueChanged();
        }
    }

    /// <summary>The keyboard's text for the field: cut at maxLength, then put in as Text; the insertion point ends after it.</summary>
    public string SetInputText(string inputText, ref int insertPt)
    {
        string text = inputText ?? string.Empty;
        if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
        Text = text;
        insertPt = Text.Length;
        return Text;
    }

    public EZKeyboardCommitDelegate CommitDelegate
    {
        get { return commitDelegate; }
        set { commitDelegate = value; }
    }

    public void SetCommitDelegate(EZKeyboardCommitDelegate del)
    {
        commitDelegate = del;
    }

    public void AddCommitDelegate(EZKeyboardCommitDelegate del)
    {
        commitDelegate = (EZKeyboardCommitDelegate)System.Delegate.Combine(commitDelegate, del);
    }

    public void RemoveCommitDelegate(EZKeyboardCommitDelegate del)
    {
        commitDelegate = (EZKeyboardCommitDelegate)System.Delegate.Remove(commitDelegate, del);
    }

    public void AddFocusDelegate(EZValueChangedDelegate del)
    {
        focusDelegate = (EZValueChangedDelegate)System.Delegate.Combine(focusDelegate, del);
    }

    public void SetFocusLostDelegate(EZValueChangedDelegate del)
    {
        focusLostDelegate = del;
    }

    /// <summary>The delegate that checks typed text: it gets the field and answers the text to keep.</summary>
    public void SetValidationDelegate(ValidationDelegate del)
    {
        validationDelegate = del;
    }

    public bool HasFocus
    {
        get { return UIManager.instance.FocusObject == (IKeyFocusable)this; }
    }

    /// <summary>Gives the field the keyboard focus.</summary>
    public void SetFocus()
    {
        UIManager.instance.FocusObject = this;
    }

    /// <summary>Called by the UI manager when the field gets the focus.</summary>
    public void GotFocus()
    {
        if (focusDelegate != null) focusDelegate(this);
    }

    /// <summary>Called by the UI manager when the field loses the focus.</summary>
    public void LostFocus()
    {
        if (focusLostDelegate != null) focusLostDelegate(this);
    }

    /// <summary>Hands the text to the commit delegates, as the Enter key does.</summary>
    public void Commit()
    {
        if (commitDelegate != null) commitDelegate(this);
    }

    protected override void OnClick()
    {
        SetFocus();
    }
}
