using System;

/// <summary>
/// The player's record of one quest group: the last quest done in it (quests at or before it in
/// the group's order count as completed), the grade being played and the last one finished,
/// whether the group is cleared, and what the group says of itself (type, reset flag, chapter).
/// </summary>
public class USER_QUEST_COMPLETE_INFO
{
    public int i32GroupUnique;
    public string strLastQuestUnique = string.Empty;
    public int i32CurrentGrade;
    public int i32LastGrade;
    public byte bCleared;
    public int i32QuestType;
    public short i16IsReset;
    public short i16ChapterUnique;

    public void Set(USER_QUEST_COMPLETE_INFO_PACKET kPacket)
    {
        i32GroupUnique = kPacket.i32GroupUnique;
        strLastQuestUnique = kPacket.strLastQuestUnique ?? string.Empty;
        i32CurrentGrade = kPacket.i32CurrentGrade;
        i32LastGrade = kPacket.i32LastGrade;
        bCleared = kPacket.bCleared;
        CQuestGroup kGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(i32GroupUnique);
        if (kGroup != null)
        {
            i32QuestType = kGroup.GetGroupImportant();
            i16IsReset = kGroup.IsReset();
            i16ChapterUnique = kGroup.GetChapterUnique();
        }
    }
}
