using System;
using ValtaNix;

namespace Protocol
{
    /// <summary>
    /// One quest's common record: its unique and group, the chain links, the giving and turn-in
    /// NPC and places, the required level per grade, its three conditions, sub-conditions and
    /// rewards (the sub and reward tables fill those slots once the quest is registered).
    /// </summary>
    public class QUEST_COMMON
    {
        public String strQuestUnique = String.Empty;
        public Int32 i32QuestGroupUnique;
        public Int32 i32QuestSort;
        public Int32 i32LangType;
        public String strLangIdx = String.Empty;
        /// <summary>
        /// "0" when the quest has no prerequisite or no follow-up.
        /// </summary>
        public String strPreQuestUnique = "0";
        public String strNextQuestUnique = "0";
        /// <summary>
        /// Required level for each grade (grade 1 in slot 0).
        /// </summary>
        public Int16[] i16RequireLevel = new Int16[QUEST_CONST.QUEST_GRADE_NUM];
        /// <summary>
        /// Giving NPC and its place.
        /// </summary>
        public Int32 i32QuestCharKind;
        public Int32 iCastleUnique;
        public Int32 iSectionUnique;
        public Single fSourceX;
        public Single fSourceZ;
        /// <summary>
        /// How the quest ends (QUEST_CONST.E_QUEST_END_TYPE) and its value: the turn-in NPC kind for
        /// the NPC and trigger types.
        /// </summary>
        public Int32 i32EndType;
        public Int64 i64EndTypeVal;
        public Int32 i32EndCasteUnique;
        public Int32 i32EndSectionUnique;
        public Single fEndPosX;
        public Single fEndPosY;
        /// <summary>
        /// Time limit in seconds; 0 for none.
        /// </summary>
        public Int32 i32QuestTime;
        public Boolean bIsLimit;
        /// <summary>
        /// What acceptance asks beyond the level (QUEST_CONST.eAcceptCheck), with its param and
        /// value: for the item check, the item unique and the count to hold.
        /// </summary>
        public Int32[] i32AcceptCheck = new Int32[QUEST_CONST.PRE_QUEST_ACCEPT_CHECK_MAX];
        public Int64[] i64AcceptCheckParam = new Int64[QUEST_CONST.PRE_QUEST_ACCEPT_CHECK_MAX];
        public Int64[] i64AcceptCheckVal = new Int64[QUEST_CONST.PRE_QUEST_ACCEPT_CHECK_MAX];
        public QUEST_CONDITION[] cQuestCondition = new QUEST_CONDITION[QUEST_CONST.QUEST_CONDITION_MAX];
        public QUEST_COMMON_SUB[] kQuestCommonSub = new QUEST_COMMON_SUB[QUEST_CONST.QUEST_CONDITION_MAX];
        /// <summary>
        /// One reward per grade, grade 1 in slot 0 (AddQuestReward).
        /// </summary>
        public QEUST_REWARD_ITEM[] cQuestRewardItem = new QEUST_REWARD_ITEM[QUEST_CONST.QUEST_GRADE_NUM];

        public QUEST_COMMON()
        {
            for (int i = 0; i < cQuestCondition.Length; i++)
            {
                cQuestCondition[i] = new QUEST_CONDITION();
            }
        }

        /// <summary>
        /// One row of the quest table (NrTableQuest), its columns in the order of the fields above:
        /// unique, group, sort, title's text type and key, previous and next quest, the three
        /// grades' levels, the giving NPC and its place (castle, section, x, z), the end type and
        /// value with the end place (castle, section, x, y), the time limit, the three acceptance
        /// checks (check, param, value), then each condition's code, param, count, char kind and
        /// place (castle, section, x, z).
        /// </summary>
        public void SetData(NDataReader.Row tsRow)
        {
            int col = 0;
            tsRow.GetColumn(col++, out strQuestUnique);
            tsRow.GetColumn(col++, out i32QuestGroupUnique);
            tsRow.GetColumn(col++, out i32QuestSort);
            tsRow.GetColumn(col++, out i32LangType);
            tsRow.GetColumn(col++, out strLangIdx);
            tsRow.GetColumn(col++, out strPreQuestUnique);
            tsRow.GetColumn(col++, out strNextQuestUnique);
            for (int i = 0; i < i16RequireLevel.Length; i++)
            {
                tsRow.GetColumn(col++, out i16RequireLevel[i]);
            }
            tsRow.GetColumn(col++, out i32QuestCharKind);
            tsRow.GetColumn(col++, out iCastleUnique);
            tsRow.GetColumn(col++, out iSectionUnique);
            tsRow.GetColumn(col++, out fSourceX);
            tsRow.GetColumn(col++, out fSourceZ);
            tsRow.GetColumn(col++, out i32EndType);
            tsRow.GetColumn(col++, out i64EndTypeVal);
            tsRow.GetColumn(col++, out i32EndCasteUnique);
            tsRow.GetColumn(col++, out i32EndSectionUnique);
            tsRow.GetColumn(col++, out fEndPosX);
            tsRow.GetColumn(col++, out fEndPosY);
            tsRow.GetColumn(col++, out i32QuestTime);
            for (int i = 0; i < i32AcceptCheck.Length; i++)
            {
                tsRow.GetColumn(col++, out i32AcceptCheck[i]);
                tsRow.GetColumn(col++, out i64AcceptCheckParam[i]);
                tsRow.GetColumn(col++, out i64AcceptCheckVal[i]);
            }
            for (int i = 0; i < cQuestCondition.Length; i++)
            {
                QUEST_CONDITION kCondition = cQuestCondition[i];
                tsRow.GetColumn(col++, out kCondition.i32QuestCode);
                tsRow.GetColumn(col++, out kCondition.i64Param);
                tsRow.GetColumn(col++, out kCondition.i64ParamVal);
                tsRow.GetColumn(col++, out kCondition.i32CharKind);
                tsRow.GetColumn(col++, out kCondition.i32CastleUnique);
                tsRow.GetColumn(col++, out kCondition.i32SectonUnique);
                tsRow.GetColumn(col++, out kCondition.fTargetPosX);
                tsRow.GetColumn(col++, out kCondition.fTargetPosZ);
            }
        }
    }
}
