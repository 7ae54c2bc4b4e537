/*
 * Confirmation dialog for using an item, with an icon, a message, a drop-down of choices and
 * use/cancel buttons. Set_Item records the item and a TYPE, then shows the form. InitData calls
 * Init, which fills the controls according to that type. Only TYPE.SLOT_CASH sets a message and
 * choices. Both buttons close the form.
 */
using Global;
using System;
using UnityForms;

public class Item_Use_Dlg : EzForm
{
    private Label m_laText;

    private DrawTexture m_dtItem;

    private DropDownList m_ddSelect;

    private Button m_buUse;

    private Button m_buCancel;

    private Plugin_Item.GameItem m_cItem;

    /// <summary>
    /// Chooses which texts Init puts into the message and the drop-down.
    /// </summary>
    private Item_Use_Dlg.TYPE m_eType;

    public Item_Use_Dlg()
    {
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ANDROID, ref form, "Common/DLG_extendmsgbox_mobile", G_ID.Treasure_EXTENDED_DLG, true);
        base.ShowBlackBG();
    }

    public override void InitData()
    {
        base.InitData();
        this.Init();
    }

    private void Init()
    {
        // Leaves every control untouched when no item has been set.
        if (this.m_cItem != null)
        {
            this.m_dtItem.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(this.m_cItem.m_lUnique));
            string[] strArrays = null;
            string messageText = string.Empty;
            Item_Use_Dlg.TYPE mEType = this.m_eType;
            if (mEType == Item_Use_Dlg.TYPE.SLOT_CASH)
            {
                // The drop-down gets three option strings, from interface texts 450, 1601 and 451,
                // in that order.
                strArrays = new string[] { NrTSingleton<TableText>.Instance.GetText("Interface", "450"), NrTSingleton<TableText>.Instance.GetText("Interface", "1601"), NrTSingleton<TableText>.Instance.GetText("Interface", "451") };
                string itemNameByItemID = Item_Total_Manager.Get_Instance().GetItemNameByItemID(this.m_cItem);
                // The count shown in the message is the item's first parameter (index 0) from the
                // item manager.
                long param = Item_Total_Manager.Get_Instance().Get_Param(this.m_cItem.m_lUnique, 0);
                string messageFormat = NrTSingleton<TableText>.Instance.GetText("MessageBox", "571");
                // Fills the "ItemName" and "count" placeholders of message-box text 571.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref messageText, new object[] { messageFormat, "ItemName", itemNameByItemID, "count", param });
            }
            this.m_laText.Text = messageText;
            // Sizes the visible area to the option count so every option shows without scrolling.
            this.m_ddSelect.SetViewArea(strArrays.Length);
            this.m_ddSelect.Clear();
            for (int i = 0; i < (int)strArrays.Length; i++)
            {
                this.m_ddSelect.Add(strArrays[i]);
            }
            this.m_ddSelect.RepositionItems();
            // Selects the first option after repositioning, so a choice is always shown.
            this.m_ddSelect.SetFirstItem();
        }
    }

    private void On_Cancel_Button(IUIObject a_cUIObject)
    {
        this.Close();
    }

    private void On_Select_Drop_Down_List(IUIObject a_cUIObject)
    {
    }

    private void On_Use_Button(IUIObject a_cUIObject)
    {
        Item_Use_Dlg.TYPE mEType = this.m_eType;
        if (mEType == Item_Use_Dlg.TYPE.SLOT_CASH)
        {
        }
        this.Close();
    }

    public void Set_Item(Plugin_Item.GameItem a_cItem, Item_Use_Dlg.TYPE a_eType)
    {
        this.m_eType = a_eType;
        this.m_cItem = a_cItem;
        this.Show();
    }

    public override void SetComponent()
    {
        this.m_laText = base.GetControl("Label_Label1") as Label;
        this.m_dtItem = (base.GetControl("DrawTexture_Item2") as DrawTexture);
        this.m_ddSelect = (base.GetControl("DropDownList_DropDownList10") as DropDownList);
        // Registers the drop-down handler before the buttons are hooked up; all of these must be
        // wired before InitData runs Init.
        this.m_ddSelect.AddValueChangedDelegate(new EZValueChangedDelegate(this.On_Select_Drop_Down_List));
        this.m_buUse = base.GetControl("Button_Extend") as Button;
        this.m_buUse.Click = (EZValueChangedDelegate)Delegate.Combine(this.m_buUse.Click, new EZValueChangedDelegate(this.On_Use_Button));
        this.m_buCancel = base.GetControl("Button_Cancle") as Button;
        this.m_buCancel.Click = (EZValueChangedDelegate)Delegate.Combine(this.m_buCancel.Click, new EZValueChangedDelegate(this.On_Cancel_Button));
        // Centres the form only after the layout's controls have been fetched.
        base.SetScreenCenter();
    }

    public enum TYPE
    {
        NONE,
        SLOT_CASH,
        END
    }
}
