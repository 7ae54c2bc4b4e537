/*
 * Dialog that shows the text of a readable item and can accept a quest tied to it. Set_Text fills
 * the title with the item name and the body from the text table, then shows the dialog.
 * SetQustInfo stores the item and quest unique and picks the OK button's label. When OK is pressed
 * and the quest unique is anything other than "0", a quest-accept packet carrying the stored item
 * is sent; the dialog closes either way.
 */
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityForms;


public class Quest_Read_Dlg : EzForm
{
    //////////////////////// compoenent member variable/////////////////////
    //
    UnityForms.Label m_laTitle;
    /// <summary>
    /// Scroll label that holds the item's message body.
    /// </summary>
    ScrollLabel m_slMessage;
    UnityForms.Button m_buOk;
    UnityForms.DrawTexture m_dtMask1;
    UnityForms.DrawTexture m_dtMask2;
    UnityForms.DrawTexture m_dtMask3;
    UnityForms.DrawTexture m_dtBgMask;

    /// <summary>
    /// Item sent as delItem in the accept packet; it stays null until SetQustInfo is called.
    /// </summary>
    Plugin_Item.Item_Verify m_Item = null;
    string m_strQuestUnique = string.Empty;

    //////////////////////// compoenent member functiona/////////////////////

	// 초기화 한다.
	public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.NGUI, ref form, "Quest_Read/DLG_Quest_Read_Mobile", G_ID.QUEST_READ_DLG, true );

        SetScreenCenter();
        ShowBlackBG();
	}

	// 초기화 한다.
	public override void SetComponent ()
	{
        m_laTitle = GetControl( "Label_Title" ) as UnityForms.Label;
        m_slMessage = GetControl("ScrollLabel_Message2") as ScrollLabel;
        m_buOk = GetControl( "Button_OK" ) as UnityForms.Button;
        // Delegate.Combine adds On_Ok_Button to any handler already on Click instead of replacing
        // it.
        m_buOk.Click = (EZValueChangedDelegate)System.Delegate.Combine( m_buOk.Click, new EZValueChangedDelegate( On_Ok_Button ) );

        m_dtMask1 = GetControl("DrawTexture_mask1") as UnityForms.DrawTexture;
        m_dtMask1.SetTextureUVs(new Vector2(118, 984));
        m_dtMask2 = GetControl("DrawTexture_mask2") as UnityForms.DrawTexture;
        m_dtMask2.SetTextureUVs(new Vector2(118, 984));
        m_dtMask3 = GetControl("DrawTexture_mask3") as UnityForms.DrawTexture;
        m_dtMask3.SetTextureUVs(new Vector2(831, 678));
        m_dtBgMask = GetControl("DrawTexture_mask3") as UnityForms.DrawTexture;
        m_dtBgMask.SetTextureUVs(new Vector2(391, 1762));
    }

    void On_Ok_Button( IUIObject a_cUIObject )
    {
        // "0" means the item carries no quest, so OK only closes the dialog.
        if (!m_strQuestUnique.Equals("0"))
        {
            GS_ITEM_QUEST_ACCEPT_REQ kPacket = new GS_ITEM_QUEST_ACCEPT_REQ();
            kPacket.i32Grade = 1;
            // The quest unique string is copied into the packet's character field.
            TKString.StringChar(m_strQuestUnique, ref kPacket.strQuestUnique);
            kPacket.delItem = m_Item;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GU_ITEM_QUEST_ACCEPT_REQ, kPacket);
        }

        Close();
    }

    public void Set_Text(long a_lItemUnique, int a_nLangType, string a_strLagnIndex)
    {
        // The title is the item's name, looked up by its unique.
        m_laTitle.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_lItemUnique);
        m_slMessage.SetScrollLabel(NrTSingleton<TableText>.Instance.GetText(a_nLangType, a_strLagnIndex));
        // Calling Set_Text is what makes the dialog visible.
        Show();
    }

    public void SetQustInfo(Plugin_Item.Item_Verify item, string strQuestUnique)
    {
        m_Item = item;
        m_strQuestUnique = strQuestUnique;
        // Uses the same "0" test as On_Ok_Button, so the label and the OK behaviour stay in
        // agreement.
        if (!m_strQuestUnique.Equals("0"))
            m_buOk.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "317");
        else
            m_buOk.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "10");
    }
}
