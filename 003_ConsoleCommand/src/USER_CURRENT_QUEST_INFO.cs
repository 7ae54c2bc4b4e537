using System;

/// <summary>
/// One of the player's quest slots: the accepted quest, the progress of its conditions and what
/// its group says of it (type, reset flag, chapter). An empty unique marks a free slot.
/// </summary>
public class USER_CURRENT_QUEST_INFO
{
    public string strQuestUnique = string.Empty;
    public int i32QuestGroupUnique;
    public long[] i64ParamVal = new long[QUEST_CONST.QUEST_CONDITION_MAX];
    public byte bFailed;
    public int i32Grade;
    public long i64QuestTime;
    public long i64LastTime;
    public int i32QuestType;
    public short i16IsReset;
    public short i16ChapterUnique;

    public void Init()
    {
        strQuestUnique = string.Empty;
        i32QuestGroupUnique = 0;
        for (int i = 0; i < i64ParamVal.Length; i++)
        {
            i64ParamVal[i] = 0;
        }
        bFailed = 0;
        i32Grade = 0;
        i64QuestTime = 0;
        i64LastTime = 0;
        i32QuestType = 0;
        i16IsReset = 0;
        i16ChapterUnique = 0;
    }

    /// <summary>
    /// Takes the slot from the server's record; the group's type, reset flag and chapter come from
    /// the quest table when the group is known.
    /// </summary>
    public void SetUserCurrentQuestInfo(USER_CURRENT_QUEST_INFO_PACKET kPacket)
    {
        Init();
        if (kPacket == null)
        {
            return;
        }
        strQuestUnique = kPacket.strQuestUnique ?? string.Empty;
        i32QuestGroupUnique = kPacket.i32QuestGroupUnique;
        for (int i = 0; i < i64ParamVal.Length && i < kPacket.i64ParamVal.Length; i++)
        {
            i64ParamVal[i] = kPacket.i64ParamVal[i];
        }
        bFailed = kPacket.bFailed;
        i32Grade = kPacket.i32Grade;
        i64QuestTime = kPacket.i64QuestTime;
        i64LastTime = kPacket.i64LastTime;
        CQuestGroup kGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(i32QuestGroupUnique);
        if (kGroup != null)
        {
            i32QuestType = kGroup.GetGroupImportant();
            i16IsReset = kGroup.IsReset();
            i16ChapterUnique = kGroup.GetChapterUnique();
        }
    }
}
