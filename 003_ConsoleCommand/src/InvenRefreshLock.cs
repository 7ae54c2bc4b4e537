/// <summary>
/// Keeps one static lock flag that Lock sets and Unlock clears; Unlock then calls Refresh, which
/// redraws the inventory dialog's current tab and its item-piece check, the tooltip and the
/// main-right item-piece indicator, skipping any dialog that is not found.
/// </summary>
internal class InvenRefreshLock
{
    static bool m_bInvenRefreshBlock = false;

    public static bool IsLocking()
    {
        return m_bInvenRefreshBlock;
    }

    public static void Lock()
    {
        m_bInvenRefreshBlock = true;
    }

    public static void Unlock()
    {
        m_bInvenRefreshBlock = false;
        // Refresh runs on every Unlock, even without an earlier Lock.
        Refresh();
    }

    public static void Refresh()
    {
        var invenDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Inventory_Dlg>(G_ID.INVENTORY_DLG);
        if (null != invenDlg)
        {
            var curInven = invenDlg.Get_Current_Pos_Type();
            // Redraws only the tab now shown.
            invenDlg.Item_Draw((byte)curInven);
            invenDlg.ItemPiecePossibleCheck();
        }

        var invenTooltip = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG);
        if (null != invenTooltip)
        {
            invenTooltip.RefreshItemInfo();
        }

        var mainRight = Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG);
        if (null != mainRight)
        {
            var matched = Common_Item.IsItemPieceMakePossbile();
            mainRight.SetItemPieceMakePossible(matched);
        }
    }
}
