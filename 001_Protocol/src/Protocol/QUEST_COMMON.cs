using System;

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
    }
}
