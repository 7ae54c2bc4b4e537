/*
 * Shows one war-history report: the player's side on the left, the opposing side on the right, a
 * list of reward resources, and a comment about the siege-level penalty. A caller hands over the
 * player's own record with SetData_Me and the two leader records with SetData_DefLeader and
 * SetData_AttLeader, then calls ShowInfo. ShowInfo picks which leader goes on which side from the
 * player's IsAttack flag. The display methods also store the names, character IDs, win flag and
 * enemy castle position that the Replay and Go buttons use later. The bound reward list reads its
 * counts from m_draw_info, so that field must point at the record the list was built from.
 */
using Teldetec.Framework.Stage;
using Protocol.Plugin.Define;
using System;
using UnityEngine;

public class WarHistory_Dlg : Form
{
    /// <summary>
    /// Horizontal list of reward resources. Each entry is a resource index, and SetNLBListIem looks
    /// up that index in m_draw_info.resource_num.
    /// </summary>
    private BindScrollView m_NLB_ListItem;

    private UITextButton m_BT_Close;

    private UILabel m_La_Day;

    private UILabel m_La_Time;

    private UITextButton m_BT_Detail;

    private UILabel m_La_BRInfo;

    private UILabel m_Label_Comment01;

    private UILabel m_Label_Comment02;

    private UISprite m_DrawTexture_Win;

    private UISprite m_DrawTexture_Lose;

    private UILabel m_La_WarHistoryID;

    private UITextButton m_BT_Replay;

    private UITexture m_DT_User;

    private UILabel m_La_UserName;

    private UILabel m_La_UserPosition;

    private UILabel m_La_BP_Num1;

    private UILabel m_La_Kill_Num1;

    private UILabel m_La_Injury_Num1;

    private UILabel m_La_Live_Num1;

    private UILabel m_La_Trap_Num1;

    private UILabel m_La_Dead_Num1;

    private UILabel m_Label_Role01;

    private UILabel m_La_UserGuildName;

    private UISprite m_DT_USERCASTLEBG;

    private UITexture m_DT_Enemy;

    private UILabel m_La_EnemyName;

    private UILabel m_La_EnemyPosition;

    private UILabel m_La_BP_Num2;

    private UILabel m_La_Kill_Num2;

    private UILabel m_La_Injury_Num2;

    private UILabel m_La_Live_Num2;

    private UILabel m_La_Trap_Num2;

    private UILabel m_La_Dead_Num2;

    private UILabel m_Label_Role02;

    private UILabel m_La_EnemyGuildName;

    private UITextButton m_BT_GPSGo;

    /// <summary>
    /// Record whose resource_num the reward rows read. ShowLeft_MyAlly sets it first and
    /// Set_NewListBox_Reward sets it again afterwards, so the rows bind to the record the list was
    /// built from.
    /// </summary>
    private WAR_HISTORY_INFO m_draw_info;

    private UISprite m_DT_ENEMYCASTLEBG;

    private UITextButton m_BT_Receive;

    private UITextButton m_BT_Delete;

    /// <summary>
    /// The player's own record from SetData_Me. It supplies the war history ID and time for Detail
    /// and Replay, and its IsAttack flag decides the layout in ShowInfo.
    /// </summary>
    private WAR_HISTORY_INFO m_my_info;

    /// <summary>
    /// Leader records of the defending and attacking side. ShowInfo reads GovernmentLevel from both
    /// directly, so both must be set before it runs.
    /// </summary>
    private WAR_HISTORY_INFO m_def_leader_info;

    private WAR_HISTORY_INFO m_att_leader_info;

    /// <summary>
    /// Win flag of the left-hand record, set in ShowLeft_MyAlly and passed to the replay dialog.
    /// </summary>
    private bool m_bWin = true;

    /// <summary>
    /// Name and character ID of each side, captured while the two halves are drawn and later handed
    /// to the replay dialog.
    /// </summary>
    private string m_EnemyName = string.Empty;

    private long m_MyCid;

    private string m_MyName = string.Empty;

    private long m_EnemyCid;

