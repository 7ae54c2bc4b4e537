/*
 * Keeps client-side menu, make-skill and result-message helpers that other code reaches only
 * through static calls or a singleton. Common_Main_Menu decides whether a menu index is shown,
 * using a level check and a territory check, and maps a clicked index to a G_ID that FormsManager
 * opens. Common_Make holds static caches: one array slot per make-skill unique, and two lists of
 * siege records that are filled by the Set_ calls, searched by castle, character kind and item
 * unique, and emptied by the Clear_ calls. Common_ResultCode turns an eRESULT plus its parameters
 * into a system message or a notify dialog, and prints the raw code for anything it does not
 * handle.
 */
using System.Collections.Generic;
public static class Common_Main_Menu
{
    public enum E_INDEX//순서는 TABLE과 일치.
    {
        NONE = 0,
        TERRITORY_ENTER,
        TERRITORY_EXIT,
        QUEST,//큐스트
        GENERAL_LIST,
        INVENTORY,//인벤토리.
        GUEST,//방문하자.
        NOTICE,//공지사항 보기 
        MAP,
        PROGRESS,
        POST,//편지함
        COMMUNITY,//커뮤니티 버튼.
        SYSTEM,
        ALL,
        MAKE,
        RECRUIT,
        PLUNDER,
        LEARN,
        BABELTOWER,
        COMMUNITY_NEW,
        END
    };

    //--------------------------------------------------------------
    public static bool Is_Menu_Print(int a_nIndex)
    {
        int nMenuKey = NrTSingleton<NrTable_Main_Menu_Manager>.Instance.Get_Key(a_nIndex);
        // 레벨 타입 메뉴는 최소 레벨과 비교
        int nType = NrTSingleton<NrTable_Main_Menu_Manager>.Instance.Get_Type(a_nIndex);
        // Only type 1 menus are level-gated; the table key fetched above is the value handed to
        // Is_Level_Min, and a failed check hides the entry before the territory rules are looked
        // at.
        if (nType == 1)
        {
            if (!NrTSingleton<NrCharacterManager>.Instance.Is_Level_Min(nMenuKey)) return false;
        }

        // Only the two territory entries are filtered here, and they exclude each other: inside a
        // territory ENTER is hidden and EXIT shown, outside the reverse. Every other index that
        // passes the level check is shown.
        switch ((E_INDEX)a_nIndex)
        {
            case E_INDEX.TERRITORY_ENTER:
                {
                    if (NrTSingleton<NrCharacterManager>.Instance.Is_Territory() == true)
                    {
                        return false;
                    }
                }
                break;
            case E_INDEX.TERRITORY_EXIT:
                {
                    if (NrTSingleton<NrCharacterManager>.Instance.Is_Territory() == false)
                    {
                        return false;
                    }
                }
                break;
        }
        return true;
    }

    //----------------------------------------------------------------
    public static void Menu_Click(int a_nIndex)
    {
        // Indices with no mapping, including TERRITORY_EXIT and PLUNDER, yield G_ID.NONE,
        // which is still passed to ShowForm.
        G_ID id = Get_GID(a_nIndex);
        // The index is turned into a form ID first, so a change of which dialog a menu opens
        // belongs in Get_GID, not here.
        NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(id);
    }

