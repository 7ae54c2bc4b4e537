/*
 * Singleton front end over NTextManager for looking up localized text by group and key. Loading
 * comes first, either from a bundled Resources group list through LoadTextList or from a text file
 * under a root path through LoadTextList_TXT. After that, every lookup overload forwards to
 * NTextManager, either with a group name given by the caller or with one fixed by the method. The
 * numeric overload first converts a text-group type into a group name through _GetTextGroupKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using ValtaNix.ContextLoader;

public class TableText : NrTSingleton<TableText>
{
    /// <summary>
    /// Only LoadTextList_TXT checks or sets this flag. LoadTextList relies on the manager's group
    /// count instead.
    /// </summary>
    public bool _isLoaded = false;

    //=====================================================================================
    // 
    //        생성자
    // 
    //=====================================================================================
    private TableText() { }



    /// <summary>
    /// On a repeat call, when groups already exist, this asks the manager to reload in place and
    /// returns before the Resources path is read.
    /// </summary>
    public void LoadTextList()
    {
        if (NTextManager.Instance.GroupCount > 0)
        {
            Debug.LogError("TableText - Reload");
            NTextManager.Instance.Reload();
            // 패치 중에도 용어를 사용 가능해야하기때문에 삭제 하지 않는다.
            return;
        }

        string strTextGrouplistPath = ARTUtils.StringBuilder.StringFormat("Mobile/valdatec/TextGroupList");
        TextAsset temp2 = Resources.Load(strTextGrouplistPath) as TextAsset;

        // A missing group-list asset leaves the manager empty without any log, so later lookups
        // depend on what NTextManager returns for unknown groups.
        if (temp2 == null)
            return;

        NTextManager.Instance.LoadFromGroupListContext(temp2.text, string.Empty, false);
    }

    /// <summary>
    /// Runs at most once while _isLoaded is false. The flag is set only after
    /// LoadFromGroupListContext returns, so an exception during loading leaves it false and the
    /// next call tries again.
    /// </summary>
    public void LoadTextList_TXT(string rootPath)
    {
        if (_isLoaded)
        {
            return;
        }

        string strTextGrouplistPath = ARTUtils.StringBuilder.StringFormat("xml/customserialize/textgrouplist");

        // The manager's context loader is replaced with a new AtFile before the group list is read
        // and loaded. A loader set earlier by other code is overwritten by this call.
        NTextManager.Instance._contextLoader = new AtFile();

        // The group list is read as text from the given root path and passed on together with that
        // same root path.
        string textGroupListText = MonoPatch.GetStrToTxt(rootPath, strTextGrouplistPath);


        NTextManager.Instance.LoadFromGroupListContext(textGroupListText, rootPath);
        
        _isLoaded = true;
    }


    public IEnumerator LoadTextList_Asset(MonoBehaviour _mono)
    {
        yield return true;
    }

    /// <summary>
    /// 전달된 문자열이 텍스트 키(타입 프리픽스를 포함)인지 확인하고 싶을 때 사용합니다.
    /// TextGroup:Context와 같은 데이터를 읽어들여 텍스트 키인지 판단합니다.
    /// </summary>
    public bool IsTextOneKey(string str)
    {
        return NTextManager.Instance.IsTextOneKey(str);
    }

    /// <summary>
    /// '그룹이름:텍스트명' 형식을 입력 받아 들어 있는 텍스트를 반환합니다.
    /// 세부 래핑 방식을 원하는 경우 매뉴얼을 숙지해보시기 바랍니다.
    /// </summary>
    public string GetText(string str)
    {
        return NTextManager.Instance.GetText(str);
    }

    //=====================================================================================
    // 
    //        텍스트 특화 제한형 GetText
    // 
    //=====================================================================================
    public string GetText(string strGroupKey, string strTextKey)
    {
        // Any exception from the manager is logged and turned into an empty string, so callers of
        // this overload never see the exception. An empty string is passed as the fallback text
        // for a missing key.
        try
        {
            string strReturn = NTextManager.Instance.GetText(strGroupKey, strTextKey, string.Empty);
            return strReturn;
        }
        catch (Exception ex)
        {
            TsLog.LogError(ex);
        }

        return string.Empty;
    }   //	GetText(strGroupKey, strTextKey).

    //=====================================================================================
    // 
    //        텍스트 특화 제한형 GetText (LangType, LagnIdx)
    // 
    //=====================================================================================
    public string GetText(int i32LagnType, string strLagnIdx)
    {
        // Maps a numeric text-group type to a group name; for example, TalkSelect becomes "G_Talk"
        // and the call goes on as GetText("G_Talk", strLagnIdx). An unmapped type gives an empty
        // name, and the method then returns an empty string without calling the manager.
        string grupKey = _GetTextGroupKey(i32LagnType);
        if (grupKey != string.Empty)
        {
            return GetText(grupKey, strLagnIdx);
        }
        else
        {
            TsLog.LogWarning(string.Format("(nogroup:{0}", grupKey));
        }

        return string.Empty;
    }

    /// <summary>
    /// 지정한 TextGroup에서 지정한 TextKey에 해당하는 row의 text를 찾아 반환한다.
    /// 해당하는 row를 찾지 못했을 경우에는 지정한 srctext 를 반환한다.
    /// </summary>
    public string GetText(string groupkey, string textkey, string srctext)
    {
        // The srctext argument is passed straight through as the fallback value for a row that is
        // not found.
        return NTextManager.Instance.GetText(groupkey, textkey, srctext);
    }

    //============================================================================================//
    public string GetTextByItem(string strTextKey)
    {
        return NTextManager.Instance.GetText("item", strTextKey);
    }

    public string GetTextByMessageBox(string strTextKey)
    {
        return NTextManager.Instance.GetText("messagebox", strTextKey);
    }

    public string GetTextByMagic(string strTextKey)
    {
        return NTextManager.Instance.GetText("magic", strTextKey);
    }

    public string GetTextByInterface(string strTextKey)
    {
        return NTextManager.Instance.GetText("interface", strTextKey);
    }

    public string GetTextByCharInfo(string strTextKey)
    {
        return NTextManager.Instance.GetText("charinfo", strTextKey);
    }

    public string GetTextByNotify(string strTextKey)
    {
        return NTextManager.Instance.GetText("notify", strTextKey);
    }

    public string GetTextByToolTip(string strTextKey)
    {
        return NTextManager.Instance.GetText("tooltip", strTextKey);
    }

    public string GetTextByGTalk(string strTextKey)
    {
        return NTextManager.Instance.GetText("g_talk", strTextKey);
    }

    public string GetTextByGameMaster(string strTextKey)
    {
        return NTextManager.Instance.GetText("gamemaster", strTextKey);
    }

    public string GetTextByBuddy(string strTextKey)
    {
        return NTextManager.Instance.GetText("buddy", strTextKey);
    }

    public string GetTextByGRecruit(string strTextKey)
    {
        return NTextManager.Instance.GetText("g_recruit", strTextKey);
    }

    public string GetTextByCallenge(string strTextKey)
    {
        return NTextManager.Instance.GetText("callenge", strTextKey);
    }

    private float _GetValue(float _value)
    {
        if (_value < 0.0f)
        {
            _value = _value * -1f;
        }

        return _value;
    }

    public string GetTextBySummonerSkillInfo(string strTextKey)
    {
        return NTextManager.Instance.GetText("summonerskillinfo", strTextKey);
    }

    public string GetTextBySystem(string strTextKey)
    {
        return NTextManager.Instance.GetText("system", strTextKey);
    }

    public string GetTextByTicket(string strTextKey)
    {
        return NTextManager.Instance.GetText("ticket", strTextKey);
    }

    public string GetTextByUseItem(string strTextKey)
    {
        return NTextManager.Instance.GetText("useitem", strTextKey);
    }

    public string GetTextByUseCharName(string strTextKey)
    {
        return NTextManager.Instance.GetText("char_name", strTextKey);
    }


    public string GetTextByUseItemInfo(string strTextKey)
    {
        return NTextManager.Instance.GetText("item_info", strTextKey);
    }

    public string GetTextByRuneExpain(string strTextKey)
    {
        return NTextManager.Instance.GetText("rune_explain", strTextKey);
    }

    public string GetTextByUnlockCondition(string strTextKey)
    {
        return NTextManager.Instance.GetText("unlock_condition", strTextKey);
    }

    public string GetTextByMilitia(string strTextKey)
    {
        return NTextManager.Instance.GetText("militia", strTextKey);
    }

    public string GetTextByGuideQuest(string strTextKey)
    {
        return NTextManager.Instance.GetText("guidequest", strTextKey);
    }

    public string GetTextByPushMessage(string strTextKey)
    {
        return NTextManager.Instance.GetText("push_message", strTextKey);
    }

    public string GetTextByMailText(string strTextKey)
    {
        // The group used here is "mail_title".
        return NTextManager.Instance.GetText("mail_title", strTextKey);
    }


    /// <summary>
    /// Converts a text-group type into its group name. Some names differ from their enum member:
    /// MsgBox becomes "MessageBox", GM_Command becomes "GameMaster", GuideHelp becomes "Helper".
    /// These strings are separate literals from the ones in the GetTextBy methods, so renaming a
    /// group means updating both places.
    /// </summary>
    public string _GetTextGroupKey(int i32LangType)
    {
        switch (i32LangType)
        {
            case ((int)ConstTextGroup.Const_TextGroupType.Item):
                {
                    return "Item";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.ItemHelper):
                {
                    return "ItemHelper";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.MsgBox):
                {
                    return "MessageBox";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.Magic):
                {
                    return "Magic";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.Interface):
                {
                    return "Interface";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.CharInfo):
                {
                    return "CharInfo";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.Notify):
                {
                    return "Notify";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.ToolTip):
                {
                    return "ToolTip";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.Map):
                {
                    return "Map";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.TalkSelect):
                {
                    return "G_Talk";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.CharDialog):
                {
                    return "Char_Dialog";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.QuestCode):
                {
                    return "Quest_Code";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.Tbs):
                {
                    return "TBS";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.GM_Command):
                {
                    return "GameMaster";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.EventTrigger):
                {
                    return "EventTrigger";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.Buddy):
                {
                    return "Buddy";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.QuestDialog):
                {
                    return "Quest_Dialog";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.QuestTitle):
                {
                    return "Quest_Title";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.GuideHelp):
                {
                    return "Helper";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.ECO_Talk):
                {
                    return "Eco_Talk";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.GRecruit):
                {
                    return "G_Recruit";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.Guide):
                {
                    return "Guide";
                }

            case ((int)ConstTextGroup.Const_TextGroupType.BTE):
                {
                    return "bte";
                }

            // Any type without a case, including a new enum member added without a matching case
            // here, logs a warning and yields an empty string.
            default:
                {
                    TsLog.LogWarning("Not Exists TextGroup Index!!!! : " + i32LangType);
                    break;
                }
        }

        return string.Empty;
    }
}
