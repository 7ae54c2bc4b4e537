/*
 * Shows a centred list of candidate items over a dark background, and the player either picks one
 * or compares one against a reference item. Set_Item stores the reference item, the candidates, a
 * general ID and a callback, then sorts the candidates and shows the form. InitData then calls
 * Init, which builds one row per candidate. Picking a row passes its item to the callback and
 * closes the form. The compare button opens the item comparison view and leaves this list open.
 */
using Global;
using System;
using UnityEngine;
using UnityForms;

public class Item_Select_List_Dlg : EzForm
{
    private UnityForms.Button m_buCenter;

    private NewListBox m_lbItemList;

    private long m_lGeneralID;

    private Plugin_Item.GameItem m_cItem;

    private Plugin_Item.GameItem[] m_caItemList;

    private Action<Plugin_Item.GameItem> m_deSelectItem;

    public Item_Select_List_Dlg()
    {
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.ANDROID, ref form, "Common/DLG_ItemList_mobile", G_ID.ITEM_SELECT_LIST_DLG, true);
        base.SetScreenCenter();
        base.ShowBlackBG();
    }

    public override void InitData()
    {
        base.InitData();
        this.Init();
    }

    private void Init()
    {
        // Clears old rows first, so showing the form again does not duplicate entries.
        this.m_lbItemList.Clear();
        if (this.m_caItemList != null)
        {
            for (int i = 0; i < this.m_caItemList.Length; i++)
            {
                Plugin_Item.GameItem item = this.m_caItemList[i];
                // Each row has four columns, filled in order: icon, name, select button and
                // compare button.
                NewListItem newListItem = new NewListItem(this.m_lbItemList.ColumnNum, true);
                int column = 0;
                newListItem.SetListItemData(column++, Item_Total_Manager.Get_Instance().Get_Item_Texture(item.m_lUnique), null, null);
                newListItem.SetListItemData(column++, Item_Total_Manager.Get_Instance().GetItemNameByItemID(item));
                // The select and compare columns both carry the item as their data, and the
                // handlers read it back from IUIObject.Data.
                newListItem.SetListItemData(column++, item, new EZValueChangedDelegate(this.On_Select_List));
                newListItem.SetListItemData(column++, item, new EZValueChangedDelegate(this.On_Compare));
                this.m_lbItemList.Add(newListItem);
            }
        }
        this.m_lbItemList.RepositionItems();
    }

    private void On_Center_Button(IUIObject a_cUIObject)
    {
        this.Close();
    }

    private void On_Compare(IUIObject a_cUIObject)
    {
        // Compares the stored reference item with the row's item in sell mode for the stored
        // general.
        Common_Item.Show_Item_Select(this.m_cItem, (Plugin_Item.GameItem)a_cUIObject.Data, Item_Select_Dlg.E_TYPE.E_SELL, this.m_lGeneralID);
    }

    private void On_Select_List(IUIObject a_cUIObject)
    {
        // Runs the caller's callback before closing; a null callback passed to Set_Item would
        // throw here.
        this.m_deSelectItem((Plugin_Item.GameItem)a_cUIObject.Data);
        this.Close();
    }

    public override void SetComponent()
    {
        this.m_buCenter = base.GetControl("Button_OK") as UnityForms.Button;
        this.m_buCenter.Click = (EZValueChangedDelegate)Delegate.Combine(this.m_buCenter.Click, new EZValueChangedDelegate(this.On_Center_Button));
        this.m_lbItemList = (base.GetControl("NewListBox_Item") as NewListBox);
    }

    public void Set_Item(Plugin_Item.GameItem a_cItem, Plugin_Item.GameItem[] a_caItemList, long a_lGeneralID, Action<Plugin_Item.GameItem> a_deSelectItem)
    {
        this.m_lGeneralID = a_lGeneralID;
        this.m_cItem = a_cItem;
        this.m_deSelectItem = a_deSelectItem;
        this.m_caItemList = a_caItemList;
        if (this.m_caItemList != null)
        {
            // Sorts in place by descending m_shRank, so the caller's array is reordered; ranks 3,
            // 7, 5 become 7, 5, 3.
            Array.Sort<Plugin_Item.GameItem>(this.m_caItemList, (Plugin_Item.GameItem a_cX, Plugin_Item.GameItem a_cY) => a_cY.m_shRank.CompareTo(a_cX.m_shRank));
        }
        this.Show();
    }
}