    //----------------------------------------------------------------
    private static G_ID Get_GID(int a_nIndex)
    {
        // NONE is the value returned for any index that has no case in the switch below.
        G_ID id = G_ID.NONE;
        switch ((E_INDEX)a_nIndex)
        {
            case E_INDEX.QUEST:        //--------------------------------------------------------
                {
                    id = G_ID.QUESTLIST_DLG;
                }
                break;

            case E_INDEX.GENERAL_LIST: //--------------------------------------------------------
                {
                    id = G_ID.GENERAL_BOOK_DLG;
                }
                break;

            case E_INDEX.INVENTORY:     //--------------------------------------------------------
                {
                   id = G_ID.INVENTORY_DLG;
                }
                break;

            #region MAP
            case E_INDEX.MAP:        //--------------------------------------------------------
                {
                   id = G_ID.WORLDMAP_DLG;
                }
                break;
            #endregion

            case E_INDEX.POST:   //--------------------------------------------------------
                id = G_ID.MAILBOX_DLG;
                break;

            // COMMUNITY opens the friends' community, COMMUNITY_NEW the guild.
            case E_INDEX.COMMUNITY:   //--------------------------------------------------------
                {
                    id = G_ID.COMMUNITY_DLG;
                }
                break;

            case E_INDEX.SYSTEM:    //--------------------------------------------------------
                {
                    id = G_ID.SYSTEM_MAIN_DLG;
                }
                break;

            // NOTICE shows the game's notices: the events running and announced.
            case E_INDEX.NOTICE:
                id = G_ID.EVENT_DLG;
                break;

            // PROGRESS shows how the rulers stand: the rankings.
            case E_INDEX.PROGRESS:
                id = G_ID.DLG_RANKING;
                break;

            #region RECRUIT
            case E_INDEX.RECRUIT:        //--------------------------------------------------------
                id = G_ID.PUB_DLG;
                break;
            #endregion

            case E_INDEX.TERRITORY_ENTER:
                id = G_ID.TERRITORY_CHANGE_DLG;
                break;
            #region LEARN
            case E_INDEX.LEARN:        //--------------------------------------------------------
                {
                    id = G_ID.GENERALLEARN_MAIN_DLG;
                }
                break;
            #endregion
            case E_INDEX.COMMUNITY_NEW:  //--------------------------------------------------------
                {
                    // A member's row opens the member's guild, one without a guild the guild list.
                    id = NrTSingleton<NewGuildManager>.Instance.IsExistGuild() ? G_ID.NEWGUILD_MAIN_MYGUILD_DLG : G_ID.NEWGUILD_MAIN_DLG;
                }
                break;
        }
        return id;
    }
}
public static class Common_Make
{
    public class Make_Skill
    {
        /// <summary>
        /// Set_Skill uses this value directly as the index into s_caSkill, so it must be below
        /// E_MAKE_SKILL.END (152).
        /// </summary>
        public int m_nUnique = 0; //Skill_Table.TAB.unique
        public int m_nLevel = 0;
        public long m_lExp = 0;
    };

    public class Make_Siege_Work
    {
        public long m_lCharID = 0;
        public int m_nCharKind = 0;
        public int m_nCastleID = 0;
        public long m_lProductionID = 0;
        public long m_lItemUnique = 0;
        public int m_nItemNum = 0;
        public int m_nRank = 0;
        /// <summary>
        /// Arrives as a count of seconds and is overwritten with a tick value by Set_Siege_Work.
        /// </summary>
        public long m_lCompleteTime = 0;
    };

    public class Make_Siege_Complete//로컬
    {
        public int m_nCharKind = 0;
        public int m_nCastleID = 0;
        public long m_lItemUnique = 0;
        public int m_nItemNum = 0;
        public int m_nRank = 0;
    };


    /// <summary>
    /// The values are sparse (1 to 12, then 101 to 151), and END = 152 sizes the skill array, so
    /// slots 0 to 151 exist even where no kind uses them.
    /// </summary>
    public enum E_MAKE_SKILL //Skill_Table.TAB.kind
    {
        SWORD = 1,              //검술
        SCIMITAR = 2,           //도술
        SPEAR = 3,              //창술
        BOW = 4,                //궁술
        FAN = 5,                //채술
        ARMOR = 6,              //갑주
        HELMET = 7,             //투구
        SHOES = 8,              //보투
        SHIELD = 9,             //방구
        BEAD = 10,              //염주
        ACCESSORY = 11,         //보대
        QUEST = 12,             //의뢰
        FOOD = 101,             //밥
        FOOD_QUEST = 102,       //밥의뢰
        SAUCE = 111,            //찬감
        SAUCE_QUEST = 112,      //찬감의뢰
        MEDICINE = 121,         //약재
        MEDICINE_QUEST = 122,   //약재의뢰
        NECKLACE = 131,         //목걸이(미사용)
        RING = 141,             //얼굴반지(미사용)
        BOX = 151,              //상자
        END = 152,
    };

