using System;
using static ValtaNix.NDataReader;

/// <summary>
/// One line of a quest dialogue (the Quest_Dialog text table): the dialogue it belongs to, its
/// order in it, the speaking NPC and the key of its text.
/// </summary>
public class QUEST_DLG_INFO
{
    public String strDialogUnique = String.Empty;
    public Int32 i32OrderUnique;
    public String QuestDlgCharCode = String.Empty;
    public String strLang_Idx = String.Empty;

    /// <summary>
    /// Columns: dialogue unique, order, speaking NPC's char code, text key.
    /// </summary>
    public void SetData(Row tsRow)
    {
        tsRow.GetColumn(0, out strDialogUnique);
        tsRow.GetColumn(1, out i32OrderUnique);
        tsRow.GetColumn(2, out QuestDlgCharCode);
        tsRow.GetColumn(3, out strLang_Idx);
    }
}
