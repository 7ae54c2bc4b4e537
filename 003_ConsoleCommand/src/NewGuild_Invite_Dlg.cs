/*
 * Lets a guild member browse or search players and send them guild invites. OnInitData asks
 * NewGuildManager to request the invite list. Set_Data then fills the scroll view from the
 * manager's list, skips players the manager reports as already invited, and orders the rest by
 * military point, highest first; Set_Search_Data replaces the whole view with a single search
 * result. The scroll view calls SetInviteInfo to fill each row and attach that row's invite data.
 * The search and invite buttons send packets and show the loading spinner.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Protocol.Plugin;
using PROTOCOL;

public class NewGuild_Invite_Dlg : Form
{
    private UITextButton m_BT_Close;
    private UITextButton m_BT_SearchUser;
    private UIInput m_TF_SearchInviteUser;
    private BindScrollView m_NLB_InviteList;

    private List<Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO> m_InviteListInfo = new List<Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO>();

    /// <summary>
    /// Names of the row elements; SetInviteInfo looks these elements up by the same names as
    /// strings.
    /// </summary>
    public enum E_LISTBOX_TYPE
    {
        DT_EpListBG = 0,
        BT_EpBT = 1,
        DT_Portrait = 2,
        La_PlayerName = 3,
        La_Player_Power = 4,
        DT_Icon = 5,
        La_UserLv = 6,
        BT_Invite = 7,
        DT_MG = 8,
        La_PlayerName_MG = 9,
    }

    /// <summary>
    /// Per-row payload attached to the invite button: the target's ID and a 21-char copy of the
    /// name, which OnClick_Invite reads back.
    /// </summary>
    private class cBtnData
    {
        public long i64CharID;
        public char[] szCharName = new char[21];
        public cBtnData()
        {
        }
    }

    /// <summary>
    /// Filename validation limits which characters can be typed into the search box. The scroll
    /// view is initialised at the container's depth on the GUI layer and calls SetInviteInfo
    /// through OnChange.
    /// </summary>
    public override void OnInitComponent()
    {
        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_SearchUser = GetControl<UITextButton>("BT_SearchUser");
        m_TF_SearchInviteUser = GetControl<UIInput>("TF_WriteUserName");
        m_TF_SearchInviteUser.validation = UIInput.Validation.Filename;
        m_TF_SearchInviteUser.value = string.Empty;
        
        m_NLB_InviteList = GetControl<BindScrollView>("NLB_InviteMemberList");
        m_NLB_InviteList.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        m_NLB_InviteList.OnChange += SetInviteInfo;

        Bind_Event();
    }

    public override void OnInitData()
    {
        NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_INVITELIST_GET_REQ();
    }

    public override void OnShow()
    {
        // Keeps the scroll view's depth equal to the container's each time the form is shown.
        m_NLB_InviteList.depth = container.depth;
    }

    public override void OnHide()
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
    }

    public override void OnRefresh()
    {
    }

    void Bind_Event()
    {
        m_BT_Close.Click = OnClick_Close;
        m_BT_SearchUser.Click = OnClick_SearchInviteUser;
    }

    public void Clear_Data()
    {
        m_NLB_InviteList.Clear();
        m_InviteListInfo.Clear();
        m_NLB_InviteList.Repostiion();
    }

    /// <summary>
    /// 특정 유저 검색
    /// </summary>
    /// <param name="data"></param>
    public void Set_Search_Data(Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO data)
    {
        // Replaces any listed players with only the search result.
        m_NLB_InviteList.Clear();
        m_InviteListInfo.Clear();
        m_NLB_InviteList.AddItem(data);
        m_NLB_InviteList.Repostiion();
    }

    /// <summary>
    /// 전체 유저 리스트 생성
    /// </summary>
    public void Set_Data()
    {
        m_NLB_InviteList.Clear();
        m_InviteListInfo.Clear();
        
        // Copies the manager's dictionary values into m_InviteListInfo before sorting, so the
        // dictionary itself is left untouched.
        Dictionary<long, Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO> val = NrTSingleton<NewGuildManager>.Instance.GetInviteList();
        foreach (var item in val.Values)
        {
            // 땡겨온 애들 빼주기
            if (NrTSingleton<NewGuildManager>.Instance.IsInvitedUser(item.i64CID))
                continue;

            m_InviteListInfo.Add(item);
        }

        // MilitaryPoint 순위 정렬
        m_InviteListInfo.Sort(Sort_MilitaryPoint);

        for (int i = 0; i < m_InviteListInfo.Count; i++)
        {
            m_NLB_InviteList.AddItem(m_InviteListInfo[i]);
        }

        m_NLB_InviteList.Repostiion();
    }

    /// <summary>
    /// Called by the scroll view for an item; _data is the object that was passed to AddItem.
    /// </summary>
    private void SetInviteInfo(LoopBaseItem _item, object _data)
    {
        Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO _info = (Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO)_data;

        string _charName = string.Format("{0}",TKString.NEWString(_info.szCharName));
        string _militaryPoint = string.Format("{0:N0}",_info.i64MilitaryPoint);
        string _lv = string.Format("{0:N0}",_info.i32GovernmentLevel);

        string _btnText = NrTSingleton<TableText>.Instance.GetTextByInterface("2200");

        UILabel _laPower = _item.Get<UILabel>("La_Player_Power");
        UILabel _laSubJobNormal = _item.Get<UILabel>("La_PlayerName");
        UILabel _laSubJobMG = _item.Get<UILabel>("La_PlayerName_MG");
        UISprite _dtJobMG = _item.Get<UISprite>("DT_MG");

        // A player with a job gets a job-colored name in the MG label and a job grade sprite; any
        // other player gets the plain label and the sprite is hidden. Both branches set both
        // labels and the sprite's visibility, so nothing carries over if the item showed another
        // player before.
        if (NrTSingleton<MGMGManager>.Instance.HasJob(_info.i16JobID, _info.i64CID))
        {
            _charName = NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor(_info.i64CID,_charName, _info.i16JobID, false);

            _laSubJobNormal.text = string.Empty;
            _laSubJobMG.text = _charName;

            _dtJobMG.gameObject.SetActive(true);
            _dtJobMG.spriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(_info.i16JobID, _info.i64CID);
        }
        else
        {
            _laSubJobNormal.text = _charName;
            _laSubJobMG.text = string.Empty;

            _dtJobMG.gameObject.SetActive(false); 
        }
        
        _laPower.text = _militaryPoint;
        _item.Get<UILabel>("La_UserLv").text = _lv;

        // A positive portrait kind selects a character portrait; otherwise the nation portrait for
        // the player's country is used. If neither is found, the item's texture is left unchanged.
        Texture2D _tex = null;
        // PortraitKind
        if (_info.i32PortraitKind > 0)
            _tex = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(_info.i32PortraitKind, eCHAR_IMG_TYPE.PORTRAIT);
        else
            _tex = Common_General.GetNationGeneralPortrait((Protocol.Plugin.Define.eCOUNTRY)_info.byCountry);

        if (_tex != null)
            _item.Get<UITexture>("DT_Portrait").mainTexture = _tex;

        // A new payload is built on every fill, so each button sends the player it currently
        // shows.
        cBtnData cbtndata = new cBtnData();
        cbtndata.i64CharID = _info.i64CID;
        TKString.CharChar(_info.szCharName, ref cbtndata.szCharName);
        UITextButton _BT_Invite = _item.Get<UITextButton>("BT_Invite",cbtndata,OnClick_Invite);        
        _BT_Invite.Init_Label(_btnText);


    }

    /// <summary>
    /// Sorts highest first: a=500 and b=300 returns -1, so a comes first; equal points return 0.
    /// </summary>
    public int Sort_MilitaryPoint(Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO a, Protocol.Plugin.Define.NEWGUILD_INVITE_LIST_INFO b)
    {
        if (a.i64MilitaryPoint > b.i64MilitaryPoint)
            return -1;
        else if (a.i64MilitaryPoint == b.i64MilitaryPoint)
            return 0;
        else
            return 1;
    }
    
    #region OnClick
    void OnClick_Close(UITextButton obj)
    {
        Close();
    }

    /// <summary>
    /// An empty search box sends nothing. Otherwise the typed name is copied into the request's
    /// char field and sent, and the spinner shows until a reply arrives.
    /// </summary>
    void OnClick_SearchInviteUser(UITextButton obj)
    {
        string _inviteUserName = m_TF_SearchInviteUser.value;
        if (string.IsNullOrEmpty(_inviteUserName)) return;
        GS_NEWGUILD_INVITE_SEARCH_REQ _data = new GS_NEWGUILD_INVITE_SEARCH_REQ();
        TKString.StringChar(_inviteUserName, ref _data.szCharName);

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.PACKET_NEWGUILD_INVITE_SEARCH_REQ, _data);
        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    void OnClick_Invite(UITextButton obj)
    {
        // A button without a payload sends nothing.
        cBtnData _data = (cBtnData)obj.data;
        if (_data == null) return;

        GS_NEWGUILD_INVITE_REQ recvdata = new GS_NEWGUILD_INVITE_REQ();
        recvdata.i64TargetCID = _data.i64CharID;
        TKString.CharChar(_data.szCharName, ref recvdata.szCharName);

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.PACKET_NEWGUILD_INVITE_REQ, recvdata);
        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }
    #endregion

}