    //---------------------------------------------------------------------
    private static Make_Skill[] s_caSkill = new Make_Skill[(int)E_MAKE_SKILL.END];
    /// <summary>
    /// Work records are appended and never replaced, so the list can hold several records with the
    /// same castle, character kind and item unique.
    /// </summary>
    private static List<Make_Siege_Work> s_lsSiegeWork = new List<Make_Siege_Work>();
    private static List<Make_Siege_Complete> s_lsSiegeComplete = new List<Make_Siege_Complete>();

    //---------------------------------------------------------------------
    private static Make_Skill Get_Skill(int a_nSkillUnique)
    {
        // An index that Is_Array_Clamp rejects against END makes this return null, so Is_Skill and
        // Get_Level report false and 0 for it instead of throwing.
        if (false == Plugin_Common.Is_Array_Clamp(a_nSkillUnique, (int)E_MAKE_SKILL.END))
        {
            return null;
        }

        return s_caSkill[a_nSkillUnique];
    }

    //---------------------------------------------------------------------
    public static void Set_Skill(Make_Skill a_cMakeSkill)
    {
        // A level of zero or less clears the slot rather than storing the record. For example, a
        // record with m_nUnique 5 and m_nLevel 0 empties slot 5, after which Is_Skill(5) is false.
        if (a_cMakeSkill.m_nLevel > 0)
        {
            s_caSkill[a_cMakeSkill.m_nUnique] = a_cMakeSkill;
        }
        else
        {
           s_caSkill[a_cMakeSkill.m_nUnique] = null;
        }
    }

    //---------------------------------------------------------------------
    public static bool Is_Skill(int a_nSkillUnique)
    {
        // True only when the slot holds a record, which Set_Skill allows only for a level above
        // zero.
        if (Get_Skill(a_nSkillUnique) != null)
        {
            return true;
        }
        return false;
    }

    //---------------------------------------------------------------------
    public static int Get_Level(int a_nSkillUnique)
    {
        // A missing skill and a cleared one both give 0 here, so callers cannot tell them apart by
        // the level alone.
        Make_Skill cSkill = Get_Skill(a_nSkillUnique);
        if (cSkill != null)
        {
            return cSkill.m_nLevel;
        }
        return 0;
    }

    //------------------------------------------------------------------------------------------------
    public static string GetItemMasterName(long itemUnique)
    {
        string itemName = string.Empty;
        return itemName;
    }
    //---------------------------------------------------------------------

    public static void Clear_Siege_Work()
    {
        // Empties the work list so that a new batch of Set_Siege_Work calls starts from nothing.
        s_lsSiegeWork.Clear();
    }

    //---------------------------------------------------------------------
    public static void Set_Siege_Work(Make_Siege_Work a_cWork)
    {
       // The conversion happens in place on the caller's object. Passing the same object twice
       // converts its time twice, so each record should be added only once.
       a_cWork.m_lCompleteTime = Plugin_Common.LossSecond_To_Ticks(a_cWork.m_lCompleteTime);  
        // No duplicate check is made, and Get_Siege_Work returns whichever match was added first.
        s_lsSiegeWork.Add(a_cWork);
    }

    //---------------------------------------------------------------------
    public static Make_Siege_Work Get_Siege_Work(int a_nCastleID, int a_nCharKind, long a_lItemUnique)
    {
        // Linear scan in insertion order; the first record matching all three keys wins, and null
        // means none matched.
        for (int i = 0; i < s_lsSiegeWork.Count; ++i)
        {
            if ((s_lsSiegeWork[i].m_nCastleID == a_nCastleID)
                && (s_lsSiegeWork[i].m_nCharKind == a_nCharKind)
                && (s_lsSiegeWork[i].m_lItemUnique == a_lItemUnique))
            {
                return s_lsSiegeWork[i];
            }
        }

        return null;
    }

    //---------------------------------------------------------------------
    public static void Clear_Siege_Complete()
    {
        // Empties the completion list so it can be filled again by Set_Siege_Complete.
        s_lsSiegeComplete.Clear();
    }

