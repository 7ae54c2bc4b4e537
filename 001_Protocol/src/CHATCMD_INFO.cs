/*
 * Maps chat command strings to codes read from a chat command table. BASE_CHATCMD_INFO is a lazily
 * created singleton table whose rows become CHATCMD_INFO entries keyed by their Command text;
 * GetCode then resolves a typed command.
 */
using System.Collections.Generic;
using UnityForms;
using Protocol;

public class CHATCMD_INFO : NrTableData
{
    public int i32Index;
    public string Command = string.Empty;
    public string Code = string.Empty;
    
    public CHATCMD_INFO() {
        Init();
    }
    public void Init() {
        i32Index    = 0;
        Command     = string.Empty;
        Code        = string.Empty;
    }
    public override void SetData(ValtaNix.NDataReader.Row tsRow) {
        // Resets every field first so a reused object carries nothing from a previous row.
        Init();
        tsRow.GetColumn(0, out i32Index);
        tsRow.GetColumn(1, out Command);
        tsRow.GetColumn(2, out Code);
    }
}

public class BASE_CHATCMD_INFO : NrTableBase {
    private Dictionary<string,CHATCMD_INFO> m_chatcmd = new Dictionary<string, CHATCMD_INFO>();
    private BASE_CHATCMD_INFO(string strFilePath)
        : base(strFilePath, false, false) {
            XMLTagName = "chatcmd";
    }

    private static BASE_CHATCMD_INFO Instance = null;
    public static BASE_CHATCMD_INFO GetInstance() {
        if (Instance == null) {
            Instance = new BASE_CHATCMD_INFO(CDefinePath.CHATCMD_PATH);
        }
        return Instance;
    }
    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow) {
        CHATCMD_INFO row = new CHATCMD_INFO();
        row.SetData(tsRow);
        
        // The first row for a command is kept; later rows with the same command text are ignored.
        if (!m_chatcmd.ContainsKey(row.Command)) {
            m_chatcmd.Add(row.Command, row);
        }
    }

    public string GetCode(string Command) {
        // Lookup is an exact, case-sensitive string match; an unknown command is logged and gives
        // an empty string, never null.
        if( !m_chatcmd.ContainsKey(Command) ) {
            TsLog.Log("m_chatcmd null Command = {0}", Command);
            return string.Empty;
        }
        return m_chatcmd[Command].Code;
    }
}
