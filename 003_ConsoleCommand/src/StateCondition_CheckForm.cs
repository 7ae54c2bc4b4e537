/*
 * Is met when FormsManager returns a form for the G_ID named by m_FormID. On success it also
 * writes m_data into that form's Data.
 */
using UnityForms;

public class StateCondition_CheckForm : EventTriggerItem_StateCondition
{
    public string m_FormID = string.Empty;

    protected G_ID _FormID;
    protected EzForm _OpenForm;

    public string m_data = string.Empty;

    public override bool IsVaildValue()
    {
        if(string.IsNullOrEmpty(m_FormID))
        {
            return false;
        }
        return true;
    }

    public override bool Verify()
    {
        // Enum.Parse is case-sensitive here and throws if m_FormID names no G_ID member.
        _FormID = (G_ID)System.Enum.Parse(typeof(G_ID), m_FormID);
        _OpenForm = NrTSingleton<FormsManager>.Instance.GetForm(_FormID);
        if (null == _OpenForm)
            return false;

        _OpenForm.Data = m_data;
        return true;
    }

    public override string GetComment()
    {
        return m_FormID.ToString() + "창이 열려있는지 검사한다";
    }
}
