/*
 * OnInitComponent wires the close button and the scroll view, whose OnChange fills each row
 * through SetBookMarkItem. SetList rebuilds the rows from BookMarkManager's list when the data is
 * set. A row's buttons carry its bookmark as data, which the click handlers cast back.
 */
using Protocol.Plugin.Define;

/// <summary>
/// The player's world map bookmarks: a bookmark's button takes the world map to its place, its
/// delete button asks the server to drop it.
/// </summary>
public class World_BookMarkList_Dlg : Form
{
    private BindScrollView m_NLB_BookMark;

    public override void OnInitComponent()
    {
        base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
        m_NLB_BookMark = GetControl<BindScrollView>("NLB_BookMark");
        m_NLB_BookMark.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_BookMark.OnChange += SetBookMarkItem;
    }

    public override void OnInitData()
    {
        SetList();
    }

    public void SetList()
    {
        // Cleared first so that rebuilding does not stack rows on top of the old ones.
        m_NLB_BookMark.Clear();
        foreach (USER_BOOKMARK bookMark in NrTSingleton<BookMarkManager>.Instance.GetBookMarkList())
        {
            m_NLB_BookMark.AddItem(bookMark);
        }
        m_NLB_BookMark.Repostiion();
    }

    private void SetBookMarkItem(LoopBaseItem item, object data)
    {
        USER_BOOKMARK bookMark = (USER_BOOKMARK)data;
        item.Get<UILabel>("La_Name").text = TKString.NEWString(bookMark.bookMarkName);
        item.Get<UILabel>("La_Pos").text = string.Format("X:{0} Y:{1}", bookMark.posX, bookMark.posY);
        item.Get<UITextButton>("BT_Move", bookMark, OnClickMove);
        item.Get<UITextButton>("BT_Delete", bookMark, OnClickDelete);
    }

    private void OnClickMove(UITextButton obj)
    {
        USER_BOOKMARK bookMark = (USER_BOOKMARK)obj.data;
        BookMarkManager manager = NrTSingleton<BookMarkManager>.Instance;
        manager.POS_X = bookMark.posX;
        manager.POS_Y = bookMark.posY;
        // The window closes only when WorldMapMove reports success; the position stays in the
        // manager either way.
        if (manager.WorldMapMove())
        {
            base.Close();
        }
    }

    private void OnClickDelete(UITextButton obj)
    {
        // Only the request is sent here; the rows stay until SetList runs again.
        NrTSingleton<BookMarkManager>.Instance.Send_GS_BOOKMARK_DEL_REQ((USER_BOOKMARK)obj.data);
    }
}
