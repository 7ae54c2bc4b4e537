using System;

/// <summary>
/// The player's record of one quest group as the server sends it: the last quest done in it, the
/// grades and whether the group is cleared.
/// </summary>
public class USER_QUEST_COMPLETE_INFO_PACKET
{
    public int i32GroupUnique;
    public string strLastQuestUnique = string.Empty;
    public int i32CurrentGrade;
    public int i32LastGrade;
    public byte bCleared;
}