    /// <summary>
    /// Finds each named child control and wires the click and list-binding handlers. The reward
    /// list is set up with the container depth and the GUI layer before items are ever added.
    /// </summary>
    public override void OnInitComponent()
    {
        base.container.isBlackBg = true;
        this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
        this.m_BT_Close.Click += new Action<UITextButton>(this.OnClick_Close);
        this.m_La_Day = base.GetControl<UILabel>("La_Day");
        this.m_La_Time = base.GetControl<UILabel>("La_Time");
        this.m_BT_Detail = base.GetControl<UITextButton>("BT_Detail");
        this.m_BT_Detail.Click += new Action<UITextButton>(this.OnClick_BT_Detail);
        this.m_La_BRInfo = base.GetControl<UILabel>("La_BRInfo");
        this.m_Label_Comment01 = base.GetControl<UILabel>("Label_Comment01");
        this.m_Label_Comment02 = base.GetControl<UILabel>("Label_Comment02");
        this.m_DrawTexture_Win = base.GetControl<UISprite>("DrawTexture_Win");
        this.m_DrawTexture_Lose = base.GetControl<UISprite>("DrawTexture_Lose");
        this.m_La_WarHistoryID = base.GetControl<UILabel>("La_WarHistoryID");
        this.m_BT_Replay = base.GetControl<UITextButton>("BT_Replay");
        // Plain assignment replaces any handler already on Replay and GPSGo, while Close and
        // Detail use += and add to what is there.
        this.m_BT_Replay.Click = new Action<UITextButton>(this.OnClick_BT_Replay);
        this.m_DT_User = base.GetControl<UITexture>("DT_User");
        this.m_La_UserName = base.GetControl<UILabel>("La_UserName");
        this.m_La_UserPosition = base.GetControl<UILabel>("La_UserPosition");
        this.m_La_BP_Num1 = base.GetControl<UILabel>("La_BP_Num1");
        this.m_La_Kill_Num1 = base.GetControl<UILabel>("La_Kill_Num1");
        this.m_La_Injury_Num1 = base.GetControl<UILabel>("La_Injury_Num1");
        this.m_La_Live_Num1 = base.GetControl<UILabel>("La_Live_Num1");
        this.m_La_Trap_Num1 = base.GetControl<UILabel>("La_Trap_Num1");
        this.m_La_Dead_Num1 = base.GetControl<UILabel>("La_Dead_Num1");
        this.m_Label_Role01 = base.GetControl<UILabel>("Label_Role01");
        this.m_La_UserGuildName = base.GetControl<UILabel>("La_UserGuildName");
        this.m_DT_USERCASTLEBG = base.GetControl<UISprite>("DT_USERCASTLEBG");
        this.m_DT_Enemy = base.GetControl<UITexture>("DT_Enemy");
        this.m_La_EnemyName = base.GetControl<UILabel>("La_EnemyName");
        this.m_La_EnemyPosition = base.GetControl<UILabel>("La_EnemyPosition");
        this.m_La_BP_Num2 = base.GetControl<UILabel>("La_BP_Num2");
        this.m_La_Kill_Num2 = base.GetControl<UILabel>("La_Kill_Num2");
        this.m_La_Injury_Num2 = base.GetControl<UILabel>("La_Injury_Num2");
        this.m_La_Live_Num2 = base.GetControl<UILabel>("La_Live_Num2");
        this.m_La_Trap_Num2 = base.GetControl<UILabel>("La_Trap_Num2");
        this.m_La_Dead_Num2 = base.GetControl<UILabel>("La_Dead_Num2");
        this.m_Label_Role02 = base.GetControl<UILabel>("Label_Role02");
        this.m_La_EnemyGuildName = base.GetControl<UILabel>("La_EnemyGuildName");
        this.m_DT_ENEMYCASTLEBG = base.GetControl<UISprite>("DT_ENEMYCASTLEBG");
        this.m_NLB_ListItem = base.GetControl<BindScrollView>("NLB_BattleReward");
        this.m_NLB_ListItem.scrollDirection = UIScrollView.Movement.Horizontal;
        this.m_NLB_ListItem.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
        this.m_NLB_ListItem.OnChange += new Action<LoopBaseItem, object>(this.SetNLBListIem);
        this.m_BT_GPSGo = base.GetControl<UITextButton>("BT_GPSGo");
        this.m_BT_GPSGo.Click = new Action<UITextButton>(this.OnClick_Go);
        this.m_BT_Receive = base.GetControl<UITextButton>("BT_Receive");
        // Receive and Delete are hidden on init and never shown again in this class; Replay
        // shows once SetData_Me gives a report of a fight that has one (Is_Replay).
        this.m_BT_Receive.gameObject.SetActive(false);
        this.m_BT_Delete = base.GetControl<UITextButton>("BT_Delete");
        this.m_BT_Delete.gameObject.SetActive(false);
        this.m_BT_Replay.gameObject.SetActive(false);
    }

