/*
 * Shows a capital NPC castle on the world map. World_Npc_Castle_SubDlg.Create builds this class
 * when the castle type is AMALL_CASTLE. CreateControl instantiates the castle prefab under the
 * world main dialog, binds its widgets by name and reparents them under DT_World_User_Base, so
 * SetPos on that base moves them all. SetData stores the unit and table data. When the dialog is
 * in use, SetData also fills in the names, the guild, the protect effect, the guild area and the
 * position. UpdateNpcCastle refreshes the countdown labels on each call. UseOn and UseOff toggle
 * visibility, and UseOff also removes the protect effects collected in effectList.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol.Plugin.Define;

public class World_Npc_CapitalCastle_SubDlg : World_Npc_Castle_SubDlg
{    
    // 수호석
    UISprite DT_NpcName;
    UILabel La_GuildName;
    UILabel La_NpcName;
    UITexture DT_GuildFlag;
    UISprite DT_TimeBG;
    UILabel La_TimeExplain;
    UILabel La_Time;
    UILabel La_CastleName;
    World_GuildArea guildArea = null;

    /// <summary>
    /// Effects added by SetProtect through AddEffect; UseOff removes each one by its instant-effect
    /// key and then clears the list.
    /// </summary>
    public List<BaseEffect> effectList = new List<BaseEffect>();

    public World_Npc_CapitalCastle_SubDlg()
    {
    }

    /// <summary>
    /// The time widgets and La_CastleName are not switched on here; UpdateNpcEventTime decides
    /// whether they show.
    /// </summary>
    public override void UseOn()
    {
        bUse = true;

        DT_World_User_Base.gameObject.SetActive(true);
        DT_Castle.gameObject.SetActive(true);
        BT_Castle.gameObject.SetActive(true);
        DT_NpcName.gameObject.SetActive(true);
        La_NpcName.gameObject.SetActive(true);
        La_GuildName.gameObject.SetActive(true);
        DT_GuildFlag.gameObject.SetActive(true);
    }

    public override void UseOff()
    {
        bUse = false;
        // Clearing this flag together with bUse lets the slot be treated as fresh when it is used
        // again.
        bIsAlreadyExist = false;

        // 외성
        DT_World_User_Base.gameObject.SetActive(false);
        DT_Castle.gameObject.SetActive(false);
        BT_Castle.gameObject.SetActive(false);



        // 수호석
        DT_NpcName.gameObject.SetActive(false);
        La_NpcName.gameObject.SetActive(false);
        La_GuildName.gameObject.SetActive(false);
        DT_GuildFlag.gameObject.SetActive(false);
        DT_TimeBG.gameObject.SetActive(false);
        La_TimeExplain.gameObject.SetActive(false);
        La_Time.gameObject.SetActive(false);
        La_CastleName.gameObject.SetActive(false);

        // Null entries are skipped; the list is emptied afterwards, so effects are never removed
        // twice.
        for (int i = 0; i < effectList.Count; i++)
        {
            if (effectList[i] != null)
            {
                BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey());
            }
        }
        effectList.Clear();
    }

    public override void CreateControl()
    {
        //----------------------------------
        // [ 오브젝트 생성 ] 
        //----------------------------------
        string path = "World/DLG_World_NpcCastle_mobile";
        // Loads "UI/World/DLG_World_NpcCastle_mobile" from Resources and instantiates a copy for
        // this castle.
        GameObject tmp_resources = (GameObject)Resources.Load("UI/" + path);
        goDlg = GameObject.Instantiate(tmp_resources, Vector3.zero, Quaternion.identity) as GameObject;

        World_Main_Dlg worldMainDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(
            G_ID.NEW_WORLD_MAIN_DLG);

        // Passing false keeps the prefab's local layout relative to the world main dialog instead
        // of its world position.
        goDlg.transform.SetParent(worldMainDlg.transform, false);
        goDlg.transform.localScale = Vector3.one;
        dataBindContext = goDlg.GetComponent<DataBindContext>();

        DT_World_User_Base = dataBindContext.Get<UITexture>("DT_World_Npc_Base");
        DT_Castle = dataBindContext.Get<UITexture>("DT_Castle");
        // Each bound widget is reparented under the base texture, so SetPos and SetActive on the
        // base carry every widget with it.
        DT_Castle.transform.parent = DT_World_User_Base.transform;
        BT_Castle = dataBindContext.Get<UITextButton>("BT_Castle");
        BT_Castle.transform.parent = DT_World_User_Base.transform;

        DT_NpcName = dataBindContext.Get<UISprite>("DT_NpcName");
        DT_NpcName.transform.parent = DT_World_User_Base.transform;
        La_NpcName = dataBindContext.Get<UILabel>("La_NpcName");
        La_NpcName.transform.parent = DT_World_User_Base.transform;
        La_GuildName = dataBindContext.Get<UILabel>("La_GuildName");
        La_GuildName.transform.parent = DT_World_User_Base.transform;
        DT_GuildFlag = dataBindContext.Get<UITexture>("DT_GuildFlag");
        DT_GuildFlag.transform.parent = DT_World_User_Base.transform;
        DT_TimeBG = dataBindContext.Get<UISprite>("DT_TimeBG");
        DT_TimeBG.transform.parent = DT_World_User_Base.transform;
        La_TimeExplain = dataBindContext.Get<UILabel>("La_TimeExplain");
        La_TimeExplain.transform.parent = DT_World_User_Base.transform;
        La_Time = dataBindContext.Get<UILabel>("La_Time");
        La_Time.transform.parent = DT_World_User_Base.transform;
        La_CastleName = dataBindContext.Get<UILabel>("La_CastleName");
        La_CastleName.transform.parent = DT_World_User_Base.transform;

        // Labels start as a single space and the time background starts hidden until
        // UpdateNpcEventTime fills them in.
        La_CastleName.text = " ";
        La_TimeExplain.text = " ";
        La_Time.text = " ";
        DT_TimeBG.gameObject.SetActive(false);
    }

    public void AddEffect(BaseEffect effect)
    {
        if (effect != null)
            effectList.Add(effect);
    }

    public override void SetData(World_Main_Dlg _mainDlg, WORLDMAP_UNIT_INFO _unitInfo)
    {
        // Fields are stored before the bUse check, so IsChangeInfo and UpdateNpcEventTime see the
        // latest data even while the dialog is unused.
        unitId = _unitInfo.unit_id;
        worldMainDlg = _mainDlg;
        unitInfo = _unitInfo;
        npcCastleInfo = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(unitInfo.npc_info.castleIdx);

        if (bUse == false)
            return;

        if (worldMainDlg == null)
            return;

        if (unitInfo == null)
            return;

        if (npcCastleInfo == null)
            return;

        // Order matters: SetProtect and SetGuildArea read unitId and worldMainDlg, which were just
        // assigned; the position is applied last.
        SetCastleImage();
        SetUserName();
        SetProtect();
        SetGuildArea();

        // 좌표를 셋팅한다.
        Vector2 tempPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(
            unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
        SetPos(tempPos);
    }

    /// <summary>
    /// Chooses the season's bundle field; any season other than spring, summer or autumn falls
    /// through to the winter bundle.
    /// </summary>
    void SetCastleImage()
    {
        // Set Castle
        int season = NrTSingleton<SeasonManager>.Instance.GetSeason();
        string bundleName = string.Empty;

        if (season == (int)eSEASON_TYPE.SEASON_SPRING)
        {
            bundleName = npcCastleInfo.bundleSpring;
        }
        else if (season == (int)eSEASON_TYPE.SEASON_SUMMER)
        {
            bundleName = npcCastleInfo.bundleSummer;
        }
        else if (season == (int)eSEASON_TYPE.SEASON_AUTUMN)
        {
            bundleName = npcCastleInfo.bundleAutumn;
        }
        else
        {
            bundleName = npcCastleInfo.bundleWinter;
        }

        // The bundle name is the season bundle followed by the platform postfix and the asset
        // extension.
        bundleName = string.Format("{0}{1}{2}", bundleName, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
    }

    void SetUserName()
    {
        string strUserName = TKString.NEWString(unitInfo.name);
        string strBaseName = NrTSingleton<TableText>.Instance.GetText((short)npcCastleInfo.langType, npcCastleInfo.langIdx);
        // Replaces the "Lv" parameter in the table text with the castle's level; La_CastleName
        // always shows this base name.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strBaseName, strBaseName, "Lv", npcCastleInfo.lv);
        La_CastleName.text = strBaseName;
        // An empty unit name falls back to the table name for La_NpcName.
        if (strUserName != string.Empty)
        {
            La_NpcName.text = strUserName;
        }
        else
        {
            La_NpcName.text = strBaseName;
            La_NpcName.gameObject.SetActive(true);
        }

        // 길드 이름
        if (unitInfo.guild_id > 0)
        {
            string strGuild = TKString.NEWString(unitInfo.guild_name);
            string strGuildPre = TKString.NEWString(unitInfo.guild_subname);
            // With a sub name the label reads "[sub] name"; for example "AB" and "Knights" give
            // "[AB] Knights".
            if (strGuildPre != string.Empty)
            {
                strGuild = string.Format("[{0}] {1}", strGuildPre, strGuild);
            }
            La_GuildName.text = strGuild;
            La_GuildName.gameObject.SetActive(true);
        }
        else
        {
            // With no player guild, the castle's NPC guild from the table is shown; when there is
            // no guild id or no table row, both the name and the flag are hidden.
            if (npcCastleInfo.guildID > 0)
            {
                NrDataNpcGuildInfo npcGuildInfo = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(npcCastleInfo.guildID);

                if (npcGuildInfo != null)
                {
                    string strNpcName = NrTSingleton<TableText>.Instance.GetText(
                        (short)npcGuildInfo.langType, npcGuildInfo.langIdx);
                    La_GuildName.text = strNpcName;
                    La_GuildName.gameObject.SetActive(true);

                    string bundleName = string.Format("{0}{1}{2}", npcGuildInfo.guildMark,
                        TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

                    DT_GuildFlag.gameObject.SetActive(true);
                }
                else
                {
                    La_GuildName.gameObject.SetActive(false);
                    DT_GuildFlag.gameObject.SetActive(false);
                }
            }
            else
            {
                La_GuildName.gameObject.SetActive(false);
                DT_GuildFlag.gameObject.SetActive(false);
            }
        }
    }

    public override void SetProtect()
    {
        long protectTime = unitInfo.npc_info.protectTime;
        long curTime = Plugin_Common.GetCurTime();

        // The effect duration is the time left; for example protectTime 1000 and curTime 900 pass
        // 100. Each effect drawn is kept in effectList so UseOff can remove it.
        if (protectTime > curTime)
        {
            float Height = 2.4f;
            float Distance = 2.4f;

            BaseEffect effect = worldMainDlg.DrawEffect(
                EffectDefine.eEffectKind.Effect_Protect, unitId, DT_Castle, protectTime - curTime, Height, Distance, 1f);

            if (effect != null)
                AddEffect(effect);
        }
        else
        {
            // When the protection has expired, any protect effect for this unit is removed.
            worldMainDlg.RemoveEffect(EffectDefine.eEffectKind.Effect_Protect, unitId, 0);
        }
    }

    public void SetGuildArea()
    {
        // The area line is drawn only when the castle's NPC guild exists in the table, and the
        // result is kept in guildArea.
        NrDataNpcGuildInfo npcGuildInfo = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(npcCastleInfo.guildID);

        if (npcGuildInfo != null)
        {
            guildArea = worldMainDlg.DrawAreaLine(unitId, unitInfo.unit_type,
                unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY,
                npcGuildInfo.areaX, npcGuildInfo.areaY,
                npcCastleInfo.castleSize, eGuildAreaType.eGuildArea_Npc);
        }
    }

    /// <summary>
    /// Hides the base method of the same name, so a call through a base reference runs the base
    /// copy, which has the same logic. Only protect and fire end times count as a change, and a
    /// missing stored unit always counts as changed.
    /// </summary>
    public bool IsChangeInfo(WORLDMAP_UNIT_INFO _unitInfo)
    {
        if (unitInfo == null)
            return true;

        if (unitInfo.npc_info.protectTime != _unitInfo.npc_info.protectTime
            || unitInfo.npc_info.fireEndTime != _unitInfo.npc_info.fireEndTime)

            return true;

        return false;
    }

    public override void UpdateNpcCastle()
    {
        UpdateNpcEventTime();
    }


    public void UpdateNpcEventTime()
    {
        if (unitInfo == null)
            return;

        long curTime = Plugin_Common.GetCurTime();
        // A reign end time still in the future takes priority over the event end time; for example
        // reignEndTime 500, eventEndTime 800 and curTime 400 show the reign text with 100
        // remaining.
        if (unitInfo.npc_info.reignEndTime > curTime)
        {
            string timeText = " ";

            timeText = NrTSingleton<TableText>.Instance.GetTextByInterface("2587");
            La_TimeExplain.text = timeText;

            timeText = Plugin_Common.TimeToText_Detail(unitInfo.npc_info.reignEndTime - curTime);
            La_Time.text = timeText;

            La_CastleName.gameObject.SetActive(true);
            La_TimeExplain.gameObject.SetActive(true);
            La_Time.gameObject.SetActive(true);
            DT_TimeBG.gameObject.SetActive(true);
        }
        else if (unitInfo.npc_info.eventEndTime > curTime)
        {
            string timeText = " ";

            timeText = NrTSingleton<TableText>.Instance.GetTextByInterface("2586");
            La_TimeExplain.text = timeText;

            timeText = Plugin_Common.TimeToText_Detail(unitInfo.npc_info.eventEndTime - curTime);
            La_Time.text = timeText;

            La_CastleName.gameObject.SetActive(true);
            La_TimeExplain.gameObject.SetActive(true);
            La_Time.gameObject.SetActive(true);
            DT_TimeBG.gameObject.SetActive(true);
        }
        else
        {
            La_TimeExplain.text = " ";
            La_Time.text = " ";

            La_CastleName.gameObject.SetActive(false);
            La_TimeExplain.gameObject.SetActive(false);
            La_Time.gameObject.SetActive(false);
            DT_TimeBG.gameObject.SetActive(false);
        }
    }
}
