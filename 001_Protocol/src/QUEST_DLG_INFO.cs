using System;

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
}
