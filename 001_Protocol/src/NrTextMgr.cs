/*
 * Central access point for localized text. The constructor registers a fixed list of text groups
 * with the shared NTextManager and records each group's file path. Reload builds one table per
 * group through RequestTables and reads each file through ReloadVALDATEC. Strings are then looked
 * up by group key, by a numeric type mapped through _GetTextGroupKey, or through one wrapper per
 * group. The two GetText overloads log a miss or error through TsLog and return an empty string
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using ValtaNix;


public class NrTextMgr : NrTSingleton<NrTextMgr>
{
    /// <summary>
    /// Numeric type for quest titles; _GetTextGroupKey maps 33 to "Quest_Title".
    /// </summary>
    public const int TEXT_LANG_TYPE_QUESTTITLE = 33;       // 퀘스트 타이틀

    public NTextManager m_tsTMgr;
    /// <summary>
    /// Set once in the constructor. It drives both group registration and the tables RequestTables
    /// builds, so a group must have an entry here for Reload to load it.
    /// </summary>
    protected TextFileInfo[] m_TextFileInfos;

    #region .....

    /// <summary>
    /// Private, so the only instance comes through NrTSingleton. Every listed group is registered
    /// with the manager before any file is read, passing false as the second argument.
    /// </summary>
    private NrTextMgr()
        : base()
    {
        m_tsTMgr = NTextManager.Instance;

        // Each entry uses the one-argument constructor, so its path is ms_strCustomSerializeDir +
        // "text/text_" + key; for example "Item" gives a path ending in text/text_Item.
        m_TextFileInfos = new TextFileInfo[]
        {
            new TextFileInfo("Item"),
            new TextFileInfo("MessageBox"),
            new TextFileInfo("Magic"),
            new TextFileInfo("Interface"),
            new TextFileInfo("CharInfo"),
            new TextFileInfo("Notify"),
            new TextFileInfo("ToolTip"),
            new TextFileInfo("GameMaster"),
            new TextFileInfo("Buddy"),
            new TextFileInfo("G_Recruit"),
            new TextFileInfo("challenge"),
            new TextFileInfo("G_Talk"),
            new TextFileInfo("Initialize"),
        };

        foreach (var it in m_TextFileInfos)
        {
            m_tsTMgr.RegistTextGroup(it.strGroupKey, false);
        }            
    }

    public void Reload()
    {
        // The table list is rebuilt on every call and the files are reloaded in list order; a file
        // that fails to load is skipped and the rest still load.
        List<NrTableBase> listTables = RequestTables();

        for (int i = 0; i < listTables.Count; i++)
        {
            ReloadVALDATEC(listTables[i]);
        }
    }

    void ReloadVALDATEC(NrTableBase kTable)
    {
        String szTableName = String.Empty;

        if (TsPlatform.IsIPhone == true)
        {
            string protocol = TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.FILE);
            protocol = protocol.Substring("file://".Length, protocol.Length - "file://".Length);

            kTable.m_strFilePath = string.Format("{0}{1}", protocol, kTable.m_strFilePath.Substring(protocol.Length, kTable.m_strFilePath.Length - protocol.Length).ToLower());
        }

        NDataReader kReader = new NDataReader();
        // If the file cannot be loaded, the table is left untouched and nothing is logged here.
        if (kReader.Load(kTable.m_strFilePath) == false)
        {
            return;
        }

        // Plain tables are read from the reader already loaded. Every row under [Default] is
        // parsed first, then every row under [Table]; a missing section is skipped.
        if (kTable.m_bOXNDT == false)
        {
            if (kReader.BeginSection("[Default]") == true)
            {
                foreach (NDataReader.Row kRow in kReader)
                    kTable.ParseDefaultData(kRow);
            }

            if (kReader.BeginSection("[Table]") == true)
            {
                foreach (NDataReader.Row kRow in kReader)
                    kTable.ParseRowData(kRow);
            }
        }
        else
        {
            bool bSuccess = false;
            // The other format loads the file again into a second reader and parses it in one
            // call. A load failure and a false parse result both end in the same error log, which
            // names the table type.
            NDataReader kVALDATECReader = new NDataReader();
            if (kVALDATECReader.Load(kTable.m_strFilePath))
            {
                bSuccess = kTable.ParseDataFromVALDATEC(kVALDATECReader);
            }
            else
            {
                bSuccess = false;
            }

            if (bSuccess == false)
            {
                TsLog.LogError(@"##### Failed! LoadFromVALDATECContext! - {0}", kTable.GetType().ToString());
            }
        }
    }

    public bool Initialize()
    {
        return true;
    }


    public void Clear()
    {
    }

    public List<NrTableBase> RequestTables()
    {
        List<NrTableBase> listTables = new List<NrTableBase>();

        try
        {
            foreach (var it in m_TextFileInfos)
            {
                // Entries keyed "Quest_Dialog" never get a table here.
                if (it.strGroupKey != "Quest_Dialog")
                {
                    NrTableBase kTable = new NrTextTable_ForTsTxtMgr(it.strGroupKey, it.strFilePath);
                    // Only tables reporting bRequestFile are returned, so a table that declines
                    // its file is left out of Reload.
                    if (kTable.bRequestFile == true)
                    {
                        listTables.Add(kTable);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // An exception while building logs it and returns the tables built so far.
            TsLog.LogError(ex);
        }

        return listTables;
    }

    public void Start()
    {
    }
    public void Update()
    {
    }

    #endregion .....

    #region ***** public TextGroup Key별 검색 기능 *****

    //-------------------------- TextGroup Key별 검색 기능 -------------------------------
    public string GetText(string strGroupKey, string strTextKey)
    {
        // Exceptions from the manager are logged and turned into an empty string.
        try
        {
            string strText = m_tsTMgr.GetText(strGroupKey, strTextKey, string.Empty);

            return strText;
        }
        catch (Exception ex)
        {
            TsLog.LogError(ex);
        }

        return string.Empty;
    }

    public string GetText(int i32LagnType, string strLagnIdx)
    {
        // For example, 9 maps to "Notify" and the text is read through the string overload. An
        // unknown type gives an empty key, which produces a warning from both methods and an empty
        // result.
        string strGroupKey = _GetTextGroupKey(i32LagnType);

        if (strGroupKey != string.Empty)
            return GetText(strGroupKey, strLagnIdx);

        TsLog.LogWarning(string.Format("(nogroup:{0}", strGroupKey));
        return string.Empty;
    }
    //------------------------------------------------------------------------------------



    //----------------------- 텍스트 파일 별 검색 가능하게 함수 만들기 ---------------------
    public string GetTextEventTrigger(string txtKey)
    {
        // This wrapper and the ones below pass a fixed group key straight to the manager, without
        // the try/catch in GetText, so an exception there reaches the caller.
        return m_tsTMgr.GetText("EventTrigger", txtKey, string.Empty);
    }

    public string GetTextItem(string txtKey)
    {
        return m_tsTMgr.GetText("Item", txtKey, string.Empty);
    }

    public string GetTextItemHelper(string txtKey)
    {
        return m_tsTMgr.GetText("ItemHelper", txtKey, string.Empty);
    }
    public string GetTextMessageBox(string txtKey)
    {
        return m_tsTMgr.GetText("MessageBox", txtKey, string.Empty);
    }

    public string GetTextMagic(string txtKey)
    {
        return m_tsTMgr.GetText("Magic", txtKey, string.Empty);
    }

    public string GetTextInterface(string txtKey)
    {
        return m_tsTMgr.GetText("Interface", txtKey, string.Empty);
    }

    public string GetTextCharInfo(string txtKey)
    {
        return m_tsTMgr.GetText("CharInfo", txtKey, string.Empty);
    }

    public string GetTextNotify(string txtKey)
    {
        return m_tsTMgr.GetText("Notify", txtKey, string.Empty);
    }

    public string GetTextToolTip(string txtKey)
    {
        return m_tsTMgr.GetText("ToolTip", txtKey, string.Empty);
    }

    public string GetTextMap(string txtKey)
    {
        return m_tsTMgr.GetText("Map", txtKey, string.Empty);
    }

    public string GetTextCharDialog(string txtKey)
    {
        return m_tsTMgr.GetText("Char_Dialog", txtKey, string.Empty);
    }

    public string GetTextQuestCode(string txtKey)
    {
        return m_tsTMgr.GetText("Quest_Code", txtKey, string.Empty);
    }

    public string GetTextMessage(string txtKey)
    {
        // Reads the "Buddy" group.
        return m_tsTMgr.GetText("Buddy", txtKey, string.Empty);
    }

    public string GetTextTBS(string txtKey)
    {
        return m_tsTMgr.GetText("TBS", txtKey, string.Empty);
    }

    public string GetTextQuestDialogMini(string txtKey)
    {
        return m_tsTMgr.GetText("Quest_Dialog_Mini", txtKey, string.Empty);
    }

    public string GetTextMobile(string txtKey)
    {
        // Reads the "Initialize" group.
        return m_tsTMgr.GetText("Initialize", txtKey, string.Empty);
    }

    public string GetTextHelper(string txtKey)
    {
        return m_tsTMgr.GetText("Helper", txtKey, string.Empty);
    }

    public string GetTextGuide(string txtKey)
    {
        return m_tsTMgr.GetText("Guide", txtKey, string.Empty);
    }

    public string GetTextBTE(string txtKey)
    {
        return m_tsTMgr.GetText("bte", txtKey, string.Empty);
    }
    public string GetTextEcoTalk(string txtKey)
    {
        return m_tsTMgr.GetText("Eco_Talk", txtKey, string.Empty);
    }

    public string GetText_G_Talk(string txtKey)
    {
        return m_tsTMgr.GetText("G_Talk", txtKey, string.Empty);
    }
    //------------------------------------------------------------------------------------


    //----------------------------- TBS 텍스트 그룹의 키 값 검색 ---------------------------

    public void GetTextTBSKEY(ref string[] straTBSKey)
    {
        int i = 0;

        // Keys are written into the caller's array from index 0, in the dictionary's enumeration
        // order. The array needs at least as many slots as the group has keys, or the write
        // throws. If the group is missing, the array is left as it was.
        NTextGroup tmp = m_tsTMgr.GetTextGroup("TBS");

        if (tmp != null)
        {
            foreach (string key in tmp.Dic.Keys)
            {
                straTBSKey[i] = key;
                i++;
            }
        }
    }

    //--------------------------------------------------------------------------------------
    public string _GetTextGroupKey(int i32LangType)
    {
        // Several keys returned here, such as "Map", "TBS" and "Helper", have no entry in
        // m_TextFileInfos, so Reload does not load them. Numbers not listed, for example 1, 6 or
        // 10, log a warning and return an empty key.
        switch (i32LangType)
        {
            case 2: return "Item";
            case 3: return "ItemHelper";
            case 4: return "MessageBox";
            case 5: return "Magic";
            case 7: return "Interface";
            case 8: return "CharInfo";
            case 9: return "Notify";
            case 11: return "ToolTip";
            case 13: return "Map";

            case 14: return "G_Talk";

            case 25: return "Char_Dialog";
            case 27: return "Quest_Code";
            case 28: return "TBS";
            case 29: return "GameMaster";
            case 30: return "EventTrigger";
            case 31: return "Buddy";
            case 32: return "Quest_Dialog";
            case 33: return "Quest_Title";

            case 36: return "Helper";
            case 37: return "Eco_Talk";
            case 12: return "G_Recruit";
            case 45: return "Guide";
            case 60: return "bte";
            default:
                TsLog.LogWarning("Not Exists TextGroup Index!!!! : " + i32LangType);
                return string.Empty;
        }
    }

    /// <summary>
    /// Exposes the same NTextManager instance that every lookup here reads from.
    /// </summary>
    public NTextManager TsTxtMgrInstance
    {
        get
        {
            return m_tsTMgr;
        }
    }

    #endregion ***** public TextGroup Key별 검색 기능 *****
    //---------------------
    //	내부 클래스
    //---------------------
    #region --- protected class TextFileInfo ---

    protected class TextFileInfo
    {
        public string strGroupKey;
        public string strFilePath;
        /// <summary>
        /// Only the third constructor can set this to true.
        /// </summary>
        public bool m_bExistMobileFile;         // 모바일버전 파일 존재여부

        /// <summary>
        /// Builds the path with a "text/" subfolder and the group key: dir + "text/text_" + key.
        /// </summary>
        public TextFileInfo(string _groupKey)
        {
            strGroupKey = _groupKey;
            strFilePath = CDefinePath.ms_strCustomSerializeDir + "text/text_" + strGroupKey;

            m_bExistMobileFile = false;
        }

        /// <summary>
        /// The file name comes from the second argument rather than the key, and the file sits
        /// directly under the directory: dir + "text_" + name.
        /// </summary>
        public TextFileInfo(string _groupKey, string _group_name_tmtool)
        {
            strGroupKey = _groupKey;
            strFilePath = CDefinePath.ms_strCustomSerializeDir + "text_" + _group_name_tmtool;

            m_bExistMobileFile = false;
        }

        /// <summary>
        /// The file sits directly under the directory and is named from the key; the mobile flag is
        /// taken from the caller.
        /// </summary>
        public TextFileInfo(string _groupKey, bool _bExistMobileFile)
        {
            strGroupKey = _groupKey;
            strFilePath = CDefinePath.ms_strCustomSerializeDir + "text_" + strGroupKey;

            m_bExistMobileFile = _bExistMobileFile;
        }
    };

    #endregion --- protected class TextFileInfo ---
}
