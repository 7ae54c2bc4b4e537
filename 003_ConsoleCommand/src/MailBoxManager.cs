using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

/// <summary>
/// The mailbox: the page of mails the server last listed, the player's unread mails by category,
/// how many mails the player may still send, and the requests the mail windows make. Its receive
/// functions take the server's answers and refresh the open mail windows.
///
/// A mail's category comes from the hundreds of its type: 1xx notices, 2xx war, 3xx battles,
/// 4xx the store (auctions), 5xx the guild, 6xx other players, 7xx gathering.
/// </summary>
public class MailBoxManager : NrTSingleton<MailBoxManager>
{
    /// <summary>
    /// Mails a page lists (MailBox_Dlg pages by the same count).
    /// </summary>
    public const int MAIL_PAGE_SIZE = 5;

    /// <summary>
    /// Mail types whose items are paid currency the player cannot get back once taken.
    /// </summary>
    public const int MAIL_TYPE_RETRACT_CASH_ITEM = 602;

    private static readonly eMAIL_CATEGORY_TYPE[] s_CategoryByHundred = new eMAIL_CATEGORY_TYPE[]
    {
        eMAIL_CATEGORY_TYPE.NONE,
        eMAIL_CATEGORY_TYPE.Notice,
        eMAIL_CATEGORY_TYPE.War,
        eMAIL_CATEGORY_TYPE.Battle,
        eMAIL_CATEGORY_TYPE.Store,
        eMAIL_CATEGORY_TYPE.Guild,
        eMAIL_CATEGORY_TYPE.User,
        eMAIL_CATEGORY_TYPE.Collection,
    };

    private List<MAILBOX_INFO> m_MailBoxList = new List<MAILBOX_INFO>();
    private Dictionary<int, int> m_MailNum = new Dictionary<int, int>();
    private int m_i32TotalMailNum;
    private int m_i32SendMailCount;
    private long m_i64SendLimitTime;
    private eMAIL_CATEGORY_TYPE m_eListCategory = eMAIL_CATEGORY_TYPE.NONE;

    private MailBoxManager()
    {
    }

    #region answers

    public List<MAILBOX_INFO> Get_MailBoxList()
    {
        return m_MailBoxList;
    }

    public int Get_MailBoxList_Count()
    {
        return m_MailBoxList.Count;
    }

    /// <summary>
    /// All the mails of the category the last list was asked for, across pages.
    /// </summary>
    public int Get_TotalMailNum()
    {
        return m_i32TotalMailNum;
    }

    public int Get_SendMailCount()
    {
        return m_i32SendMailCount;
    }

    public int Get_MailCategory(int i32MailType)
    {
        int hundred = i32MailType / 100;
        if (hundred <= 0 || hundred >= s_CategoryByHundred.Length)
        {
            return (int)eMAIL_CATEGORY_TYPE.Notice;
        }
        return (int)s_CategoryByHundred[hundred];
    }

    /// <summary>
    /// The player's unread mails of a category (the war category counts unread war history).
    /// </summary>
    public int Get_MailNum(int i32CategoryType)
    {
        int mailNum;
        m_MailNum.TryGetValue(i32CategoryType, out mailNum);
        return mailNum;
    }

    /// <summary>
    /// The category with the most unread mails, the first one on a tie; the notices when none
    /// has any.
    /// </summary>
    public int Get_MailCategory_BestCount()
    {
        int best = (int)eMAIL_CATEGORY_TYPE.Notice;
        int bestNum = 0;
        for (int category = (int)eMAIL_CATEGORY_TYPE.Notice; category <= (int)eMAIL_CATEGORY_TYPE.Store; category++)
        {
            int mailNum = Get_MailNum(category);
            if (mailNum > bestNum)
            {
                best = category;
                bestNum = mailNum;
            }
        }
        return best;
    }

    public string Get_MailTitle(MAILBOX_INFO mailboxinfo)
    {
        if (mailboxinfo == null)
        {
            return string.Empty;
        }
        if (Get_MailCategory(mailboxinfo.i32MailType) == (int)eMAIL_CATEGORY_TYPE.User)
        {
            return TKString.NEWString(mailboxinfo.szCharName_Send);
        }
        return NrTSingleton<TableText>.Instance.GetText("Mail_Title", mailboxinfo.i32MailType.ToString());
    }

