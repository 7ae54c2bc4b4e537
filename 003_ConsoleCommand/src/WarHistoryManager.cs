/*
 * Keeps the client's copy of the war history mailbox and runs the requests and dialogs around it.
 * Titles, detail entries and soldier entries are appended from outside through add_title,
 * add_detail and add_soldier_detail. The Send_ methods build request packets, and most of them
 * show the loading spinner. The Show_ methods open the matching dialog and hand it the entries
 * that carry the requested history id. Read state is changed locally by set_read and set_all_read,
 * which refresh an existing mailbox dialog. The three soldier requests clear the shared soldier
 * list when sent, so Show_WAR_HISTORY_SOLDIER_DETAIL sees only entries added after the latest of
 * them.
 */
using System.Collections.Generic;

public class WarHistoryManager : NrTSingleton<WarHistoryManager>
{
    /// <summary>
    /// Holds one title per history record, carrying WarHistoryID, HistoryType and the IsRead flag
    /// used for the unread count.
    /// </summary>
    private List<Protocol.Plugin.Define.WAR_HISTORY_LIST> m_title_list = new List<Protocol.Plugin.Define.WAR_HISTORY_LIST>();
    /// <summary>
    /// Detail entries from every requested record accumulate here until clear_all, which is why
    /// Show_WAR_HISTORY_INFO filters them by id.
    /// </summary>
    private List<Protocol.Plugin.Define.WAR_HISTORY_INFO> m_detail_list = new List<Protocol.Plugin.Define.WAR_HISTORY_INFO>();
    /// <summary>
    /// Shared by the war, resource and enthrone soldier requests; each of those Send_ methods
    /// empties it.
    /// </summary>
    private List<Protocol.Plugin.Define.WAR_HISTORY_SOLDIER> m_soldier_detail_list = new List<Protocol.Plugin.Define.WAR_HISTORY_SOLDIER>();

    /// <summary>
    /// Construction is private; the manager is reached through its NrTSingleton base, like the
    /// other managers used here.
    /// </summary>
    private WarHistoryManager() { }

    public bool Initialize()
    {
        // Needs no setup and reports success unconditionally.
        return true;
    }

    public void clear_all()
    {
        m_title_list.Clear();
        m_detail_list.Clear();
        m_soldier_detail_list.Clear();
    }

    public void add_title(Protocol.Plugin.Define.WAR_HISTORY_LIST _info)
    {
        m_title_list.Add(_info);
    }

    public void del_title(long _war_history_id)
    {
        // Removes only the first non-null title with this id and stops; an unknown id leaves the
        // list unchanged.
        for (int i = 0; i < m_title_list.Count; ++i)
        {
            Protocol.Plugin.Define.WAR_HISTORY_LIST temp = m_title_list[i];
            if (temp != null && temp.WarHistoryID == _war_history_id)
            {
                m_title_list.Remove(temp);
                break;
            }
        }
    }

    public void add_detail(Protocol.Plugin.Define.WAR_HISTORY_INFO _info)
    {
        m_detail_list.Add(_info);
    }

    public void add_soldier_detail(Protocol.Plugin.Define.WAR_HISTORY_SOLDIER _info)
    {
        m_soldier_detail_list.Add(_info);
    }

    public int get_title_total_count()
    {
        return m_title_list.Count;
    }

    /// <summary>
    /// Both list getters return the stored lists themselves, so a caller that changes a returned
    /// list changes the manager's state.
    /// </summary>
    public List<Protocol.Plugin.Define.WAR_HISTORY_LIST> get_title_list()
    {
        return m_title_list;
    }

    public List<Protocol.Plugin.Define.WAR_HISTORY_INFO> get_detail_list()
    {
        return m_detail_list;
    }

    /// <summary>
    /// Returns the highest WarHistoryID among the titles, or 0 when there are none; for ids 5, 12
    /// and 9 it returns 12. The delete-all and read-all requests send this value as their cutoff.
    /// </summary>
    private long get_latest_war_history_id()
    {
        long id = 0;
        int count = m_title_list.Count;
        for (int i = 0; i < count; ++i)
        {
            if (m_title_list[i].WarHistoryID > id)
            {
                id = m_title_list[i].WarHistoryID;
            }
        }

        return id;
    }