    //---------------------------------------------------------------------
    public static void Set_Siege_Complete(Make_Siege_Complete a_cComplete)
    {
        // Unlike Set_Siege_Work, the record is stored unchanged, with no time conversion.
        s_lsSiegeComplete.Add(a_cComplete);
    }

    //---------------------------------------------------------------------
    public static Make_Siege_Complete Get_Siege_Complete(int a_nCastleID, int a_nCharKind, long a_lItemUnique)
    {
        // Same three-key search as Get_Siege_Work, run over the completion list, returning the
        // first match or null.
        for (int i = 0; i < s_lsSiegeComplete.Count; ++i)
        {
            if ((s_lsSiegeComplete[i].m_nCastleID == a_nCastleID)
                && (s_lsSiegeComplete[i].m_nCharKind == a_nCharKind)
                && (s_lsSiegeComplete[i].m_lItemUnique == a_lItemUnique))
            {
                return s_lsSiegeComplete[i];
            }
        }

        return null;
    }
}
public class Common_ResultCode : NrTSingleton<Common_ResultCode>
{
	private Common_ResultCode() { }

	/*---------------------------------------------------------------------------------
	 *  클리어
	---------------------------------------------------------------------------------*/
	public void Clear()
	{
	}

    /// <summary>
    /// Every case picks a notify text by key and shows it either in the system message line or in a
    /// NOTIFY_MESSAGE_DLG. _param1 and _param2 are read only by the cases that put a number or a
    /// name into the text, and by default.
    /// </summary>
    public void show_message(eRESULT _result_code, int _param1, int _param2, long _itemunique)
    {
        switch (_result_code)
        {
        #region - 네트워크 관련
        	case eRESULT.FULL_CONNECT_RANKING_CLIENT:
            {
                // Each text key in this method is looked up in the Notify table at the time the
                // message is shown.
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2"), SYSTEM_MESSAGE_TYPE.MESSAGE_1);
            }
            break;
            case eRESULT.NONE_USER:
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("89"),SYSTEM_MESSAGE_TYPE.MESSAGE_1);
            }
            break;

