/*
 * Shows a closeable box listing integer error values, joined into one comma-separated line on a
 * scrolling label; the layer pattern is fixed once, when the form's controls are bound.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgMsgBoxSkillError : Form
{
    private UILabel m_ScrollLabel_Note;
    private UITextButton m_Button_cancel2;

    private System.Text.StringBuilder m_sbTemp = new System.Text.StringBuilder();

	public override void OnInitComponent()
	{
        m_ScrollLabel_Note = GetControl<UILabel>("ScrollLabel_Note");
        m_Button_cancel2 = GetControl<UITextButton>("Button_cancel2");
        m_Button_cancel2.Click = OnClickCancel;

        SetShowLayer((int)eLAYER.LAYER_RESET, true);
        SetShowLayer((int)eLAYER.LAYER_NONERESET, false);
        SetShowLayer((int)eLAYER.LAYER_GOONZU, true);
        SetShowLayer((int)eLAYER.LAYER_RUNE, false);
        SetShowLayer((int)eLAYER.LAYER_DEVOTION, false);
        SetShowLayer((int)eLAYER.LAYER_EVIL, false);
	}

	public override void OnInitData()
	{
	}
	
	public override void OnShow()
	{
	}
	
	public override void OnHide()
	{
	}
	
	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}
	
	public override void OnRefresh()
	{
	}

    public void OnClickCancel(UITextButton obj)
    {
        base.Close();
    }

    public void SetData(SortedDictionary<int, int>.ValueCollection errorList)
    {
        // Resetting the shared builder lets repeated SetData calls reuse it without carrying over
        // the previous list; an empty collection leaves the label blank.
        m_sbTemp.Length = 0;

        bool bFirst = true;
        foreach (int value in errorList)
        {
            // Only the first value has no leading separator, so 7, 12 and 30 become "7, 12, 30".
            if (bFirst)
            {
                m_sbTemp.AppendFormat("{0}", value);
                bFirst = false;
            }
            else
            {
                m_sbTemp.AppendFormat(", {0}", value);
            }
        }

        m_ScrollLabel_Note.text = m_sbTemp.ToString();
    }

}