    public void set_read(long _warhistoryid)
    {
        // Only the first title with the id is marked read.
        foreach (Protocol.Plugin.Define.WAR_HISTORY_LIST title in m_title_list)
        {
            if (title.WarHistoryID == _warhistoryid)
            {
                title.IsRead = (byte)Protocol.Plugin.Define.WAR_HISTORY_ISREAD.READ;
                break;
            }
        }

        // Uses Get rather than Open, so the mailbox dialog is refreshed only if it already exists;
        // the refresh runs even when no title matched.
        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.Refresh_Page();
        }
    }

    public void set_all_read(long _latest_war_history_id)
    {
        // Marks every title whose id is at or below the cutoff. With a cutoff of 12, titles 5 and
        // 12 become read, while a later title 15 keeps its flag.
        foreach (Protocol.Plugin.Define.WAR_HISTORY_LIST title in m_title_list)
        {
            if (title.WarHistoryID <= _latest_war_history_id)
            {
                title.IsRead = (byte)Protocol.Plugin.Define.WAR_HISTORY_ISREAD.READ;
            }
        }

        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.Refresh_Page();
        }
    }

    public int get_unread_count()
    {
        int count = 0;
        // Counts only titles whose flag equals NOT_READ; any other byte value counts as read here.
        foreach (Protocol.Plugin.Define.WAR_HISTORY_LIST title in m_title_list)
        {
            if (title.IsRead == (byte)Protocol.Plugin.Define.WAR_HISTORY_ISREAD.NOT_READ)
            {
                ++count;
            }
        }

        return count;
    }

    ///////////////////////////////////////////////////////
    // Sender

    public void Send_GS_WAR_HISTORY_LIST_REQ()
    {
        PROTOCOL.GAME.GS_WAR_HISTORY_LIST_REQ SendPacket = new PROTOCOL.GAME.GS_WAR_HISTORY_LIST_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WAR_HISTORY_LIST_REQ, SendPacket);

        // The spinner is turned on after the request is sent; nothing in this class turns it off.
        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    public void Send_GS_WAR_HISTORY_INFO_REQ(Protocol.Plugin.Define.WAR_HISTORY_LIST _info)
    {
        // The request packet depends on the record's HistoryType: attack, resource and enthrone
        // requests also carry the type, while hospital and scout requests send only the id. A type
        // with no case sends nothing, though the spinner below is still shown.
        switch (_info.HistoryType)
        {
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.ATTACK:
                {
                    PROTOCOL.GAME.GS_WAR_HISTORY_INFO_REQ SendPacket = new PROTOCOL.GAME.GS_WAR_HISTORY_INFO_REQ();
                    SendPacket.war_history_id = _info.WarHistoryID;
                    SendPacket.HistoryType = _info.HistoryType;
                    PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WAR_HISTORY_INFO_REQ, SendPacket);
                }
                break;
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.HOSPITAL:
                {
                    PROTOCOL.GAME.GS_HOSPITAL_FULL_INFO_REQ SendPacket = new PROTOCOL.GAME.GS_HOSPITAL_FULL_INFO_REQ();
                    SendPacket.war_history_id = _info.WarHistoryID;
                    PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_HOSPITAL_FULL_INFO_REQ, SendPacket);
                }
                break;
            // These four history types share the scout request, and the four try/check types below
            // share the scout-try request.
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.KNOW_TARGET_HISTORY:
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.EVENTSCOUT_HISTORY:
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.SCOUT_HISTORY:
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.CAMP:
                {
                    PROTOCOL.GAME.GS_SCOUT_HISTORY_REQ SendPacket = new PROTOCOL.GAME.GS_SCOUT_HISTORY_REQ();
                    SendPacket.war_history_id = _info.WarHistoryID;
                    PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_SCOUT_HISTORY_REQ, SendPacket);
                }
                break;
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.KNOW_TARGET_HISTORY_TRY:
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.EVENTSCOUT_HISTORY_TRY:
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.SCOUT_HISTORY_TRY:
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.CAMP_CHECK:
                {
                    PROTOCOL.GAME.GS_SCOUT_TRY_HISTORY_REQ SendPacket = new PROTOCOL.GAME.GS_SCOUT_TRY_HISTORY_REQ();
                    SendPacket.war_history_id = _info.WarHistoryID;
                    PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_SCOUT_TRY_HISTORY_REQ, SendPacket);
                }
                break;
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.RESOURCE:
                {
                    PROTOCOL.GAME.GS_WARRESOURCE_HISTORY_INFO_REQ SendPacket = new PROTOCOL.GAME.GS_WARRESOURCE_HISTORY_INFO_REQ();
                    SendPacket.war_history_id = _info.WarHistoryID;
                    SendPacket.HistoryType = _info.HistoryType;
                    PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WARRESOURCE_HISTORY_INFO_REQ, SendPacket);
                }
                break;
            case (byte)Protocol.Plugin.Define.WAR_HISTORY_TYPE.ENTHRONE:
                {
                    PROTOCOL.GAME.GS_WARENTHRONE_HISTORY_INFO_REQ SendPacket = new PROTOCOL.GAME.GS_WARENTHRONE_HISTORY_INFO_REQ();
                    SendPacket.war_history_id = _info.WarHistoryID;
                    SendPacket.HistoryType = _info.HistoryType;
                    PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WARENTHRONE_HISTORY_INFO_REQ, SendPacket);
                }
                break;
        }

        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    public void Send_GS_WAR_HISTORY_SOLDIER_REQ(long _war_id)
    {
        PROTOCOL.GAME.GS_WAR_HISTORY_SOLDIER_REQ SendPacket = new PROTOCOL.GAME.GS_WAR_HISTORY_SOLDIER_REQ();
        SendPacket.war_history_id = _war_id;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WAR_HISTORY_SOLDIER_REQ, SendPacket);

        // The soldier list is emptied right after sending, so entries added later through
        // add_soldier_detail are the ones the soldier dialog filters.
        m_soldier_detail_list.Clear();

        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    public void Send_GS_WARRESOURCE_HISTORY_SOLDIER_REQ(long _war_id)
    {
        PROTOCOL.GAME.GS_WARRESOURCE_HISTORY_SOLDIER_REQ SendPacket = new PROTOCOL.GAME.GS_WARRESOURCE_HISTORY_SOLDIER_REQ();
        SendPacket.war_history_id = _war_id;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WARRESOURCE_HISTORY_SOLDIER_REQ, SendPacket);

        // This is the same shared list as in the war soldier request, so soldier requests of
        // different kinds replace each other's entries.
        m_soldier_detail_list.Clear();

        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    public void Send_GS_WARENTHRONE_HISTORY_SOLDIER_REQ(long _war_id)
    {
        PROTOCOL.GAME.GS_WARENTHRONE_HISTORY_SOLDIER_REQ SendPacket = new PROTOCOL.GAME.GS_WARENTHRONE_HISTORY_SOLDIER_REQ();
        SendPacket.war_history_id = _war_id;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WARENTHRONE_HISTORY_SOLDIER_REQ, SendPacket);

        m_soldier_detail_list.Clear();

        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    public void Send_GS_WAR_HISTORY_DELETE_REQ(long _war_id)
    {
        PROTOCOL.GAME.GS_WAR_HISTORY_DELETE_REQ SendPacket = new PROTOCOL.GAME.GS_WAR_HISTORY_DELETE_REQ();
        SendPacket.war_history_id = _war_id;
        // Only the request is sent; the title stays in the local list until del_title removes it.
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WAR_HISTORY_DELETE_REQ, SendPacket);

        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    public void Send_GS_WAR_HISTORY_DELETE_ALL_REQ()
    {
        PROTOCOL.GAME.GS_WAR_HISTORY_DELETE_ALL_REQ SendPacket = new PROTOCOL.GAME.GS_WAR_HISTORY_DELETE_ALL_REQ();
        // Sends the highest known id as the cutoff; the local lists are not cleared here and no
        // spinner is shown.
        SendPacket.latest_war_history_id = get_latest_war_history_id();
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WAR_HISTORY_DELETE_ALL_REQ, SendPacket);
    }

    public void Send_GS_WAR_HISTORY_READ_ALL_REQ()
    {
        // Skipped when nothing is unread. Local flags are not changed here; set_all_read does that
        // with a cutoff.
        if (get_unread_count() > 0)
        {
            PROTOCOL.GAME.GS_WAR_HISTORY_READ_ALL_REQ SendPacket = new PROTOCOL.GAME.GS_WAR_HISTORY_READ_ALL_REQ();
            SendPacket.latest_war_history_id = get_latest_war_history_id();
            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WAR_HISTORY_READ_ALL_REQ, SendPacket);
        }
    }

    ///////////////////////////////////////////////////////
    // Result 화면 표시

    public void Show_WAR_HISTORY_INFO(long _war_history_id)
    {
        // Scans every stored detail entry with this history id. One entry can fill more than one
        // slot, for example the player's own entry when it is also a leader. ShowInfo runs even
        // when no entry matched.
        WarHistory_Dlg dlg = UIMgr.Instance.Open<WarHistory_Dlg>(G_ID.WARHISTORY_DLG, string.Empty);
        if (dlg != null)
        {
            for (int i = 0; i < m_detail_list.Count; ++i)
            {
                Protocol.Plugin.Define.WAR_HISTORY_INFO infotemp = m_detail_list[i];
                if (infotemp == null)
                    continue;
                if (infotemp.WarHistoryID != _war_history_id)
                    continue;

                if (infotemp.CharID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
                {
                    dlg.SetData_Me(infotemp);
                }

                // Leader slots are chosen by the IsLeader and IsAttack flags; an entry that is
                // neither the player's nor a leader is not passed to the dialog.
                if (infotemp.IsLeader == (byte)Protocol.Plugin.Define.WAR_HISTORY_LEADER.LEADER && infotemp.IsAttack == (byte)Protocol.Plugin.Define.WAR_HISTORY_ISATTACK.DEFENCE)
                {
                    dlg.SetData_DefLeader(infotemp);
                }

                if (infotemp.IsLeader == (byte)Protocol.Plugin.Define.WAR_HISTORY_LEADER.LEADER && infotemp.IsAttack == (byte)Protocol.Plugin.Define.WAR_HISTORY_ISATTACK.ATTACK)
                {
                    dlg.SetData_AttLeader(infotemp);
                }
            }

            dlg.ShowInfo();
        }
    }

    public void Show_WAR_HISTORY_SOLDIER_DETAIL(long _war_id)
    {
        WarHistory_SolDetail_Dlg dlg = UIMgr.Instance.Open<WarHistory_SolDetail_Dlg>(G_ID.WARHISTORY_SOLDETAIL_DLG, string.Empty);
        if (dlg != null)
        {
            for (int i = 0; i < m_soldier_detail_list.Count; ++i)
            {
                Protocol.Plugin.Define.WAR_HISTORY_SOLDIER temp = m_soldier_detail_list[i];
                if (temp == null)
                    continue;
                if (temp.WarHistoryID != _war_id)
                    continue;

                // Only IsAttack equal to ATTACK goes to the attack side; every other value is
                // treated as defense.
                if (temp.IsAttack == (byte)Protocol.Plugin.Define.WAR_HISTORY_ISATTACK.ATTACK)
                {
                    dlg.AddAttackSol(temp);
                }
                else
                {
                    dlg.AddDefenseSol(temp);
                }
            }
            dlg.ShowInfo();
        }
    }

    public void Show_WARRESOURCE_HISTORY_INFO(long _war_history_id, Protocol.Plugin.Define.WARRESOURCE_HISTORY_INFO[] infos)
    {
        WarResourceHistory_Dlg dlg = UIMgr.Instance.Open<WarResourceHistory_Dlg>(G_ID.WARHISTORY_RESOURCE_DLG, string.Empty);
        if (dlg != null)
        {
            // Entries come in as an argument rather than from the stored lists. Among those with
            // the matching id, the player's entry goes to SetData_Me and every other entry goes to
            // SetData_Enemy.
            for (int i = 0; i < infos.Length; ++i)
            {
                Protocol.Plugin.Define.WARRESOURCE_HISTORY_INFO infotemp = infos[i];
                if (infotemp == null)
                    continue;
                if (infotemp.WarHistoryID != _war_history_id)
                    continue;

                if (infotemp.CharID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
                {
                    dlg.SetData_Me(infotemp);
                }
                else
                {
                    dlg.SetData_Enemy(infotemp);
                }
            }

            dlg.ShowInfo();
        }
    }

    public void Show_WARENTHRONE_HISTORY_INFO(long _war_history_id, Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO[] infos)
    {
        WarEnthroneHistory_Dlg dlg = UIMgr.Instance.Open<WarEnthroneHistory_Dlg>(G_ID.WARHISTORY_ENTHRONE_DLG, string.Empty);
        if (dlg != null)
        {
            // Applies the same slot rules as Show_WAR_HISTORY_INFO, but to the passed array.
            for (int i = 0; i < infos.Length; ++i)
            {
                Protocol.Plugin.Define.WARENTHRONE_HISTORY_INFO infotemp = infos[i];
                if (infotemp == null)
                    continue;
                if (infotemp.WarHistoryID != _war_history_id)
                    continue;

                if (infotemp.CharID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
                {
                    dlg.SetData_Me(infotemp);
                }

                if (infotemp.IsLeader == (byte)Protocol.Plugin.Define.WAR_HISTORY_LEADER.LEADER && infotemp.IsAttack == (byte)Protocol.Plugin.Define.WAR_HISTORY_ISATTACK.DEFENCE)
                {
                    dlg.SetData_DefLeader(infotemp);
                }

                if (infotemp.IsLeader == (byte)Protocol.Plugin.Define.WAR_HISTORY_LEADER.LEADER && infotemp.IsAttack == (byte)Protocol.Plugin.Define.WAR_HISTORY_ISATTACK.ATTACK)
                {
                    dlg.SetData_AttLeader(infotemp);
                }
            }

            dlg.ShowInfo();
        }
    }

    public void Show_HOSPITAL_FULL_HISTORY(Protocol.Plugin.Define.HOSPITAL_FULL_HISTORY_SOLDIER[] _infos)
    {
        WarHistory_HospitalFull_Dlg dlg = UIMgr.Instance.Open<WarHistory_HospitalFull_Dlg>(G_ID.WARHISTORY_HOSPITAL_FULL_DLG, string.Empty);
        if (dlg != null)
        {
            // There is no id filter here: the dialog's list is cleared and then every element of
            // the array is added.
            dlg.ClearSoldierList();

            for (int i = 0; i < _infos.Length; ++i)
            {
                dlg.AddSoldierList(_infos[i]);
            }

            dlg.ShowInfo();
        }
    }

    public void Show_SCOUT_HISTORY(Protocol.Plugin.Define.SCOUT_HISTORY_INFO _info, Protocol.Plugin.Define.SOLDIER_INFO[] _soldiers)
    {
        WarHistory_Scout_Dlg dlg = UIMgr.Instance.Open<WarHistory_Scout_Dlg>(G_ID.WARHISTORY_SCOUT_DLG, string.Empty);
        if (dlg != null)
        {
            // The record and its soldiers go to the dialog in one call before ShowInfo.
            dlg.SetInfo(_info, _soldiers);
            dlg.ShowInfo();
        }
    }

    public void Show_SCOUT_TRY_HISTORY(Protocol.Plugin.Define.SCOUT_TRY_HISTORY_INFO _info)
    {
        // Uses Get, so the try history reaches the mailbox dialog only if that dialog already
        // exists; otherwise the data is dropped.
        MailBox_Dlg dlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.Show_SCOUT_TRY_HISTORY(_info);
        }
    }
}
