using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityEngine;

/// <summary>
/// A world map place the player asked to go to from a report, a list or a bookmark (cell
/// coordinates). WorldMapMove takes the open world map there; WORLDCHECK says the move waits for
/// the world map, which opens after leaving another scene. It also keeps the player's bookmarks as
/// the server lists, adds, renames and deletes them.
/// </summary>
public class BookMarkManager : NrTSingleton<BookMarkManager>
{
    public int POS_X;
    public int POS_Y;
    public bool WORLDCHECK;

    /// <summary>
    /// Bookmark type sent for a new bookmark; 0 marks an empty slot.
    /// </summary>
    public const byte BOOKMARK_TYPE_DEFAULT = 1;

    private List<USER_BOOKMARK> m_BookMarks = new List<USER_BOOKMARK>();

    private BookMarkManager()
    {
    }

    public List<USER_BOOKMARK> GetBookMarkList()
    {
        return m_BookMarks;
    }

    /// <summary>
    /// The whole list as the server sent it; empty slots (type 0) are left out.
    /// </summary>
    public void SetBookMarkList(List<USER_BOOKMARK> bookMarks)
    {
        m_BookMarks.Clear();
        foreach (USER_BOOKMARK bookMark in bookMarks)
        {
            if (bookMark.bookMarkType != 0)
            {
                m_BookMarks.Add(bookMark);
            }
        }
    }

    /// <summary>
    /// A bookmark at a place replaces the one already there.
    /// </summary>
    public void AddBookMark(USER_BOOKMARK bookMark)
    {
        DelBookMark(bookMark.posX, bookMark.posY);
        m_BookMarks.Add(bookMark);
    }

    public void ModifyBookMark(int posX, int posY, byte bookMarkType, char[] bookMarkName)
    {
        USER_BOOKMARK bookMark = m_BookMarks.Find((USER_BOOKMARK b) => b.posX == posX && b.posY == posY);
        if (bookMark != null)
        {
            bookMark.bookMarkType = bookMarkType;
            bookMark.bookMarkName = bookMarkName;
        }
    }

    public void DelBookMark(int posX, int posY)
    {
        m_BookMarks.RemoveAll((USER_BOOKMARK b) => b.posX == posX && b.posY == posY);
    }

    public void Send_GS_BOOKMARK_SET_REQ(int posX, int posY, string name, eWORLDMAP_UNIT_TYPE unitType)
    {
        PROTOCOL.GAME.GS_BOOKMARK_SET_REQ req = new PROTOCOL.GAME.GS_BOOKMARK_SET_REQ();
        req.bookMarkType = BOOKMARK_TYPE_DEFAULT;
        req.posX = posX;
        req.posY = posY;
        req.unitType = (byte)unitType;
        TKString.StringChar(name, ref req.bookMarkName);
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_BOOKMARK_SET_REQ, req);
    }

    public void Send_GS_BOOKMARK_DEL_REQ(USER_BOOKMARK bookMark)
    {
        PROTOCOL.GAME.GS_BOOKMARK_DEL_REQ req = new PROTOCOL.GAME.GS_BOOKMARK_DEL_REQ();
        req.posX = bookMark.posX;
        req.posY = bookMark.posY;
        TKString.CharChar(bookMark.bookMarkName, ref req.bookMarkName);
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_BOOKMARK_DEL_REQ, req);
    }

    /// <summary>
    /// The bookmark list window, when open, shows the list again.
    /// </summary>
    public void RefreshList()
    {
        World_BookMarkList_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_BookMarkList_Dlg>(G_ID.WORLD_BOOKMARKLIST_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.SetList();
        }
    }

    /// <summary>
    /// Moves the world map view to POS_X, POS_Y; false when the world map is not open. The
    /// waiting flag is cleared once moved.
    /// </summary>
    public bool WorldMapMove()
    {
        World_Main_Dlg worldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
        if (worldDlg == null)
        {
            return false;
        }
        worldDlg.move_view_tween(POS_X * WorldCellManager.CELL_WIDTH, POS_Y * WorldCellManager.CELL_HEIGHT, true);
        WORLDCHECK = false;
        return true;
    }
}