    /// <summary>
    /// The icon of a mail: "Mail_I_" and its category, e.g. Mail_I_3 for a battle report.
    /// </summary>
    public string Get_MailIconKey(eMAIL_TYPE eMailType, int i32MailSubType)
    {
        return string.Format("Mail_I_{0}", Get_MailCategory((int)eMailType));
    }

    public bool IsExistItemInfo(MAILBOX_INFO mailboxinfo)
    {
        if (mailboxinfo == null)
        {
            return false;
        }
        if (mailboxinfo.i32ItemCount > 0)
        {
            return true;
        }
        foreach (long itemID in mailboxinfo.i64ItemID)
        {
            if (itemID > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The first mail of the listed page whose items are still to be taken; null when none.
    /// </summary>
    public MAILBOX_INFO GetUnReceiveMailInfo()
    {
        foreach (MAILBOX_INFO mailboxinfo in m_MailBoxList)
        {
            if (mailboxinfo.byIsReceivedItem == 0 && IsExistItemInfo(mailboxinfo))
            {
                return mailboxinfo;
            }
        }
        return null;
    }

    public bool Exist_RetractCashItem_In_UnReceiveMail()
    {
        foreach (MAILBOX_INFO mailboxinfo in m_MailBoxList)
        {
            if (mailboxinfo.byIsReceivedItem == 0 && mailboxinfo.i32MailType == MAIL_TYPE_RETRACT_CASH_ITEM && IsExistItemInfo(mailboxinfo))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// False when the mail still holds items not taken: deleting it loses them, so the player is
    /// asked first.
    /// </summary>
    public bool Check_Remove_MailData(MAILBOX_INFO mailboxinfo)
    {
        if (mailboxinfo == null)
        {
            return true;
        }
        return mailboxinfo.byIsReceivedItem != 0 || !IsExistItemInfo(mailboxinfo);
    }

    #endregion

    #region requests

    private void SetTypeRange(eMAIL_CATEGORY_TYPE eCategory, out int begin, out int end)
    {
        begin = 0;
        end = 0;
        for (int hundred = 1; hundred < s_CategoryByHundred.Length; hundred++)
        {
            if (s_CategoryByHundred[hundred] == eCategory)
            {
                begin = hundred * 100;
                end = hundred * 100 + 99;
                return;
            }
        }
    }

    /// <summary>
    /// Asks a page of a category's mails: the first page when no mail id is given, else the page
    /// after the last id (bNext) or before the first one.
    /// </summary>
    public void SEND_GS_MAILBOX_LIST_GET_REQ(int i32Page, bool bNext, eMAIL_CATEGORY_TYPE eCategory, long i64FirstMailID, long i64LastMailID)
    {
        GS_MAILBOX_LIST_GET_REQ req = new GS_MAILBOX_LIST_GET_REQ();
        SetTypeRange(eCategory, out req.i32MailType_Begin, out req.i32MailType_End);
        req.i32Page = i32Page;
        req.i32PageSize = MAIL_PAGE_SIZE;
        req.i64FirstMailID = i64FirstMailID;
        req.i64LastMailID = i64LastMailID;
        if (i64FirstMailID == 0 && i64LastMailID == 0)
        {
            req.byNextRequest = 1;
        }
        else
        {
            req.byNextRequest = (byte)(bNext ? 3 : 2);
        }
        m_eListCategory = eCategory;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAILBOX_LIST_GET_REQ, req);
    }

    public void SEND_GS_NEW_MAILBOX_GET_REQ(long i64MailID)
    {
        GS_NEW_MAILBOX_GET_REQ req = new GS_NEW_MAILBOX_GET_REQ();
        req.i64MailID = i64MailID;
        req.languageType = NrTSingleton<UserData>.Instance.GetCountryLanguageType();
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEW_MAILBOX_GET_REQ, req);
    }

    /// <summary>
    /// Takes a mail's items (the ones of the mail are named by their ids).
    /// </summary>
    public void SEND_GS_MAILBOX_APPENDING_GET_REQ(MAILBOX_INFO mailboxinfo, bool bIsEnd)
    {
        if (mailboxinfo == null)
        {
            return;
        }
        GS_MAILBOX_APPENDING_GET_REQ req = new GS_MAILBOX_APPENDING_GET_REQ();
        req.i64MailID = mailboxinfo.i64MailID;
        req.i32MailSubType = mailboxinfo.i32MailSubType;
        req.byIsEnd = (byte)(bIsEnd ? 1 : 0);
        for (int i = 0; i < req.conVal.Length && i < mailboxinfo.i64ItemID.Length; i++)
        {
            req.conVal[i] = mailboxinfo.i64ItemID[i];
        }
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAILBOX_APPENDING_GET_REQ, req);
    }

    /// <summary>
    /// Takes the items of every listed mail that still holds some; the last request is marked as
    /// the end.
    /// </summary>
    public void SEND_GS_MAILBOX_APPENDING_GET_REQ_ALL()
    {
        List<MAILBOX_INFO> mailsWithItems = new List<MAILBOX_INFO>();
        foreach (MAILBOX_INFO mailboxinfo in m_MailBoxList)
        {
            if (mailboxinfo.byIsReceivedItem == 0 && IsExistItemInfo(mailboxinfo))
            {
                mailsWithItems.Add(mailboxinfo);
            }
        }
        for (int i = 0; i < mailsWithItems.Count; i++)
        {
            SEND_GS_MAILBOX_APPENDING_GET_REQ(mailsWithItems[i], i == mailsWithItems.Count - 1);
        }
    }

    /// <summary>
    /// Sends a letter to one player; false, and nothing sent, when the name or the text is empty.
    /// </summary>
    public bool SEND_GS_NEW_MAILBOX_SEND_REQ(string strRecvCharName, string strMsg)
    {
        if (string.IsNullOrEmpty(strRecvCharName) || string.IsNullOrEmpty(strMsg))
        {
            return false;
        }
        GS_NEW_MAILBOX_SEND_REQ req = new GS_NEW_MAILBOX_SEND_REQ();
        req.i32MailType = 601;
        req.i32RecvType = 1;
        TKString.StringChar(strRecvCharName, ref req.szRecvCharName);
        TKString.StringChar(strMsg, ref req.szMSG);
        return SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEW_MAILBOX_SEND_REQ, req);
    }

    /// <summary>
    /// Sends a letter to every member of the player's guild.
    /// </summary>
    public void Send_GS_NEWGUILD_MAILBOX_SEND_REQ(string strMsg)
    {
        if (string.IsNullOrEmpty(strMsg))
        {
            return;
        }
        GS_NEW_MAILBOX_SEND_REQ req = new GS_NEW_MAILBOX_SEND_REQ();
        req.i32MailType = 501;
        req.i32RecvType = 2;
        TKString.StringChar(strMsg, ref req.szMSG);
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEW_MAILBOX_SEND_REQ, req);
    }

