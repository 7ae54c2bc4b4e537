using System;

/// <summary>
/// The last progress announced for each condition of one accepted quest, so a progress notice
/// only speaks of what moved.
/// </summary>
public class QUEST_PARAM_CHECK
{
    public class QUEST_UPDATE_INFO
    {
        public int i32QuestCode;
        public long i64Param;
        public long i64PreParamVal;
    }

    public string strQuestUnique = string.Empty;
    public QUEST_UPDATE_INFO[] kQuestUpdateInfo = new QUEST_UPDATE_INFO[QUEST_CONST.QUEST_CONDITION_MAX];

    public QUEST_PARAM_CHECK()
    {
        for (int i = 0; i < kQuestUpdateInfo.Length; i++)
        {
            kQuestUpdateInfo[i] = new QUEST_UPDATE_INFO();
        }
    }

    public void Init()
    {
        strQuestUnique = string.Empty;
        for (int i = 0; i < kQuestUpdateInfo.Length; i++)
        {
            kQuestUpdateInfo[i].i32QuestCode = 0;
            kQuestUpdateInfo[i].i64Param = 0;
            kQuestUpdateInfo[i].i64PreParamVal = 0;
        }
    }
}
