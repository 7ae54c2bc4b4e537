/*
 * Shows a short timed notice explaining the player's territory protection state.
 * InitializeComponent loads the mobile layout, centres the form and starts a timer. SetMessage
 * fills the label from the text table according to the given state. FrameUpdate closes the form
 * once the character's current protection state reads NONE.
 */
using UnityEngine;
using UnityForms;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;

public class DLG_ProtectMessage : EzForm
{
    Label m_Label_explain;

    public DLG_ProtectMessage()
    {

    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "DLG_ProtectMessage_mobile", G_ID.DLG_PROTECTMESSAGE, false);
        SetScreenCenter();
        SetLocationY(1f);
        SetTimer(true, 2);
    }

    public override void SetComponent()
    {
        m_Label_explain = GetControl("Label_explain") as Label;
    }

    public override void FrameUpdate()
    {
        NrMyCharInfo.eTERRITORY_PROTECT_STATE state = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.get_current_territory_protect_state();

        if (state == NrMyCharInfo.eTERRITORY_PROTECT_STATE.NONE)
        {
            Close();
        }
    }

    public void SetMessage(NrMyCharInfo.eTERRITORY_PROTECT_STATE _state)
    {
        if (_state == NrMyCharInfo.eTERRITORY_PROTECT_STATE.SYSTEM)
        {
            m_Label_explain.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3288");
        }
        else if (_state == NrMyCharInfo.eTERRITORY_PROTECT_STATE.AFTER_ATTACK)
        {
            // AFTER_ATTACK replaces the "time" placeholder with the character's protection time,
            // formatted as a due date; any state other than SYSTEM or AFTER_ATTACK leaves the
            // label text unchanged.
            string temp = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref temp, NrTSingleton<TableText>.Instance.GetTextByInterface("3284"),
                "time", Plugin_Common.GetDueDatetoString2(TerritoryInfoManager.instance.GetProtectTime(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID)));

            m_Label_explain.Text = temp;
        }
    }
}