            case eRESULT.ALREADY_GENERAL:
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("677"), SYSTEM_MESSAGE_TYPE.MESSAGE_1);
            }
            break;
            case eRESULT.ALREADY_USER:
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("15"), SYSTEM_MESSAGE_TYPE.MESSAGE_1);
            } break;

		        case eRESULT.FULL_HONOR_GENERAL:
			        {
				        Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("678"), SYSTEM_MESSAGE_TYPE.MESSAGE_1);
			        }
			        break;

        #endregion
        #region - XML relative

        #region XML_LOADING
        // All seven loading codes share one message, so the text does not say which table failed.
        case eRESULT.LOAD_XML_QUEST:
        case eRESULT.LOAD_XML_DROPLIST:
        case eRESULT.LOAD_XML_STAGE:
        case eRESULT.LOAD_XML_COUNTRY:
        case eRESULT.LOAD_XML_SKILL:
        case eRESULT.LOAD_XML_RACEEFFECT:
        case eRESULT.LOAD_XML_COUNTRYMASTERY:
                {
                    Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "9"),SYSTEM_MESSAGE_TYPE.MESSAGE_1);
                }
                break;
        #endregion
        #endregion

        #region - 성장
		case eRESULT.INSUFFICIENT_HONOR:
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "718"), SYSTEM_MESSAGE_TYPE.MESSAGE_1);
			break;

        case eRESULT.MAX_CHAR_LEVEL:
			// _param1 is read as a character kind here. Its name is passed to ReplaceParam under
			// the key generalname, along with notify text 2360.
			string charlevelcounsting = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref charlevelcounsting, NrTSingleton<TableText>.Instance.GetTextByNotify("2360"),
																"generalname", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(_param1));
			Main_UI_SystemMessage.ADDMessage(charlevelcounsting, SYSTEM_MESSAGE_TYPE.MESSAGE_1);
			break;

        case eRESULT.MAX_HONOR_POINT:	// 명예점수 최대치에 도달했을때
            string HonorPointMaxMessage = string.Empty;
            // _param1 is the number passed under the key honorpmax.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref HonorPointMaxMessage, NrTSingleton<TableText>.Instance.GetTextByNotify("2411"),
                "honorpmax", _param1);
            Main_UI_SystemMessage.ADDMessage(HonorPointMaxMessage, SYSTEM_MESSAGE_TYPE.MESSAGE_1);
            break;

        case eRESULT.MAX_GENERAL_NUM:	// 보유한 장수수가 최대치에 도달했을때
            string GeneralMaxMessage = string.Empty;
            // _param1 is the number passed under the key generalnum.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref GeneralMaxMessage, NrTSingleton<TableText>.Instance.GetTextByNotify("2410"),
                "generalnum", _param1);
            Main_UI_SystemMessage.ADDMessage(GeneralMaxMessage, SYSTEM_MESSAGE_TYPE.MESSAGE_1);
			break;

        case eRESULT.MAX_HONOR_POINT_SMALL:	// 최대치 사용 가능한 명예점수가 적음
            string HonorPointCanMessage = string.Empty;
            // The number shown is the difference of the two parameters. For example, _param1 = 100
            // and _param2 = 30 give leeft = 70, which is passed under the key honorpoint. Swapping
            // the parameters would show a negative value.
            int leeft = _param1 - _param2;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref HonorPointCanMessage, NrTSingleton<TableText>.Instance.GetTextByNotify("2408"),
                "honorpoint", leeft);
            Main_UI_SystemMessage.ADDMessage(HonorPointCanMessage, SYSTEM_MESSAGE_TYPE.MESSAGE_1);
			break;

        case eRESULT.NOT_ENOUGH_NPOINT: // 부족한 NPoint 메시지
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.MESSAGE_1);
                // This is the only case that also plays a sound; the break sits inside the braces
                // and still ends the case.
                NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
                break;
            }

        #endregion

        #region 건설
        case eRESULT.FAIL_BUILD_IS_LOCK:
            // This case opens a dialog instead of using the message line. If Open returns null,
            // nothing at all is shown for this code.
            DLG_Notify_Message_mobile NotifyMessageDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
            if (NotifyMessageDlg != null)
            {
                string strMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("747");
                NotifyMessageDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, strMsg);
            }
            break;
        #endregion

        #region

        // Both overflow codes fall through to one dialog with the same text. This block declares
        // its own dialog variable because all the cases share one switch scope.
        case eRESULT.OVERFLOW_BIND_USERITEM:
        case eRESULT.OVERFLOW_BIND_CASHITEM:
            DLG_Notify_Message_mobile NotifyMessageDlg2 = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
            if (NotifyMessageDlg2 != null)
            {
                string strMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("772");
                NotifyMessageDlg2.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, strMsg);
            }
            break;
        #endregion

        case eRESULT.MONEY_OVERFLOW:	// 돈이 최대치를 넘었을때
            {
                // Shown in the message line, not a dialog, like most codes here.
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("837"), SYSTEM_MESSAGE_TYPE.MESSAGE_1);
            }
            break;

        case eRESULT.NONE_CASH_ITEM_USE_COUNT:	// 더이상 사용할수 있는 아이템이 없을때
            {
                string strMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("209");
                Main_UI_SystemMessage.ADDMessage(strMsg, SYSTEM_MESSAGE_TYPE.MESSAGE_1);

            }break;

        // Uses the same message line and type as the other growth and money cases.
        case eRESULT.UR_FAIL_SANGBYUNG_LIMIT:	// more soldiers than can be sent
            {
                Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("181"), SYSTEM_MESSAGE_TYPE.MESSAGE_1);
            }
            break;

        default:
            // Unhandled codes print the enum name and both parameters separated by spaces. For
            // example, a code named X with _param1 = 5 and _param2 = 2 shows "X 5 2". Adding a
            // case above is the only way to give a code readable text.
            string str_tmp_value = string.Format("{0} {1} {2}", _result_code.ToString(), _param1.ToString(), _param2.ToString());
            Main_UI_SystemMessage.ADDMessage(str_tmp_value, SYSTEM_MESSAGE_TYPE.MESSAGE_1);
            break;
        }
        return;
    }
}