    public void Send_GS_NEW_MAILBOX_DELETE_REQ(MAILBOX_INFO mailboxinfo)
    {
        if (mailboxinfo == null)
        {
            return;
        }
        GS_NEW_MAILBOX_DELETE_REQ req = new GS_NEW_MAILBOX_DELETE_REQ();
        req.i64MailID = mailboxinfo.i64MailID;
        for (int i = 0; i < req.i64ItemID.Length && i < mailboxinfo.i64ItemID.Length; i++)
        {
            req.i64ItemID[i] = mailboxinfo.i64ItemID[i];
        }
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEW_MAILBOX_DELETE_REQ, req);
    }

    public void Send_GS_NEW_MAILBOX_DELETE_ALL_REQ(eMAIL_CATEGORY_TYPE eCategory)
    {
        GS_NEW_MAILBOX_DELETE_ALL_REQ req = new GS_NEW_MAILBOX_DELETE_ALL_REQ();
        req.i32MailCategoryType = (int)eCategory;
        SetTypeRange(eCategory, out req.i32MailType_Begin, out req.i32MailType_End);
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEW_MAILBOX_DELETE_ALL_REQ, req);
    }

    public void Send_GS_NEW_MAILBOX_READ_ALL_REQ(eMAIL_CATEGORY_TYPE eCategory)
    {
        GS_NEW_MAILBOX_READ_ALL_REQ req = new GS_NEW_MAILBOX_READ_ALL_REQ();
        SetTypeRange(eCategory, out req.i32MailType_Begin, out req.i32MailType_End);
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEW_MAILBOX_READ_ALL_REQ, req);
    }

    public void Send_GS_NEW_MAILBOX_LIMIT_GET_REQ()
    {
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEW_MAILBOX_LIMIT_GET_REQ, new GS_NEW_MAILBOX_LIMIT_GET_REQ());
    }

    /// <summary>
    /// Asks how many mails wait unread.
    /// </summary>
    public void Check_NewMail_Count()
    {
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEW_MAILBOX_COUNT_REQ, new GS_NEW_MAILBOX_COUNT_REQ());
    }

    #endregion

    #region answers from the server

    /// <summary>
    /// A listed page: it replaces the kept page and the mailbox window shows it (unless it shows
    /// the war reports now).
    /// </summary>
    public void SetMailBoxList(GS_MAILBOX_LIST_GET_ACK ack, List<MAILBOX_INFO> mails)
    {
        m_i32TotalMailNum = ack.i32TotalMailNum;
        m_MailBoxList.Clear();
        m_MailBoxList.AddRange(mails);
        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null && m_eListCategory != eMAIL_CATEGORY_TYPE.War)
        {
            dlg.Update_MailBoxList(ack.i32TotalMailNum);
        }
    }

    /// <summary>
    /// The unread mails: one type for each, and the unread war history.
    /// </summary>
    public void SetMailCount(GS_NEW_MAILBOX_COUNT_ACK ack, List<MAILBOX_COUNT_INFO> counts)
    {
        m_MailNum.Clear();
        foreach (MAILBOX_COUNT_INFO count in counts)
        {
            int category = Get_MailCategory(count.i32MailType);
            m_MailNum[category] = Get_MailNum(category) + 1;
        }
        m_MailNum[(int)eMAIL_CATEGORY_TYPE.War] = ack.i32WarHistoryCount;
        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.Set_MailCount();
        }
    }

    /// <summary>
    /// One mail's content: the mail is read now, and the window that shows its kind opens.
    /// </summary>
    public void SetMailInfo(GS_NEW_MAILBOX_GET_ACK ack)
    {
        if (ack.i32Result != 0)
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify(ack.i32Result.ToString()), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            return;
        }
        MAILBOX_INFO mailboxinfo = FindMail(ack.i64MailID);
        if (mailboxinfo == null)
        {
            mailboxinfo = new MAILBOX_INFO();
            mailboxinfo.i64MailID = ack.i64MailID;
            mailboxinfo.i32MailType = ack.i32MailType;
            mailboxinfo.i32MailSubType = ack.i32MailSubType;
            mailboxinfo.i32ItemCount = ack.i32ItemCnt;
            mailboxinfo.i64DateVary_Send = ack.i64ReceiveTime;
            mailboxinfo.i64DateVary_End = ack.i64ExpiryTime;
            mailboxinfo.byIsReceivedItem = ack.byIsReceivedItem;
            TKString.CharChar(ack.szSendCharName, ref mailboxinfo.szCharName_Send);
        }
        else if (mailboxinfo.byIsRead == 0)
        {
            int category = Get_MailCategory(mailboxinfo.i32MailType);
            if (Get_MailNum(category) > 0)
            {
                m_MailNum[category] = Get_MailNum(category) - 1;
            }
        }
        mailboxinfo.byIsRead = 1;

        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        switch ((eMAIL_CATEGORY_TYPE)Get_MailCategory(ack.i32MailType))
        {
        case eMAIL_CATEGORY_TYPE.Battle:
            {
                MailBox_MonBattle_Dlg battleDlg = UIMgr.Instance.Open<MailBox_MonBattle_Dlg>(G_ID.MAILBOX_MONBATTLE_DLG, string.Empty);
                if (battleDlg != null)
                {
                    battleDlg.SetData(ack, mailboxinfo);
                }
            }
            break;
        case eMAIL_CATEGORY_TYPE.Collection:
            {
                MailBox_Resource_Dlg resourceDlg = UIMgr.Instance.Open<MailBox_Resource_Dlg>(G_ID.MAILBOX_RESOURCE_DLG, string.Empty);
                if (resourceDlg != null)
                {
                    resourceDlg.SetData(ack, mailboxinfo);
                }
            }
            break;
        case eMAIL_CATEGORY_TYPE.User:
        case eMAIL_CATEGORY_TYPE.Guild:
            if (dlg != null && !IsExistItemInfo(mailboxinfo))
            {
                dlg.Show_RecvUserMail(TKString.NEWString(ack.szSendCharName), TKString.NEWString(ack.szMSG));
            }
            else if (dlg != null)
            {
                dlg.Show_ItemRecvMail(ack, mailboxinfo);
            }
            break;
        default:
            if (dlg != null)
            {
                dlg.Show_ItemRecvMail(ack, mailboxinfo);
            }
            break;
        }
        if (dlg != null)
        {
            dlg.Set_MailCount();
        }
    }

    /// <summary>
    /// A mail's items were taken: they are in the inventory as the server holds them now, the
    /// mail holds none, and the page is asked again.
    /// </summary>
    public void SetAppendingGet(GS_MAILBOX_APPENDING_GET_ACK ack)
    {
        if (ack.i32Result != 0)
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify(ack.i32Result.ToString()), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            return;
        }
        foreach (Plugin_Item.GameItem item in ack.nItem)
        {
            if (item != null && item.m_lID > 0)
            {
                Common_Item.SetItem(item);
            }
        }
        MAILBOX_INFO mailboxinfo = FindMail(ack.i64MailID);
        if (mailboxinfo != null)
        {
            mailboxinfo.byIsReceivedItem = 1;
            mailboxinfo.byIsRead = 1;
        }
        if (ack.byIsEnd != 0)
        {
            MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
            if (dlg != null)
            {
                dlg.Refresh_Page();
            }
        }
    }

    /// <summary>
    /// A mail was deleted: it leaves the page, and the page is asked again.
    /// </summary>
    public void SetDeleteMail(GS_NEW_MAILBOX_DELETE_ACK ack)
    {
        if (ack.i32Result != 0)
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify(ack.i32Result.ToString()), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            return;
        }
        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.AppendingGet_RefreshPage();
        }
        MAILBOX_INFO mailboxinfo = FindMail(ack.i64MailID);
        if (mailboxinfo != null)
        {
            m_MailBoxList.Remove(mailboxinfo);
            m_i32TotalMailNum--;
        }
    }

    /// <summary>
    /// Everything of a category was read or deleted: its count is gone and its first page is
    /// asked again.
    /// </summary>
    public void SetCategoryDone(int i32Result, eMAIL_CATEGORY_TYPE eCategory)
    {
        if (i32Result != 0)
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify(i32Result.ToString()), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
            return;
        }
        m_MailNum[(int)eCategory] = 0;
        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.Set_Category(eCategory);
            dlg.Set_MailCount();
        }
    }

    /// <summary>
    /// The unread war reports, as the war history has them now.
    /// </summary>
    public void SetWarHistoryCount(int i32WarHistoryCount)
    {
        m_MailNum[(int)eMAIL_CATEGORY_TYPE.War] = i32WarHistoryCount;
    }

    /// <summary>
    /// The mailbox opened on its war reports: the page of mails it asks as it opens is not shown
    /// over them when it comes.
    /// </summary>
    public void Open_WarList()
    {
        MailBox_Dlg dlg = UIMgr.Instance.Open<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null)
        {
            m_eListCategory = eMAIL_CATEGORY_TYPE.War;
            dlg.Set_Category(eMAIL_CATEGORY_TYPE.War);
        }
    }

    public eMAIL_CATEGORY_TYPE Get_ListCategory()
    {
        return m_eListCategory;
    }

    public void SetSendLimit(int i32SendMailCount, long i64LimitTime)
    {
        m_i32SendMailCount = i32SendMailCount;
        m_i64SendLimitTime = i64LimitTime;
        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.Update_MailLimitInfo_UI(i32SendMailCount);
        }
    }

    private MAILBOX_INFO FindMail(long i64MailID)
    {
        foreach (MAILBOX_INFO mailboxinfo in m_MailBoxList)
        {
            if (mailboxinfo.i64MailID == i64MailID)
            {
                return mailboxinfo;
            }
        }
        return null;
    }

    #endregion
}