    public override void OnInitData()
    {
    }

    public override void OnShow()
    {
        // Copies the container depth onto the list each time the form is shown, so the list draws
        // at the form's current depth and not only the depth seen at init.
        this.m_NLB_ListItem.depth = base.container.depth;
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

    private void OnClick_Close(UITextButton obj)
    {
        this.Close();
    }

    private void OnClick_BT_Detail(UITextButton _obj)
    {
        // Asks the manager for the soldier details of this report. m_my_info is dereferenced, so
        // SetData_Me must have run first.
        NrTSingleton<WarHistoryManager>.Instance.Send_GS_WAR_HISTORY_SOLDIER_REQ(this.m_my_info.WarHistoryID);
    }

    private void OnClick_BT_Replay(UITextButton _obj)
    {
        // Opens the replay form. When the cast gives a form, it starts the loading spinner and
        // passes the win flag, names and IDs stored by the Show methods, then the history ID and
        // time of the player's record.
        RePlaymode_Battle_Dlg replayDlg = NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(G_ID.REPLAYMODE_BATTLE_DLG) as RePlaymode_Battle_Dlg;
        if (replayDlg != null)
        {
            LoadingSpin_Dlg.Show_LoadingSpin(true);
            replayDlg.SetResultUserInfo(this.m_bWin, this.m_EnemyName, this.m_EnemyCid, this.m_MyName, this.m_MyCid);
            replayDlg.SetBattleInfo(this.m_my_info.WarHistoryID, this.m_my_info.WarTime);
        }
    }

    private void OnClick_Go(UITextButton obj)
    {
        // In the world scene the HUD's left menu moves the view and WORLDCHECK is set. In any
        // other scene BookMarkManager moves to the world map. The enemy castle position was put on
        // BookMarkManager earlier by ShowRight_EnemyAlly.
        if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.WORLD))
        {
            Hud_Dlg hudDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);
            if (hudDlg != null && hudDlg.leftMenu != null)
            {
                hudDlg.leftMenu.MoveWorld();
                NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
            }
        }
        else
        {
            NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
        }
        // After moving, closes this dialog and also the mailbox dialog when one is open.
        this.Close();
        MailBox_Dlg mailBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
        if (mailBoxDlg != null)
        {
            mailBoxDlg.Close();
        }
    }

    /// <summary>
    /// Stores the player's record and shows Replay only when Is_Replay accepts its war time.
    /// </summary>
    public void SetData_Me(WAR_HISTORY_INFO _info)
    {
        this.m_my_info = _info;
        this.m_BT_Replay.gameObject.SetActive(this.Is_Replay(_info.WarTime));
        if (NrGlobalReference.Instance.GetGMLevel() >= 220)
        {
            return;
        }
    }

    public void SetData_DefLeader(WAR_HISTORY_INFO _info)
    {
        this.m_def_leader_info = _info;
    }

    public void SetData_AttLeader(WAR_HISTORY_INFO _info)
    {
        this.m_att_leader_info = _info;
    }

    /// <summary>
    /// Fills the left half from one leader record. A null record leaves the half unchanged. The
    /// role and info text, the win or lose sprite and m_bWin all follow that record's IsAttack and
    /// IsWin flags.
    /// </summary>
    public void ShowLeft_MyAlly(WAR_HISTORY_INFO _draw_info)
    {
        if (_draw_info == null)
        {
            return;
        }
        this.m_draw_info = _draw_info;
        if (_draw_info.IsAttack == 1)
        {
            this.m_Label_Role01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1260");
            this.m_La_BRInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1263");
        }
        else
        {
            this.m_Label_Role01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1261");
            this.m_La_BRInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1262");
        }
        if (_draw_info.IsWin == 1)
        {
            this.m_DrawTexture_Win.gameObject.SetActive(true);
            this.m_DrawTexture_Lose.gameObject.SetActive(false);
            this.m_bWin = true;
        }
        else
        {
            this.m_DrawTexture_Lose.gameObject.SetActive(true);
            this.m_DrawTexture_Win.gameObject.SetActive(false);
            this.m_bWin = false;
        }
        string dayText = Plugin_Common.GetDueDatetoString(_draw_info.WarTime);
        this.m_La_Day.text = dayText;
        string timeText = Plugin_Common.GetDueDateString_HMS(_draw_info.WarTime);
        this.m_La_Time.text = timeText;
        // An attacking left side shows the portrait of the local player's own general kind, not a
        // kind from the record. A defending side loads a castle bundle chosen by GovernmentLevel
        // and the current season, then turns on the castle background.
        if (_draw_info.IsAttack == 1)
        {
            this.m_DT_User.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetGeneralCharKind(), eCHAR_IMG_TYPE.eCHAR_IMG_TYPE_PORTRAIT);
            this.m_DT_USERCASTLEBG.gameObject.SetActive(false);
        }
        else
        {
            // The bundle name joins the table path, the platform postfix and the asset extension
            // into one string.
            string bundleName = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetBundlePath(_draw_info.GovernmentLevel, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
            BundleLoadManager.Load(this.m_DT_User, bundleName, this, true);
            this.m_DT_USERCASTLEBG.gameObject.SetActive(true);
        }
        this.m_La_UserName.text = TKString.NEWString(_draw_info.CharName);
        this.m_MyCid = _draw_info.CharID;
        this.m_MyName = TKString.NEWString(_draw_info.CharName);
        string positionText = string.Empty;
        // Fills the position template's X and Y parameters with the castle coordinates.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref positionText, new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
            "X",
            _draw_info.CastlePos.m_iPosX,
            "Y",
            _draw_info.CastlePos.m_iPosY
        });
        this.m_La_UserPosition.text = positionText;
        // Negates Total_LoseBP inside the record itself. The record passed in (a leader field from
        // ShowInfo) therefore keeps the displayed sign afterwards.
        _draw_info.Total_LoseBP = _draw_info.Total_LoseBP * -1;
        this.m_La_BP_Num1.text = Plugin_Common.Number_Format((long)_draw_info.Total_LoseBP);
        this.m_La_Kill_Num1.text = Plugin_Common.Number_Format((long)_draw_info.Total_Sol_KillCnt);
        this.m_La_Injury_Num1.text = Plugin_Common.Number_Format((long)_draw_info.Total_Sol_WoundCnt);
        this.m_La_Live_Num1.text = Plugin_Common.Number_Format((long)_draw_info.Total_Sol_AliveCnt);
        this.m_La_Trap_Num1.text = Plugin_Common.Number_Format((long)_draw_info.Total_Spend_TrapCnt);
        this.m_La_Dead_Num1.text = Plugin_Common.Number_Format((long)_draw_info.Total_Sol_DeadCnt);
        // Uses the interface text for "no guild" unless i64GuildID is positive. When a sub name is
        // present the label becomes "[sub] name", e.g. sub "AB" and name "Knights" give "[AB]
        // Knights".
        string guildName = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
        if (_draw_info.i64GuildID > 0L)
        {
            guildName = TKString.NEWString(_draw_info.strGuildName);
            string guildSubName = TKString.NEWString(_draw_info.strGuildSubName);
            if (guildSubName != string.Empty)
            {
                guildName = string.Format("[{0}] {1}", guildSubName, guildName);
            }
        }
        this.m_La_UserGuildName.text = guildName;
    }

    /// <summary>
    /// Fills the right half from one leader record; a null record leaves it unchanged. Which branch
    /// resolves the name and castle bundle depends on the shape of CharName and the sign of CharID.
    /// </summary>
    public void ShowRight_EnemyAlly(WAR_HISTORY_INFO _draw_info)
    {
        if (_draw_info == null)
        {
            return;
        }
        string enemyName = TKString.NEWString(_draw_info.CharName);
        string bundleName = string.Empty;
        // A name such as "@CPU-1234" is cut to "1234". If that parses as an int, the name becomes
        // the character-kind name for 1234; otherwise the cut text is shown as is.
        if (enemyName.Contains("@CPU"))
        {
            enemyName = enemyName.Replace("@CPU-", string.Empty);
            int npcKind = 0;
            if (int.TryParse(enemyName, out npcKind))
            {
                enemyName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(npcKind);
            }
        }
        else if (_draw_info.CharID < 0L)
        {
            // A negative CharID with a name such as "15@300" is split on '@': 15 is looked up as
            // an NPC castle and 300 becomes the portrait kind. If either part fails to parse, or
            // the castle is not found, the raw name stays and no bundle is set.
            string[] nameParts = enemyName.Split(new char[]
            {
                '@'
            });
            int castleId = 0;
            int portraitKind = 0;
            if (nameParts.Length > 1)
            {
                bool parsed = false;
                if (int.TryParse(nameParts[0], out castleId) && int.TryParse(nameParts[1], out portraitKind))
                {
                    parsed = true;
                }
                if (parsed)
                {
                    NrDataNpcCastleInfo npcCastle = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(castleId);
                    if (npcCastle != null)
                    {
                        enemyName = NrTSingleton<TableText>.Instance.GetText(npcCastle.langType, npcCastle.langIdx);
                        // The castle's table text is run through ReplaceParam with its level under
                        // the "Lv" parameter.
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref enemyName, new object[]
                        {
                            enemyName,
                            "Lv",
                            npcCastle.lv
                        });
                        // The parsed values are written back into the record. Setting i64GuildID
                        // to 1 makes the guild-name step below show the NPC guild name.
                        _draw_info.i32PortraitCharKind = portraitKind;
                        bundleName = string.Format("{0}{1}{2}", npcCastle.bundleSpring, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
                        NrDataNpcGuildInfo npcGuild = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(npcCastle.guildID);
                        if (npcGuild != null)
                        {
                            _draw_info.i64GuildID = 1L;
                            _draw_info.strGuildName = TKString.StringChar(NrTSingleton<TableText>.Instance.GetText(npcGuild.langType, npcGuild.langIdx));
                        }
                    }
                }
            }
        }
        else
        {
            // For a player enemy the government level is clamped to the maximum constant before
            // the castle bundle is chosen, and the record keeps the clamped value.
            int maxLevel = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.PLAYER_GOVERNMENT_LEVEL_MAX);
            if (_draw_info.GovernmentLevel > maxLevel)
            {
                _draw_info.GovernmentLevel = maxLevel;
            }
            bundleName = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetBundlePath(_draw_info.GovernmentLevel, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        }
        if (_draw_info.IsAttack == 1)
        {
            this.m_Label_Role02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1260");
        }
        else
        {
            this.m_Label_Role02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1261");
        }
        // Only an attacking enemy gets a portrait. A defending enemy turns on the castle
        // background and loads bundleName when one was chosen.
        if (_draw_info.IsAttack == 1)
        {
            this.m_DT_Enemy.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(_draw_info.i32PortraitCharKind, eCHAR_IMG_TYPE.eCHAR_IMG_TYPE_PORTRAIT);
            this.m_DT_ENEMYCASTLEBG.gameObject.SetActive(false);
        }
        else
        {
            // When no bundle was chosen, a defending enemy's texture is not reloaded but the
            // castle background is still turned on.
            if (bundleName != string.Empty)
            {
                BundleLoadManager.Load(this.m_DT_Enemy, bundleName, this, true);
            }
            this.m_DT_ENEMYCASTLEBG.gameObject.SetActive(true);
        }
        this.m_La_EnemyName.text = enemyName;
        this.m_EnemyName = enemyName;
        this.m_EnemyCid = _draw_info.CharID;
        string positionText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref positionText, new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
            "X",
            _draw_info.CastlePos.m_iPosX,
            "Y",
            _draw_info.CastlePos.m_iPosY
        });
        this.m_La_EnemyPosition.text = positionText;
        // Stores the enemy castle coordinates on BookMarkManager, where OnClick_Go expects them.
        NrTSingleton<BookMarkManager>.Instance.POS_X = _draw_info.CastlePos.m_iPosX;
        NrTSingleton<BookMarkManager>.Instance.POS_Y = _draw_info.CastlePos.m_iPosY;
        // Negates the stored BP in place, as the left half does.
        _draw_info.Total_LoseBP = _draw_info.Total_LoseBP * -1;
        this.m_La_BP_Num2.text = Plugin_Common.Number_Format((long)_draw_info.Total_LoseBP);
        this.m_La_Kill_Num2.text = Plugin_Common.Number_Format((long)_draw_info.Total_Sol_KillCnt);
        this.m_La_Injury_Num2.text = Plugin_Common.Number_Format((long)_draw_info.Total_Sol_WoundCnt);
        this.m_La_Live_Num2.text = Plugin_Common.Number_Format((long)_draw_info.Total_Sol_AliveCnt);
        this.m_La_Trap_Num2.text = Plugin_Common.Number_Format((long)_draw_info.Total_Spend_TrapCnt);
        this.m_La_Dead_Num2.text = Plugin_Common.Number_Format((long)_draw_info.Total_Sol_DeadCnt);
        string guildName = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
        if (_draw_info.i64GuildID > 0L)
        {
            guildName = TKString.NEWString(_draw_info.strGuildName);
            string guildSubName = TKString.NEWString(_draw_info.strGuildSubName);
            if (guildSubName != string.Empty)
            {
                guildName = string.Format("[{0}] {1}", guildSubName, guildName);
            }
        }
        this.m_La_EnemyGuildName.text = guildName;
    }

    /// <summary>
    /// Does nothing when SetData_Me has not run. Otherwise it writes the history ID into its label,
    /// then draws both halves, the reward list and the penalty comment.
    /// </summary>
    public void ShowInfo()
    {
        if (this.m_my_info == null)
        {
            return;
        }
        string historyIdText = NrTSingleton<TableText>.Instance.GetTextByInterface("2704");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref historyIdText, new object[]
        {
            historyIdText,
            "num",
            this.m_my_info.WarHistoryID
        });
        this.m_La_WarHistoryID.text = historyIdText;
        // When the player attacked, the attack leader goes on the left and the reward list comes
        // from the player's own record. When defending, the defense leader is used for both. The
        // penalty comment always gets the attacker's level first and the defender's second.
        if (this.m_my_info.IsAttack == 1)
        {
            this.ShowLeft_MyAlly(this.m_att_leader_info);
            this.ShowRight_EnemyAlly(this.m_def_leader_info);
            this.Set_NewListBox_Reward(this.m_my_info);
            this.Set_SiegeLevelPenaltyComment(this.m_att_leader_info.GovernmentLevel, this.m_def_leader_info.GovernmentLevel);
        }
        else
        {
            this.ShowLeft_MyAlly(this.m_def_leader_info);
            this.ShowRight_EnemyAlly(this.m_att_leader_info);
            this.Set_NewListBox_Reward(this.m_def_leader_info);
            this.Set_SiegeLevelPenaltyComment(this.m_att_leader_info.GovernmentLevel, this.m_def_leader_info.GovernmentLevel);
        }
    }

    /// <summary>
    /// Penalty is zero when the attacker's level is not above the defender's. Below a gap of 8 it
    /// is gap times the per-level constant, and from a gap of 8 on it is the max constant. For
    /// example, attacker 12 against defender 9 gives a gap of 3, so the penalty is 3 times the
    /// per-level value.
    /// </summary>
    private void Set_SiegeLevelPenaltyComment(int int32AttLevel, int int32DefLevel)
    {
        float penalty = 0f;
        int penaltyPerLevel = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(101);
        int penaltyMax = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(102);
        if (int32AttLevel <= int32DefLevel)
        {
            penalty = 0f;
        }
        else
        {
            int levelGap = 0;
            levelGap = int32AttLevel - int32DefLevel;
            if (levelGap >= 8)
            {
                penalty = (float)penaltyMax;
            }
            else
            {
                penalty = (float)levelGap * (float)penaltyPerLevel;
            }
        }
        string comment = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref comment, new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("6036"),
            "penalty",
            penalty
        });
        this.m_Label_Comment02.text = comment;
    }

    /// <summary>
    /// Rebuilds the reward list with one entry for each resource index whose count is positive, so
    /// zero and negative counts are skipped. The list is then repositioned.
    /// </summary>
    private void Set_NewListBox_Reward(WAR_HISTORY_INFO _draw_info)
    {
        if (_draw_info == null)
        {
            return;
        }
        this.m_draw_info = _draw_info;
        this.m_NLB_ListItem.Clear();
        for (int i = 0; i < _draw_info.resource_num.Length; i++)
        {
            if (_draw_info.resource_num[i] > 0)
            {
                this.m_NLB_ListItem.AddItem(i);
            }
        }
        this.m_NLB_ListItem.Repostiion();
        // The comment is set for a defender's win, a defender's loss with an empty list, an
        // attacker's win with an empty list, and any attacker's loss. In other cases, such as a
        // defender losing with rewards, Label_Comment01 keeps its earlier text.
        if (_draw_info.IsAttack == 0)
        {
            if (_draw_info.IsWin == 1)
            {
                this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1257");
            }
            else if (_draw_info.IsWin == 0 && this.m_NLB_ListItem.loopManager.itemDatas.Count <= 0)
            {
                this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1279");
            }
        }
        else if (_draw_info.IsWin == 1 && this.m_NLB_ListItem.loopManager.itemDatas.Count <= 0)
        {
            this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1264");
        }
        else if (_draw_info.IsWin == 0)
        {
            this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1265");
        }
    }

    private void SetNLBListIem(LoopBaseItem _item, object _data)
    {
        // _data is the boxed int index given to AddItem, so it unboxes straight to the resource
        // index used for the item icon and name.
        int resourceIndex = (int)_data;
        long resource_itemunique = Plugin_Common.get_resource_itemunique(resourceIndex);
        _item.Get<UITexture>("DT_ItemIcon").mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(resource_itemunique);
        _item.Get<UILabel>("La_ItemName").text = Plugin_Common.get_resource_item_name(resourceIndex);
        // "n0" groups the digits in the current culture, e.g. 12500 shows as "x12,500" in an
        // English culture.
        _item.Get<UILabel>("La_ItemNum").text = "x" + this.m_draw_info.resource_num[resourceIndex].ToString("n0");
    }

    /// <summary>
    /// Converts the war time with GetDueDate and compares it with a fixed cutoff. An earlier year
    /// returns false and a later year returns true. Within the cutoff year, any month after the
    /// first returns true, days before the cutoff day return false, and on the cutoff day the hour
    /// must be past a fixed value.
    /// </summary>
    private bool Is_Replay(long _WarTime)
    {
        DateTime dueDate = Plugin_Common.GetDueDate(_WarTime);
        if (dueDate.Year >= 2017)
        {
            if (dueDate.Year > 2017)
            {
                return true;
            }
            if (dueDate.Month > 1)
            {
                return true;
            }
            if (dueDate.Day < 25)
            {
                return false;
            }
            if (dueDate.Day == 25 && dueDate.Hour <= 10)
            {
                return false;
            }
            return true;
        }
        return false;
    }
}
