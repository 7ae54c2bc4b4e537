/*
 * Keeps the client's copy of the player's quests and drives the quest effects built on it. Ten
 * current-quest slots and a per-group completion dictionary live in m_UserQuestInfo. m_ParamNyf
 * holds a parallel snapshot per slot, and UpdateQuestConNfy compares new progress against it
 * before announcing anything. Quest and group states are derived on demand from these records and
 * the CQuestManager tables. Those states decide when client-made NPCs spawn or vanish, where
 * guides point and which rewards queue. Held-back notices, messages and rewards wait in queues
 * until events replay them, while UpdateEventCheck ends event dramas and counts down the tracked
 * timed quest.
 */
using Teldetec.Framework.Stage;
using static Plugin_Item;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

/// <summary>
/// Several methods reach this class through NrTSingleton&lt;NrQuestSystem&gt;.Instance rather than
/// this, so those calls touch whatever instance the singleton holds. State such as CUR_SEL_QUEST,
/// FailQuest and the auto path is written that way as well as directly.
/// </summary>
internal class NrQuestSystem : NrTSingleton<NrQuestSystem>
{
    /// <summary>
    /// Field initializers run before this body, so m_ParamNyf already exists here as ten null
    /// entries, and each is replaced by a fresh QUEST_PARAM_CHECK. Every method that indexes
    /// m_ParamNyf with 0..9 relies on this having run.
    /// </summary>
    private NrQuestSystem()
    {
        // One parameter snapshot per quest slot; index i always pairs with current quest slot i.
        for (int i = 0; i < 10; i++)
        {
            QUEST_PARAM_CHECK paramCheck = new QUEST_PARAM_CHECK();
            this.m_ParamNyf[i] = paramCheck;
        }
    }

    public void Clear()
    {
    }

    public bool Initialize()
    {
        return true;
    }

    /// <summary>
    /// Flips the flag that GetToggleQuestUnique reads, then asks the quest menu to redraw. GetForm
    /// is used instead of LoadForm, so when it returns null only the flag changes.
    /// </summary>
    public void ToggleQeustUnique()
    {
        this.m_bToggleQuestUnique = !this.m_bToggleQuestUnique;
        RightMenuQuestUI rightMenuQuestUI = (RightMenuQuestUI)NrTSingleton<FormsManager>.Instance.GetForm(G_ID.RIGHTMENU_QUEST_DLG);
        if (rightMenuQuestUI != null)
        {
            rightMenuQuestUI.QuestUpdate();
        }
    }

    public NrQuestCamera GetQuestCamera()
    {
        return this.m_kQuestCamera;
    }

    /// <summary>
    /// The camera wrappers all forward to the single NrQuestCamera made with this object. The field
    /// is not reassigned anywhere in this class, so every caller drives the same camera.
    /// </summary>
    public void SetQuestCamera(NrCharBase kCharBase)
    {
        this.m_kQuestCamera.SetQuestCamera(kCharBase);
    }

    public void SetQuestCameraActive(bool bActive)
    {
        this.m_kQuestCamera.SetACtive(bActive);
    }

    public void ReleaseQuestCamera()
    {
        this.m_kQuestCamera.Release();
    }

    public bool GetToggleQuestUnique()
    {
        return this.m_bToggleQuestUnique;
    }

    /// <summary>
    /// Stores the guide target that GetAutoPath_QuestNPC_CharKind and GetAutoPath_QuestUnique read
    /// back. GetQuestMovePoint and QuestAutoPathStartPlace overwrite it, so only the most recent
    /// guide request is remembered.
    /// </summary>
    public void SetAutoPathInfo(QuestAutoPathInfo curCondition)
    {
        this.m_AutoPathInfo = curCondition;
    }

    public QuestAutoPathInfo GetAutoPathInfo()
    {
        return this.m_AutoPathInfo;
    }

    /// <summary>
    /// Returns 0 when no auto path has been set, so callers can treat 0 as no target NPC kind.
    /// </summary>
    public int GetAutoPath_QuestNPC_CharKind()
    {
        int result;
        if (this.m_AutoPathInfo != null)
        {
            result = this.m_AutoPathInfo.i32CharKind;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Walks from the auto path to the selected condition to the selected quest. Any missing link
    /// gives string.Empty instead of throwing.
    /// </summary>
    public string GetAutoPath_QuestUnique()
    {
        string result;
        if (this.m_AutoPathInfo != null && this.m_AutoPathInfo.kCurSelCondition != null && this.m_AutoPathInfo.kCurSelCondition.m_SelQuest != null)
        {
            result = this.m_AutoPathInfo.kCurSelCondition.m_SelQuest.GetQuestUnique();
        }
        else
        {
            result = string.Empty;
        }
        return result;
    }

    /// <summary>
    /// Empties only the completion dictionary. The ten current slots, their snapshots and the main
    /// and sub lists keep their contents, and IsCompletedQuest returns false for every quest until
    /// records are added again.
    /// </summary>
    public void ClearCompleteQuest()
    {
        this.m_UserQuestInfo.CompleteInfoHasTable.Clear();
    }

    /// <summary>
    /// Each slot object is reset in place with Init. The m_ParamNyf snapshots and the main and sub
    /// lists are left as they were, so SortCurrentQuest and fresh SetCheckParamInfo calls are
    /// needed before those views match the cleared slots.
    /// </summary>
    public void ClearCurrentQuest()
    {
        for (int i = 0; i < 10; i++)
        {
            this.m_UserQuestInfo.stUserCurrentQuestInfo[i].Init();
        }
    }

    /// <summary>
    /// Loads one active quest sent by the server into a free slot, takes its progress snapshot, and
    /// starts the countdown when the quest table gives the quest a time limit. Unlike AcceptQuest,
    /// it does not rebuild the main and sub lists or touch the current selection.
    /// </summary>
    public void AddCurrentQuest(USER_CURRENT_QUEST_INFO_PACKET currentQuest)
    {
        // An already-tracked quest unique is ignored, so resent packets do not create duplicate
        // slots.
        for (int i = 0; i < 10; i++)
        {
            if (currentQuest.strQuestUnique.Equals(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique))
            {
                return;
            }
        }
        // The quest goes into the first empty slot. With all 10 slots in use it is silently
        // dropped.
        for (int j = 0; j < 10; j++)
        {
            // A slot counts as free when its quest unique equals string.Empty, the same test every
            // slot loop in this class uses.
            if (string.Empty == this.m_UserQuestInfo.stUserCurrentQuestInfo[j].strQuestUnique)
            {
                this.m_UserQuestInfo.stUserCurrentQuestInfo[j].SetUserCurrentQuestInfo(currentQuest);
                // The snapshot is taken only after the slot holds the packet's progress values, so
                // a later notice carrying the same values is not announced again.
                this.SetCheckParamInfo(j, this.m_UserQuestInfo.stUserCurrentQuestInfo[j]);
                CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(this.m_UserQuestInfo.stUserCurrentQuestInfo[j].strQuestUnique);
                // Only quests with a positive time limit start the timer. Only the last timed
                // quest added stays in TimeQuestInfo.
                if (questByQuestUnique != null && questByQuestUnique.GetQuestCommon().i32QuestTime > 0)
                {
                    // USER_CURRENT_QUEST_INFO is a reference type here, since GetCurrentQuest can
                    // return null for it. TimeQuestInfo therefore refers to the slot object
                    // itself, and the countdown in UpdateEventCheck lowers this slot's i64LastTime
                    // directly.
                    this.StartTimeQuest(this.m_UserQuestInfo.stUserCurrentQuestInfo[j]);
                    if (this.m_UserQuestInfo.stUserCurrentQuestInfo[j].bFailed == 1)
                    {
                        // A timed quest that arrives already failed is also recorded as FailQuest
                        // through the singleton instance. StopTimeQuest clears it again.
                        NrTSingleton<NrQuestSystem>.Instance.FailQuest = questByQuestUnique;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Snapshots the quest's three condition codes and targets with the player's current values.
    /// UpdateQuestConNfy later compares new values against these to decide what to announce. bNum
    /// must be 0..9.
    /// </summary>
    public void SetCheckParamInfo(int bNum, USER_CURRENT_QUEST_INFO kCurrentInfo)
    {
        string questUnique = kCurrentInfo.strQuestUnique;
        CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(questUnique);
        // When the quest table has no entry for the unique, nothing is written and the snapshot at
        // bNum keeps its previous contents.
        if (questByQuestUnique == null)
        {
            return;
        }
        this.m_ParamNyf[bNum].strQuestUnique = questUnique;
        this.m_ParamNyf[bNum].kQuestUpdateInfo[0].i32QuestCode = questByQuestUnique.GetQuestCommon().cQuestCondition[0].i32QuestCode;
        this.m_ParamNyf[bNum].kQuestUpdateInfo[0].i64Param = questByQuestUnique.GetQuestCommon().cQuestCondition[0].i64Param;
        // Each previous value starts at the player's current progress, so only gains made after
        // this call are announced. For example, a slot loaded with 3 of 10 kills announces when an
        // update brings 4, while a repeated 3 stays silent.
        this.m_ParamNyf[bNum].kQuestUpdateInfo[0].i64PreParamVal = kCurrentInfo.i64ParamVal[0];
        this.m_ParamNyf[bNum].kQuestUpdateInfo[1].i32QuestCode = questByQuestUnique.GetQuestCommon().cQuestCondition[1].i32QuestCode;
        this.m_ParamNyf[bNum].kQuestUpdateInfo[1].i64Param = questByQuestUnique.GetQuestCommon().cQuestCondition[1].i64Param;
        this.m_ParamNyf[bNum].kQuestUpdateInfo[1].i64PreParamVal = kCurrentInfo.i64ParamVal[1];
        this.m_ParamNyf[bNum].kQuestUpdateInfo[2].i32QuestCode = questByQuestUnique.GetQuestCommon().cQuestCondition[2].i32QuestCode;
        this.m_ParamNyf[bNum].kQuestUpdateInfo[2].i64Param = questByQuestUnique.GetQuestCommon().cQuestCondition[2].i64Param;
        this.m_ParamNyf[bNum].kQuestUpdateInfo[2].i64PreParamVal = kCurrentInfo.i64ParamVal[2];
    }

    /// <summary>
    /// Stores a record built from the packet only when the group has none yet. A later packet for
    /// the same group is ignored, so changes to an existing record must go through SetQuestGroup,
    /// CompleteQuest or SetQuestCompleteInfo.
    /// </summary>
    public void AddCompleteQuest(USER_QUEST_COMPLETE_INFO_PACKET kCompleteQuest)
    {
        if (!this.m_UserQuestInfo.CompleteInfoHasTable.ContainsKey(kCompleteQuest.i32GroupUnique))
        {
            USER_QUEST_COMPLETE_INFO completeInfo = new USER_QUEST_COMPLETE_INFO();
            completeInfo.Set(kCompleteQuest);
            this.m_UserQuestInfo.CompleteInfoHasTable[kCompleteQuest.i32GroupUnique] = completeInfo;
        }
    }

    /// <summary>
    /// Decides completion from the group chain rather than from a per-quest flag. The quest must
    /// resolve to a group, appear in that group's sort order, and sort at or before the group's
    /// recorded last quest. Every failed lookup, including a missing manager, yields false.
    /// </summary>
    public bool IsCompletedQuest(string strQuestUnique)
    {
        CQuestManager instance = NrTSingleton<CQuestManager>.Instance;
        bool result;
        if (instance != null)
        {
            int groupIDByQuestUnique = instance.GetGroupIDByQuestUnique(strQuestUnique);
            if (groupIDByQuestUnique == -1)
            {
                result = false;
                return result;
            }
            CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(groupIDByQuestUnique);
            if (questGroupByGroupID == null)
            {
                result = false;
                return result;
            }
            // A negative sort number means the group does not list this quest, so it cannot be
            // placed in the chain and is reported as not completed.
            if (questGroupByGroupID.GetQuestSortNum(strQuestUnique) < 0)
            {
                result = false;
                return result;
            }
            if (this.m_UserQuestInfo.CompleteInfoHasTable.ContainsKey(groupIDByQuestUnique))
            {
                // Example: in a group sorted A=1, B=2, C=3 whose record names B as the last quest,
                // A and B report completed and C does not, because 1 and 2 are at most 2 while 3
                // is not.
                USER_QUEST_COMPLETE_INFO completeInfo = this.m_UserQuestInfo.CompleteInfoHasTable[groupIDByQuestUnique];
                // A quest counts as completed when its sort position in the group is at or before
                // the group's last completed quest. Groups are therefore treated as ordered
                // chains.
                if (questGroupByGroupID.GetQuestSortNum(strQuestUnique) <= questGroupByGroupID.GetQuestSortNum(completeInfo.strLastQuestUnique))
                {
                    result = true;
                    return result;
                }
            }
        }
        result = false;
        return result;
    }

    /// <summary>
    /// Clears every active slot of the group, then updates or creates the group's completion
    /// record. An existing record changes only its grade and cleared flag and keeps
    /// strLastQuestUnique, so IsCompletedQuest still counts the earlier chain. A new record starts
    /// with both grades at 1, whatever i32Grade is, and its chapter, reset flag and type are not
    /// set here. The cleared slots' snapshots and the main and sub lists are not updated.
    /// </summary>
    public void SetResetQuestGroup(CQuestGroup kGroup, int i32GroupUnique, int i32Grade, byte bCleard)
    {
        for (int i = 0; i < 10; i++)
        {
            if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i32QuestGroupUnique == i32GroupUnique)
            {
                this.m_UserQuestInfo.stUserCurrentQuestInfo[i].Init();
            }
        }
        if (this.m_UserQuestInfo.CompleteInfoHasTable.ContainsKey(i32GroupUnique))
        {
            USER_QUEST_COMPLETE_INFO completeInfo = this.m_UserQuestInfo.CompleteInfoHasTable[i32GroupUnique];
            completeInfo.i32CurrentGrade = i32Grade;
            completeInfo.bCleared = bCleard;
        }
        else if (kGroup != null)
        {
            USER_QUEST_COMPLETE_INFO completeInfo = new USER_QUEST_COMPLETE_INFO();
            completeInfo.i32GroupUnique = kGroup.GetGroupUnique();
            completeInfo.i32LastGrade = 1;
            completeInfo.i32CurrentGrade = 1;
            completeInfo.bCleared = bCleard;
            this.m_UserQuestInfo.CompleteInfoHasTable.Add(i32GroupUnique, completeInfo);
        }
    }

    /// <summary>
    /// Resets a whole chapter in two steps: matching active slots are emptied, then matching
    /// completion records take the new current grade. The m_ParamNyf snapshots of the emptied slots
    /// are not reset here.
    /// </summary>
    public void SetResetQuestChapter(short i16ChapterUnique, int i32Grade, short i16IsReset)
    {
        // Only slots with the same chapter and the same reset flag are cleared; other chapters
        // keep their active quests.
        for (int i = 0; i < 10; i++)
        {
            if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i16ChapterUnique == i16ChapterUnique && this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i16IsReset == i16IsReset)
            {
                this.m_UserQuestInfo.stUserCurrentQuestInfo[i].Init();
            }
        }
        // Only fields of the stored objects change here, not the dictionary itself, so changing
        // them while enumerating is allowed.
        using (Dictionary<int, USER_QUEST_COMPLETE_INFO>.ValueCollection.Enumerator enumerator = this.m_UserQuestInfo.CompleteInfoHasTable.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                USER_QUEST_COMPLETE_INFO completeInfo = enumerator.Current;
                if (completeInfo.i16ChapterUnique == i16ChapterUnique && completeInfo.i16IsReset == i16IsReset)
                {
                    completeInfo.i32CurrentGrade = i32Grade;
                    // After a chapter reset the last quest is set to "0" so that the group's chain
                    // is no longer treated as progressed.
                    completeInfo.strLastQuestUnique = "0";
                }
            }
        }
    }

    /// <summary>
    /// Writes the server's view of a group. An existing record is overwritten in grade, last grade,
    /// last quest and cleared flag, but keeps its chapter, reset flag and type. A new record also
    /// copies chapter, reset flag and importance from kGroup. When kGroup is null and no record
    /// exists, nothing is stored and the update is lost.
    /// </summary>
    public void SetQuestGroup(CQuestGroup kGroup, string strLastQuestUnique, int i32GroupUnique, int i32Grade, int i32LastGrade, byte bIsCleared)
    {
        if (this.m_UserQuestInfo.CompleteInfoHasTable.ContainsKey(i32GroupUnique))
        {
            USER_QUEST_COMPLETE_INFO completeInfo = this.m_UserQuestInfo.CompleteInfoHasTable[i32GroupUnique];
            completeInfo.i32CurrentGrade = i32Grade;
            completeInfo.i32LastGrade = i32LastGrade;
            completeInfo.strLastQuestUnique = strLastQuestUnique;
            completeInfo.bCleared = bIsCleared;
        }
        else if (kGroup != null)
        {
            USER_QUEST_COMPLETE_INFO completeInfo = new USER_QUEST_COMPLETE_INFO();
            completeInfo.i16ChapterUnique = kGroup.GetChapterUnique();
            completeInfo.i16IsReset = kGroup.IsReset();
            completeInfo.i32GroupUnique = kGroup.GetGroupUnique();
            completeInfo.i32LastGrade = i32LastGrade;
            completeInfo.bCleared = bIsCleared;
            completeInfo.i32CurrentGrade = i32Grade;
            completeInfo.i32QuestType = kGroup.GetGroupImportant();
            completeInfo.strLastQuestUnique = strLastQuestUnique;
            this.m_UserQuestInfo.CompleteInfoHasTable.Add(i32GroupUnique, completeInfo);
        }
    }

    /// <summary>
    /// Returns null when the group has no record. A short argument binds to the chapter overload
    /// below instead, so group ids must be passed as int.
    /// </summary>
    public USER_QUEST_COMPLETE_INFO GetCompleteQuestInfo(int i32GroupUnique)
    {
        USER_QUEST_COMPLETE_INFO result;
        if (this.m_UserQuestInfo.CompleteInfoHasTable.ContainsKey(i32GroupUnique))
        {
            result = this.m_UserQuestInfo.CompleteInfoHasTable[i32GroupUnique];
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Returns the first completion record of importance 1 in this chapter. The order follows the
    /// dictionary's enumeration. Returns null when none exists.
    /// </summary>
    public USER_QUEST_COMPLETE_INFO GetCompleteQuestInfo(short i16ChapterUnique)
    {
        USER_QUEST_COMPLETE_INFO result;
        using (Dictionary<int, USER_QUEST_COMPLETE_INFO>.ValueCollection.Enumerator enumerator = this.m_UserQuestInfo.CompleteInfoHasTable.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                USER_QUEST_COMPLETE_INFO completeInfo = enumerator.Current;
                if (completeInfo.i32QuestType == 1 && completeInfo.i16ChapterUnique == i16ChapterUnique)
                {
                    result = completeInfo;
                    return result;
                }
            }
        }
        result = null;
        return result;
    }

    /// <summary>
    /// Empty slots are skipped, so an empty strQuestUnique returns false rather than matching a
    /// free slot.
    /// </summary>
    public bool IsCurrentQuest(string strQuestUnique)
    {
        for (int i = 0; i < 10; i++)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
            {
                if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == strQuestUnique)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool AcceptQuest(int i32QuestGroupUnique, string strQuestUnique, int i32Grade, long i64Time, long i64LastTime)
    {
        // Takes the first free slot. Returns false only when the group is unknown. When all 10
        // slots are full nothing is stored and true is still returned.
        for (int i = 0; i < 10; i++)
        {
            if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty)
            {
                CQuestManager instance = NrTSingleton<CQuestManager>.Instance;
                // With no quest manager, the loop still breaks at the first free slot and the
                // method returns true with nothing stored.
                if (instance != null)
                {
                    CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(i32QuestGroupUnique);
                    if (questGroupByGroupID == null)
                    {
                        bool result = false;
                        return result;
                    }
                    // The manager fills the slot through a ref to the array element. The
                    // assignments after it then override grade, times, type, reset flag and
                    // chapter, so whatever the manager put in those fields is replaced.
                    instance.SetUserCurrentQuest(i32QuestGroupUnique, strQuestUnique, ref this.m_UserQuestInfo.stUserCurrentQuestInfo[i]);
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i32Grade = i32Grade;
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64QuestTime = i64Time;
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64LastTime = i64LastTime;
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i32QuestType = questGroupByGroupID.GetGroupImportant();
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i16IsReset = questGroupByGroupID.IsReset();
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i16ChapterUnique = questGroupByGroupID.GetChapterUnique();
                    // The snapshot is taken after every field is set, so it captures whatever
                    // progress the slot holds at acceptance.
                    this.SetCheckParamInfo(i, this.m_UserQuestInfo.stUserCurrentQuestInfo[i]);
                    // The lists are rebuilt after the slot is filled, so the new quest appears in
                    // the main or sub list.
                    this.SortCurrentQuest();
                    // CUR_SEL_QUEST is set and then cleared by SetCurrentSelQuest on the next
                    // line; the net result is an empty selection and a refreshed quest menu.
                    NrTSingleton<NrQuestSystem>.Instance.CUR_SEL_QUEST = strQuestUnique;
                    this.SetCurrentSelQuest();
                }
                break;
            }
        }
        return true;
    }

    public void SortCurrentQuest()
    {
        // The lists are rebuilt from scratch each time. Importance 1 goes to the main list and
        // everything else to the sub list. Slots whose quest or group is unknown are left out of
        // both.
        this.m_UserQuestInfo.mainList.Clear();
        this.m_UserQuestInfo.subList.Clear();
        for (int i = 0; i < 10; i++)
        {
            CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique);
            if (questByQuestUnique != null)
            {
                CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(questByQuestUnique.GetQuestGroupID());
                if (questGroupByGroupID != null)
                {
                    if (questGroupByGroupID.GetGroupImportant() == 1)
                    {
                        // The lists hold the slot objects themselves, so they reflect later
                        // progress. A slot cleared with Init stays in its list until the next sort
                        // rebuilds it.
                        this.m_UserQuestInfo.mainList.Add(this.m_UserQuestInfo.stUserCurrentQuestInfo[i]);
                    }
                    else
                    {
                        this.m_UserQuestInfo.subList.Add(this.m_UserQuestInfo.stUserCurrentQuestInfo[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the current selection and, when GetForm finds the quest menu, asks it to redraw.
    /// </summary>
    public void SetCurrentSelQuest()
    {
        this.CUR_SEL_QUEST = string.Empty;
        RightMenuQuestUI rightMenuQuestUI = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.RIGHTMENU_QUEST_DLG) as RightMenuQuestUI;
        if (rightMenuQuestUI != null)
        {
            rightMenuQuestUI.QuestUpdate();
        }
    }

    /// <summary>
    /// Returns the live list, not a copy. SortCurrentQuest rebuilds it in place, so callers holding
    /// it see that rebuild.
    /// </summary>
    public List<USER_CURRENT_QUEST_INFO> GetMainlist()
    {
        return this.m_UserQuestInfo.mainList;
    }

    public List<USER_CURRENT_QUEST_INFO> GetSublist()
    {
        return this.m_UserQuestInfo.subList;
    }

    /// <summary>
    /// Only an existing record is updated. A group without a record is silently ignored, unlike in
    /// CompleteQuest, which creates one.
    /// </summary>
    public void SetQuestCompleteInfo(int i32GroupUnique, string strLastQuestUnique)
    {
        if (this.m_UserQuestInfo.CompleteInfoHasTable.ContainsKey(i32GroupUnique))
        {
            USER_QUEST_COMPLETE_INFO completeInfo = this.m_UserQuestInfo.CompleteInfoHasTable[i32GroupUnique];
            completeInfo.strLastQuestUnique = strLastQuestUnique;
        }
    }

    /// <summary>
    /// Clears the quest from the slots and records it as the group's last completed quest, so
    /// IsCompletedQuest now covers it and everything before it in the chain. It also drops the
    /// selection if the selection pointed here. The main and sub lists are not rebuilt here.
    /// </summary>
    public void CompleteQuest(string strQuestUnique, int i32GroupUnique, int i32Grade, int i32CurGrade, byte bCleared)
    {
        for (int i = 0; i < 10; i++)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
            {
                if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == strQuestUnique)
                {
                    // Every slot holding this quest is cleared along with its snapshot. The
                    // group's completion record is then created or updated.
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].Init();
                    this.m_ParamNyf[i].Init();
                }
            }
        }
        if (this.m_UserQuestInfo.CompleteInfoHasTable.ContainsKey(i32GroupUnique))
        {
            USER_QUEST_COMPLETE_INFO completeInfo = this.m_UserQuestInfo.CompleteInfoHasTable[i32GroupUnique];
            completeInfo.i32LastGrade = i32Grade;
            completeInfo.i32CurrentGrade = i32CurGrade;
            completeInfo.bCleared = bCleared;
            completeInfo.strLastQuestUnique = strQuestUnique;
        }
        else
        {
            // A new record is built from the arguments. When the group table lacks the group,
            // chapter, reset flag and type are not set, so chapter-based and type-based lookups
            // depend on the record's defaults.
            USER_QUEST_COMPLETE_INFO completeInfo = new USER_QUEST_COMPLETE_INFO();
            completeInfo.i32GroupUnique = i32GroupUnique;
            completeInfo.i32LastGrade = i32Grade;
            completeInfo.i32CurrentGrade = i32CurGrade;
            completeInfo.strLastQuestUnique = strQuestUnique;
            CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(i32GroupUnique);
            if (questGroupByGroupID != null)
            {
                completeInfo.i32QuestType = questGroupByGroupID.GetGroupImportant();
                completeInfo.i16IsReset = questGroupByGroupID.IsReset();
                completeInfo.i16ChapterUnique = questGroupByGroupID.GetChapterUnique();
            }
            this.m_UserQuestInfo.CompleteInfoHasTable.Add(i32GroupUnique, completeInfo);
        }
        // Completing or cancelling the selected quest clears the selection.
        if (NrTSingleton<NrQuestSystem>.Instance.CUR_SEL_QUEST.Equals(strQuestUnique))
        {
            NrTSingleton<NrQuestSystem>.Instance.CUR_SEL_QUEST = string.Empty;
        }
    }

    /// <summary>
    /// Copies the three progress values into the first slot that holds the quest; cQuestCondition
    /// must have at least three entries. Nothing is announced and the snapshot is not advanced
    /// here, so Update or UpdateQuestConNfy can still compare the new values against the old ones.
    /// </summary>
    public void UpdateQuestParamVal(string strQuestUnique, QUEST_CONDITION[] cQuestCondition)
    {
        for (int i = 0; i < 10; i++)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
            {
                if (strQuestUnique == this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique)
                {
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64ParamVal[0] = cQuestCondition[0].i64ParamVal;
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64ParamVal[1] = cQuestCondition[1].i64ParamVal;
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64ParamVal[2] = cQuestCondition[2].i64ParamVal;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike CompleteQuest, only the first matching slot is cleared and no completion record is
    /// written. IsCompletedQuest therefore stays false for a cancelled quest unless the chain
    /// already covered it.
    /// </summary>
    public void CancleQuest(string strQuestUnique)
    {
        for (int i = 0; i < 10; i++)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
            {
                if (strQuestUnique == this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique)
                {
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].Init();
                    this.m_ParamNyf[i].Init();
                    break;
                }
            }
        }
        if (NrTSingleton<NrQuestSystem>.Instance.CUR_SEL_QUEST.Equals(strQuestUnique))
        {
            NrTSingleton<NrQuestSystem>.Instance.CUR_SEL_QUEST = string.Empty;
        }
    }

    /// <summary>
    /// Overwrites all ten slots in order, so the array must hold at least ten entries. Snapshots
    /// and the main and sub lists are not refreshed, so SetCheckParamInfo and SortCurrentQuest are
    /// needed afterwards for messages and lists to match.
    /// </summary>
    public void SetUserCurrentQuestInfo(USER_CURRENT_QUEST_INFO_PACKET[] UserCurrentQeustInfo)
    {
        for (int i = 0; i < 10; i++)
        {
            this.m_UserQuestInfo.stUserCurrentQuestInfo[i].SetUserCurrentQuestInfo(UserCurrentQeustInfo[i]);
        }
    }

    /// <summary>
    /// Returns the live slot array. Writing to its elements changes the stored quest state
    /// directly.
    /// </summary>
    public USER_CURRENT_QUEST_INFO[] GetUserCurrentQuestInfo()
    {
        return this.m_UserQuestInfo.stUserCurrentQuestInfo;
    }

    /// <summary>
    /// Delegates the condition check to the manager and returns false when no manager exists.
    /// </summary>
    public bool CheckQuestComplete(string strQuestUnique, USER_CURRENT_QUEST_INFO cUserCurrentQuestInfo)
    {
        CQuestManager instance = NrTSingleton<CQuestManager>.Instance;
        bool result;
        if (instance != null)
        {
            result = instance.CheckQuestResult(strQuestUnique, cUserCurrentQuestInfo);
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Returns the first slot holding the unique, or null. An empty unique returns null because
    /// empty slots are skipped.
    /// </summary>
    public USER_CURRENT_QUEST_INFO GetCurrentQuest(string strQuestUnique)
    {
        USER_CURRENT_QUEST_INFO result;
        for (int i = 0; i < 10; i++)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
            {
                if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == strQuestUnique)
                {
                    result = this.m_UserQuestInfo.stUserCurrentQuestInfo[i];
                    return result;
                }
            }
        }
        result = null;
        return result;
    }

    /// <summary>
    /// Classifies a quest for the player in a fixed order. An unknown quest or group gives
    /// NOT_ACCEPTABLE_NOT_VIEW; otherwise the completed, active, prerequisite, acceptance and level
    /// checks follow. Group states, client NPC windows, the quest list and the reward close handler
    /// all build on this result.
    /// </summary>
    public QUEST_CONST.eQUESTSTATE GetQuestState(string strQuestUnique)
    {
        // END is the fallback when no manager exists. In that case callers such as
        // QuestGroupClearCheck count every quest as ended.
        QUEST_CONST.eQUESTSTATE result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_END;
        CQuestManager instance = NrTSingleton<CQuestManager>.Instance;
        if (instance == null)
        {
            return result;
        }
        CQuest questByQuestUnique = instance.GetQuestByQuestUnique(strQuestUnique);
        if (questByQuestUnique == null)
        {
            result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_NOT_ACCEPTABLE_NOT_VIEW;
            return result;
        }
        CQuestGroup questGroupByGroupID = instance.GetQuestGroupByGroupID(questByQuestUnique.GetQuestGroupID());
        if (questGroupByGroupID == null)
        {
            result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_NOT_ACCEPTABLE_NOT_VIEW;
            return result;
        }
        // The quest lookup has already succeeded by this point. The states are then checked in
        // order: completed, active, prerequisites, then acceptance. The first match wins.
        if (string.Empty != strQuestUnique)
        {
            if (this.IsCompletedQuest(strQuestUnique))
            {
                result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_END;
            }
            else if (this.IsCurrentQuest(strQuestUnique))
            {
                USER_CURRENT_QUEST_INFO currentQuest = this.GetCurrentQuest(strQuestUnique);
                // A failed active quest reports FAILED before any condition check. Otherwise the
                // quest is CURRENT until every condition passes, and READYCLEAR after that.
                if (currentQuest.bFailed == 0)
                {
                    if (!instance.CheckQuestResult(strQuestUnique, currentQuest))
                    {
                        result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING;
                    }
                    else
                    {
                        result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE;
                    }
                }
                else
                {
                    result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_FAIL;
                }
            }
            else if (!instance.PreQuestChek(strQuestUnique))
            {
                result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_NOT_ACCEPTABLE_NOT_VIEW;
            }
            else if (!instance.PreCheckQuestAccept(strQuestUnique))
            {
                result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_NOT_ACCEPTABLE_VIEW;
            }
            else if (instance.PreCheckQuestAccept(strQuestUnique))
            {
                if (questByQuestUnique != null)
                {
                    // GetChar(1) is the same id that SubCharProcess treats as the player's own
                    // character. Without that character the quest is reported as not viewable,
                    // even when every earlier check passes.
                    NrCharUser charUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
                    int levelIndex = 0;
                    USER_QUEST_COMPLETE_INFO completeQuestInfo = this.GetCompleteQuestInfo(questByQuestUnique.GetQuestGroupID());
                    if (completeQuestInfo != null)
                    {
                        // The required level is indexed by current grade - 1. With no completion
                        // record for the group, index 0 is used. A current grade of 0 would give
                        // index -1.
                        levelIndex = completeQuestInfo.i32CurrentGrade - 1;
                    }
                    // Example: a group record with current grade 2 reads i16RequireLevel[1]. A
                    // level-30 player gets ACCEPTABLE when that entry is 30 or less, and
                    // NOT_ACCEPTABLE_NOT_VIEW otherwise.
                    if (charUser != null && charUser.GetLevel() >= (int)questByQuestUnique.GetQuestCommon().i16RequireLevel[levelIndex])
                    {
                        result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE;
                    }
                    else
                    {
                        result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_NOT_ACCEPTABLE_NOT_VIEW;
                    }
                }
            }
            else
            {
                result = QUEST_CONST.eQUESTSTATE.QUESTSTATE_NONE;
            }
        }
        return result;
    }

    /// <summary>
    /// Advances every active condition that matches both code and param, so one call can send
    /// several requests when several slots or conditions match. Each request carries only code and
    /// param, not i64ParamVal. Example: a talk condition with target 1 and local value 0 sends a
    /// request and becomes 1. A second call finds 1 not below 1 and sends nothing.
    /// </summary>
    public void IncreaseQuestParamVal(int i32QuestCode, long i64Param, long i64ParamVal)
    {
        // Codes of zero or below never match a condition and return before any lookup.
        if (0 >= i32QuestCode)
        {
            return;
        }
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
                {
                    CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique);
                    if (questByQuestUnique != null)
                    {
                        int i32QuestCode2 = questByQuestUnique.GetQuestCommon().cQuestCondition[j].i32QuestCode;
                        if (i32QuestCode2 == i32QuestCode)
                        {
                            long i64Param2 = questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param;
                            if (i64Param2 == i64Param)
                            {
                                // Conditions checked by the server are skipped. For the rest, a
                                // request goes out only while the local value is below the target,
                                // so finished conditions stop sending.
                                if (!questByQuestUnique.IsServerCheck(j))
                                {
                                    if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64ParamVal[j] < questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64ParamVal)
                                    {
                                        GS_QUEST_UPDATE_PARAMVAL_REQ paramValReq = new GS_QUEST_UPDATE_PARAMVAL_REQ();
                                        paramValReq.i32QuestCode = i32QuestCode;
                                        paramValReq.i64Param = i64Param;
                                        SendPacket.GetInstance().SendObject(14007, paramValReq);
                                        // The server request is sent even for a zero or negative
                                        // increase. Only positive amounts are added to the local
                                        // copy.
                                        if (0L < i64ParamVal)
                                        {
                                            this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64ParamVal[j] += i64ParamVal;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A record flagged cleared short-circuits to CLEAR without looking at the quests. Otherwise
    /// each of the group's quests is run through GetQuestState, and the four flags below are
    /// combined.
    /// </summary>
    public QUEST_CONST.E_QUEST_GROUP_STATE QuestGroupClearCheck(int i32QuestGroupID)
    {
        USER_QUEST_COMPLETE_INFO completeQuestInfo = this.GetCompleteQuestInfo(i32QuestGroupID);
        QUEST_CONST.E_QUEST_GROUP_STATE result;
        if (completeQuestInfo != null && completeQuestInfo.bCleared == 1)
        {
            result = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_CLEAR;
        }
        else
        {
            QUEST_CONST.E_QUEST_GROUP_STATE groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_NONE;
            CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(i32QuestGroupID);
            bool anyEnded = false;
            bool allEnded = true;
            bool anyStarted = false;
            bool anyAcceptable = false;
            if (questGroupByGroupID != null)
            {
                using (List<QUEST_SORTID>.Enumerator enumerator = questGroupByGroupID.m_QuestList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        QUEST_SORTID questSortId = enumerator.Current;
                        // GetQuestState runs the manager's checks for every quest in the group, so
                        // each call costs one full state evaluation per listed quest.
                        QUEST_CONST.eQUESTSTATE questState = this.GetQuestState(questSortId.m_strQuestUnique);
                        // States are compared by their numeric value; every state numbered 6 or
                        // above marks the group as started.
                        if (6 <= (int)questState)
                        {
                            anyStarted = true;
                        }
                        if (questState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE)
                        {
                            anyAcceptable = true;
                        }
                        if (questState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_END)
                        {
                            allEnded = false;
                        }
                        if (questState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_END)
                        {
                            anyEnded = true;
                        }
                    }
                }
            }
            // If every quest in the group is CLEAR, the group is CLEAR. If none is cleared and
            // none started, it is HIDE. A group with no quest list also reaches HIDE, because
            // allEnded stays true only when the loop runs.
            if (allEnded)
            {
                // Also reached when the group is missing or its quest list is empty: allEnded
                // starts true, and only a listed quest that is not END can clear it. Example:
                // states END, END give CLEAR, and END, ACCEPTABLE give ONGONIG through
                // anyAcceptable.
                groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_CLEAR;
            }
            else if (!anyEnded && !anyStarted)
            {
                groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_NONE;
            }
            else if (anyAcceptable)
            {
                groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_ONGONIG;
            }
            else if (anyStarted)
            {
                // When some quest ended but none is acceptable or numbered 6 or above, no branch
                // matches and the NONE set at the start is returned.
                groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_ONGONIG;
            }
            result = groupState;
        }
        return result;
    }

    /// <summary>
    /// Uses the same flag logic as the overload above, but strQuestUnique also names a quest to
    /// point at. It stays string.Empty on the cleared-record path and whenever no quest in the loop
    /// sets it.
    /// </summary>
    public QUEST_CONST.E_QUEST_GROUP_STATE QuestGroupClearCheck(int i32QuestGroupID, out string strQuestUnique)
    {
        strQuestUnique = string.Empty;
        USER_QUEST_COMPLETE_INFO completeQuestInfo = this.GetCompleteQuestInfo(i32QuestGroupID);
        QUEST_CONST.E_QUEST_GROUP_STATE result;
        if (completeQuestInfo != null && completeQuestInfo.bCleared == 1)
        {
            result = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_CLEAR;
        }
        else
        {
            QUEST_CONST.E_QUEST_GROUP_STATE groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_NONE;
            CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(i32QuestGroupID);
            bool anyEnded = false;
            bool allEnded = true;
            bool anyStarted = false;
            bool anyAcceptable = false;
            if (questGroupByGroupID != null)
            {
                using (List<QUEST_SORTID>.Enumerator enumerator = questGroupByGroupID.m_QuestList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        QUEST_SORTID questSortId = enumerator.Current;
                        QUEST_CONST.eQUESTSTATE questState = this.GetQuestState(questSortId.m_strQuestUnique);
                        // This overload also reports which quest to point at. The last READY quest
                        // in list order wins over an in-progress one, because its assignment comes
                        // later in the same loop.
                        if (6 <= (int)questState)
                        {
                            if (questState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING || questState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE)
                            {
                                strQuestUnique = questSortId.m_strQuestUnique;
                            }
                            anyStarted = true;
                        }
                        if (questState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE)
                        {
                            anyAcceptable = true;
                            // An acceptable quest overwrites any earlier choice, and a later quest
                            // in the list that sets it again overwrites that. The last assignment
                            // in list order wins.
                            strQuestUnique = questSortId.m_strQuestUnique;
                        }
                        if (questState != QUEST_CONST.eQUESTSTATE.QUESTSTATE_END)
                        {
                            allEnded = false;
                        }
                        if (questState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_END)
                        {
                            anyEnded = true;
                        }
                    }
                }
            }
            if (allEnded)
            {
                groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_CLEAR;
            }
            else if (!anyEnded && !anyStarted)
            {
                // Unlike the overload above, a group with only READY quests reports POSSIBLE
                // instead of HIDE.
                if (anyAcceptable)
                {
                    groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_ACCEPABLE;
                }
                else
                {
                    groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_NONE;
                }
            }
            else if (anyAcceptable)
            {
                // Unlike in the first overload, any acceptable quest here reports ACCEPABLE, even
                // when other quests are ongoing.
                groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_ACCEPABLE;
            }
            else if (anyStarted)
            {
                groupState = QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_ONGONIG;
            }
            result = groupState;
        }
        return result;
    }

    /// <summary>
    /// Walks every group in the manager's sorted table, so the cost grows with the whole table.
    /// Only resettable groups of the chapter are evaluated.
    /// </summary>
    public bool IsClearChapterReset(short i16Chapter)
    {
        // True once any resettable group in the chapter is in a state other than HIDE.
        bool result = false;
        using (SortedDictionary<int, CQuestGroup>.ValueCollection.Enumerator enumerator = NrTSingleton<CQuestManager>.Instance.GetHashQuestGroup().Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                CQuestGroup questGroup = enumerator.Current;
                if (questGroup != null)
                {
                    if (questGroup.GetChapterUnique() == i16Chapter)
                    {
                        if (questGroup.IsReset() == 1)
                        {
                            if (this.QuestGroupClearCheck(questGroup.GetGroupUnique()) != QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_NONE)
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    public bool IsExistChapter(short i16ChapterUnique)
    {
        // Returns false when an active quest belongs to this chapter, and true when none does.
        for (int i = 0; i < 10; i++)
        {
            if (!(string.Empty == this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique))
            {
                if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i16ChapterUnique == i16ChapterUnique)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool IsClearChapterPageALL(short i16Chapter)
    {
        // True only when every importance-1 group in the chapter has a record and is either clear
        // or flagged cleared. A chapter with no such groups returns true.
        bool result = true;
        using (SortedDictionary<int, CQuestGroup>.ValueCollection.Enumerator enumerator = NrTSingleton<CQuestManager>.Instance.GetHashQuestGroup().Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                CQuestGroup questGroup = enumerator.Current;
                if (questGroup.GetChapterUnique() == i16Chapter)
                {
                    if (questGroup.GetGroupImportant() == 1)
                    {
                        // The record lookup goes through the singleton instance, and the clear
                        // check runs on this object. A group with no record fails the whole
                        // chapter, even if its quests are done.
                        USER_QUEST_COMPLETE_INFO completeQuestInfo = NrTSingleton<NrQuestSystem>.Instance.GetCompleteQuestInfo(questGroup.GetGroupUnique());
                        if (completeQuestInfo == null)
                        {
                            result = false;
                            break;
                        }
                        // Either source of clearance is enough: QuestGroupClearCheck returning
                        // CLEAR, or the record's cleared flag holding a non-zero value.
                        if (this.QuestGroupClearCheck(completeQuestInfo.i32GroupUnique) != QUEST_CONST.E_QUEST_GROUP_STATE.E_QUEST_GROUP_STATE_CLEAR && completeQuestInfo.bCleared == 0)
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Deletes one client-made NPC by its character manager id and drops its bookkeeping entry. A
    /// char-code group left empty is removed from the list as well.
    /// </summary>
    public void DelClientNpcList(int i32NpcID)
    {
        for (int i = 0; i < this.m_ClientNpcList.Count; i++)
        {
            NrQuestNpcCheckInfo nrQuestNpcCheckInfo = this.m_ClientNpcList[i];
            for (int j = 0; j < nrQuestNpcCheckInfo.kList.Count; j++)
            {
                NrQuestNpcCheck nrQuestNpcCheck = nrQuestNpcCheckInfo.kList[j];
                // NPC ids are taken to be unique across groups; the first match is deleted and the
                // search of that group stops.
                if (nrQuestNpcCheck.i32ID == i32NpcID)
                {
                    NrTSingleton<NrCharacterManager>.Instance.DeleteChar(nrQuestNpcCheck.i32ID);
                    nrQuestNpcCheckInfo.kList.Remove(nrQuestNpcCheck);
                    if (nrQuestNpcCheckInfo.kList.Count <= 0)
                    {
                        this.m_ClientNpcList.Remove(nrQuestNpcCheckInfo);
                    }
                    break;
                }
            }
        }
    }

    public short GetClientNpcUnique()
    {
        short freeUnique = 0;
        short charUnique = 31300;
        // Client-made NPCs take char uniques 31300..31400 inclusive; the first free one is used.
        // Returns 0 when all 101 are taken.
        while ((int)charUnique <= 31400)
        {
            // Each candidate is checked with one manager lookup, so scanning the full range costs
            // 101 lookups. Callers store the result directly as a CharUnique.
            NrCharBase charByCharUnique = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(charUnique);
            if (charByCharUnique == null)
            {
                freeUnique = charUnique;
                return freeUnique;
            }
            charUnique += 1;
        }
        return 0;
    }

    /// <summary>
    /// Works in two phases against the player's current map and section. First it deletes tracked
    /// NPCs whose quest window has closed, then it spawns table NPCs whose window is open. A table
    /// entry spawns at most one NPC per call, so repeated calls are needed to reach its count.
    /// </summary>
    public void UpdateClientNpc()
    {
        // Same field-scene rule as ClearClientNpc.
        if (Scene.IsCurScene(Scene.Type.FIELD))
        {
            return;
        }
        // The map and section come from the player's own character info, so only spawn entries for
        // the section the player stands in are considered.
        short siMapIndex = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siMapIndex;
        short siSectionID = (short)NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo.m_siSectionID;
        for (int i = 0; i < this.m_ClientNpcList.Count; i++)
        {
            NrQuestNpcCheckInfo nrQuestNpcCheckInfo = this.m_ClientNpcList[i];
            for (int j = 0; j < nrQuestNpcCheckInfo.kList.Count; j++)
            {
                NrQuestNpcCheck nrQuestNpcCheck = nrQuestNpcCheckInfo.kList[j];
                // At most one NPC per group is removed per pass, because the inner loop breaks
                // after a removal. When a whole group empties, i-- keeps the next group from being
                // skipped.
                if (!this.ClinetNpcCreateCheck(nrQuestNpcCheck.kStartCon, nrQuestNpcCheck.kEndCon))
                {
                    NrTSingleton<NrCharacterManager>.Instance.DeleteChar(nrQuestNpcCheck.i32ID);
                    nrQuestNpcCheckInfo.kList.Remove(nrQuestNpcCheck);
                    j--;
                    if (nrQuestNpcCheckInfo.kList.Count <= 0)
                    {
                        this.m_ClientNpcList.Remove(nrQuestNpcCheckInfo);
                        i--;
                    }
                    break;
                }
            }
        }
        EvraVexNpcPosList clientNpcPosList = NrTSingleton<CQuestManager>.Instance.GetClientNpcPosList((int)siMapIndex);
        if (clientNpcPosList != null)
        {
            for (short npcIndex = 0; npcIndex < (short)clientNpcPosList.ClientNpcPosList.Count; npcIndex += 1)
            {
                EvraVexNpcInfo evraVexNpcInfo = clientNpcPosList.ClientNpcPosList[(int)npcIndex];
                if (evraVexNpcInfo != null)
                {
                    if ((int)evraVexNpcInfo.i32DungeonUnique == (int)siMapIndex)
                    {
                        if ((int)evraVexNpcInfo.i16SectionUnique == (int)siSectionID)
                        {
                            if (this.ClinetNpcCreateCheck(evraVexNpcInfo.kStartCon, evraVexNpcInfo.kEndCon))
                            {
                                CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(evraVexNpcInfo.strCharCode);
                                // Example: an entry with i32Count 2 and no live instances spawns
                                // one NPC on this call and another on the next. On the third call
                                // the group holds 2, which is not below 2, so spawning stops.
                                bool limitReached = false;
                                for (int k = 0; k < this.m_ClientNpcList.Count; k++)
                                {
                                    NrQuestNpcCheckInfo spawnedGroup = this.m_ClientNpcList[k];
                                    // Spawning stops once this char code already has as many live
                                    // instances as the table entry's i32Count.
                                    if (spawnedGroup.charCode == evraVexNpcInfo.strCharCode && spawnedGroup.kList.Count >= evraVexNpcInfo.i32Count)
                                    {
                                        limitReached = true;
                                        break;
                                    }
                                }
                                if (!limitReached)
                                {
                                    if (charKindInfo != null)
                                    {
                                        POS3D srcPos = new POS3D
                                        {
                                            x = evraVexNpcInfo.fFixPosX,
                                            y = 0f,
                                            z = evraVexNpcInfo.fFixPosY
                                        };
                                        // Converts the facing angle from degrees to radians;
                                        // 0.0174532924 is about π/180. The facing becomes a unit
                                        // vector (sin, 0, cos). For example, 90 degrees gives (1,
                                        // 0, 0) and 0 degrees gives (0, 0, 1).
                                        float facingRadians = (float)evraVexNpcInfo.i16FixPosA * 0.0174532924f;
                                        POS3D targetPos = new POS3D
                                        {
                                            x = 1f * Mathf.Sin(facingRadians),
                                            y = 0f,
                                            z = 1f * Mathf.Cos(facingRadians)
                                        };
                                        // The factory returns two ids. m_si16UID is stored as
                                        // i16Unique, which IsNPCCharLoaded uses to find the
                                        // character. m_si32CID is stored as i32ID, which
                                        // DeleteChar uses when the NPC is removed.
                                        EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet idSet = NrTSingleton<EvraVexCharFactory>.Instance.GenerateClientChar(evraVexNpcInfo.strCharCode, srcPos, targetPos);
                                        bool groupFound = false;
                                        NrQuestNpcCheck item = new NrQuestNpcCheck
                                        {
                                            i16Unique = idSet.m_si16UID,
                                            i32ID = idSet.m_si32CID,
                                            kEndCon = evraVexNpcInfo.kEndCon,
                                            kStartCon = evraVexNpcInfo.kStartCon
                                        };
                                        NrQuestNpcCheckInfo targetGroup = null;
                                        // A new NPC joins the existing group for its char code, or
                                        // a new group is appended, so each char code keeps one
                                        // group in the list.
                                        for (int l = 0; l < this.m_ClientNpcList.Count; l++)
                                        {
                                            targetGroup = this.m_ClientNpcList[l];
                                            if (targetGroup.charCode == evraVexNpcInfo.strCharCode)
                                            {
                                                targetGroup.kList.Add(item);
                                                groupFound = true;
                                                break;
                                            }
                                        }
                                        if (!groupFound)
                                        {
                                            targetGroup = new NrQuestNpcCheckInfo();
                                            targetGroup.charCode = evraVexNpcInfo.strCharCode;
                                            targetGroup.kList.Add(item);
                                            this.m_ClientNpcList.Add(targetGroup);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void ClearClientNpc()
    {
        // In the field scene client NPCs are left untouched; they are managed only in other
        // scenes.
        if (Scene.IsCurScene(Scene.Type.FIELD))
        {
            return;
        }
        for (int i = 0; i < this.m_ClientNpcList.Count; i++)
        {
            NrQuestNpcCheckInfo nrQuestNpcCheckInfo = this.m_ClientNpcList[i];
            for (int j = 0; j < nrQuestNpcCheckInfo.kList.Count; j++)
            {
                NrQuestNpcCheck nrQuestNpcCheck = nrQuestNpcCheckInfo.kList[j];
                // The character is deleted from the manager using the id recorded when it was
                // spawned.
                NrTSingleton<NrCharacterManager>.Instance.DeleteChar(nrQuestNpcCheck.i32ID);
                nrQuestNpcCheckInfo.kList.Remove(nrQuestNpcCheck);
                // j-- keeps the index on the entry that moved into the removed slot. i-- does the
                // same for the outer list when a group empties. The Clear below empties anything
                // left.
                j--;
                if (nrQuestNpcCheckInfo.kList.Count <= 0)
                {
                    this.m_ClientNpcList.Remove(nrQuestNpcCheckInfo);
                    i--;
                }
            }
        }
        this.m_ClientNpcList.Clear();
    }

    /// <summary>
    /// Counts the sub-character slots 0..9 on the player's own character whose kind is positive.
    /// Returns 0 when that character is missing.
    /// </summary>
    private int SetSubCharCount()
    {
        int subCharCount = 0;
        NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
        int result;
        if (nrCharUser == null)
        {
            result = 0;
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                if (nrCharUser.GetSubChsrKind(i) > 0)
                {
                    subCharCount++;
                }
            }
            result = subCharCount;
        }
        return result;
    }

    /// <summary>
    /// Spawns through MakeClientNpc and records the returned char unique, widened to int, so that
    /// IsCharMadeByGM can recognise it later.
    /// </summary>
    public void MakeClientCharByGM(int i32charKind, POS3D srcPos, POS3D trgPos)
    {
        int item = this.MakeClientNpc(i32charKind, srcPos, trgPos);
        this.m_lsCharGMMaked.Add(item);
    }

    /// <summary>
    /// Linear search over the recorded uniques. The list is unsorted and can hold duplicates,
    /// because Add does not check for them.
    /// </summary>
    public bool IsCharMadeByGM(int si32Unique)
    {
        bool result;
        using (List<int>.Enumerator enumerator = this.m_lsCharGMMaked.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int gmCharUnique = enumerator.Current;
                if (si32Unique == gmCharUnique)
                {
                    result = true;
                    return result;
                }
            }
        }
        result = false;
        return result;
    }

    /// <summary>
    /// List.Remove drops only the first equal entry and does nothing when the unique is absent.
    /// </summary>
    public void RemoveCharMadeByGM(int si32Unique)
    {
        this.m_lsCharGMMaked.Remove(si32Unique);
    }

    /// <summary>
    /// Builds a character from the kind table at the given spot, with height forced to 0 and the
    /// direction copied as given. It registers the character with the manager and tracks it under
    /// its char code. The tracked entry carries no start or end condition.
    /// </summary>
    public short MakeClientNpc(int i32charKind, POS3D srcPos, POS3D trgPos)
    {
        CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(i32charKind);
        NEW_MAKECHAR_INFO makeCharInfo = new NEW_MAKECHAR_INFO();
        makeCharInfo.CharName = TKString.StringChar(charKindInfo.CHARNAME);
        makeCharInfo.CharPos.x = srcPos.x;
        makeCharInfo.CharPos.y = 0f;
        makeCharInfo.CharPos.z = srcPos.z;
        makeCharInfo.Direction.x = trgPos.x;
        makeCharInfo.Direction.y = trgPos.y;
        makeCharInfo.Direction.z = trgPos.z;
        makeCharInfo.CharKind = charKindInfo.CHARKIND;
        // The unique comes from GetClientNpcUnique and is also the value this method returns.
        makeCharInfo.CharUnique = this.GetClientNpcUnique();
        // The returned value is the manager's id. The method returns the char unique instead, and
        // that unique is what GM tracking stores.
        int charId = NrTSingleton<NrCharacterManager>.Instance.SetChar(makeCharInfo, false);
        bool npcFound = false;
        NrQuestNpcCheck item = new NrQuestNpcCheck
        {
            i16Unique = makeCharInfo.CharUnique,
            i32ID = charId
        };
        NrQuestNpcCheckInfo nrQuestNpcCheckInfo = null;
        for (int i = 0; i < this.m_ClientNpcList.Count; i++)
        {
            nrQuestNpcCheckInfo = this.m_ClientNpcList[i];
            if (nrQuestNpcCheckInfo.charCode == charKindInfo.CHARCODE)
            {
                nrQuestNpcCheckInfo.kList.Add(item);
                npcFound = true;
                break;
            }
        }
        if (!npcFound)
        {
            nrQuestNpcCheckInfo = new NrQuestNpcCheckInfo();
            nrQuestNpcCheckInfo.charCode = charKindInfo.CHARCODE;
            nrQuestNpcCheckInfo.kList.Add(item);
            this.m_ClientNpcList.Add(nrQuestNpcCheckInfo);
        }
        return makeCharInfo.CharUnique;
    }

    public void DelClientNpc(string CharCode)
    {
        NrQuestNpcCheckInfo nrQuestNpcCheckInfo = null;
        for (int i = 0; i < this.m_ClientNpcList.Count; i++)
        {
            nrQuestNpcCheckInfo = this.m_ClientNpcList[i];
            if (nrQuestNpcCheckInfo.charCode == CharCode)
            {
                // Removes only the bookkeeping entry for the char code; the characters themselves
                // are not deleted here.
                this.m_ClientNpcList.Remove(nrQuestNpcCheckInfo);
                break;
            }
        }
    }

    /// <summary>
    /// The spawn half of UpdateClientNpc for an explicit dungeon and section, with the same count
    /// limit. It has no removal pass and does nothing in the field scene.
    /// </summary>
    public void AddClientNpc(int i32DunUnique, short i16SecId)
    {
        if (Scene.IsCurScene(Scene.Type.FIELD))
        {
            return;
        }
        EvraVexNpcPosList clientNpcPosList = NrTSingleton<CQuestManager>.Instance.GetClientNpcPosList(i32DunUnique);
        if (clientNpcPosList != null)
        {
            this.SetSubCharCount();
            for (short npcIndex = 0; npcIndex < (short)clientNpcPosList.ClientNpcPosList.Count; npcIndex += 1)
            {
                EvraVexNpcInfo evraVexNpcInfo = clientNpcPosList.ClientNpcPosList[(int)npcIndex];
                if (evraVexNpcInfo != null)
                {
                    if ((int)evraVexNpcInfo.i32DungeonUnique == (int)i32DunUnique)
                    {
                        if ((int)evraVexNpcInfo.i16SectionUnique == (int)i16SecId)
                        {
                            if (this.ClinetNpcCreateCheck(evraVexNpcInfo.kStartCon, evraVexNpcInfo.kEndCon))
                            {
                                CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(evraVexNpcInfo.strCharCode);
                                bool limitReached = false;
                                for (int i = 0; i < this.m_ClientNpcList.Count; i++)
                                {
                                    NrQuestNpcCheckInfo spawnedGroup = this.m_ClientNpcList[i];
                                    if (spawnedGroup.charCode == evraVexNpcInfo.strCharCode && spawnedGroup.kList.Count >= evraVexNpcInfo.i32Count)
                                    {
                                        limitReached = true;
                                        break;
                                    }
                                }
                                if (!limitReached)
                                {
                                    if (charKindInfo != null)
                                    {
                                        POS3D srcPos = new POS3D
                                        {
                                            x = evraVexNpcInfo.fFixPosX,
                                            y = 0f,
                                            z = evraVexNpcInfo.fFixPosY
                                        };
                                        float facingRadians = (float)evraVexNpcInfo.i16FixPosA * 0.0174532924f;
                                        POS3D targetPos = new POS3D
                                        {
                                            x = 1f * Mathf.Sin(facingRadians),
                                            y = 0f,
                                            z = 1f * Mathf.Cos(facingRadians)
                                        };
                                        EvraVexCharUniqueFactory<EvraVexCharFactory>.IDSet idSet = NrTSingleton<EvraVexCharFactory>.Instance.GenerateClientChar(evraVexNpcInfo.strCharCode, srcPos, targetPos);
                                        bool groupFound = false;
                                        NrQuestNpcCheck item = new NrQuestNpcCheck
                                        {
                                            i16Unique = idSet.m_si16UID,
                                            i32ID = idSet.m_si32CID,
                                            kEndCon = evraVexNpcInfo.kEndCon,
                                            kStartCon = evraVexNpcInfo.kStartCon
                                        };
                                        NrQuestNpcCheckInfo targetGroup = null;
                                        for (int j = 0; j < this.m_ClientNpcList.Count; j++)
                                        {
                                            targetGroup = this.m_ClientNpcList[j];
                                            if (targetGroup.charCode == evraVexNpcInfo.strCharCode)
                                            {
                                                targetGroup.kList.Add(item);
                                                groupFound = true;
                                                break;
                                            }
                                        }
                                        if (!groupFound)
                                        {
                                            targetGroup = new NrQuestNpcCheckInfo();
                                            targetGroup.charCode = evraVexNpcInfo.strCharCode;
                                            targetGroup.kList.Add(item);
                                            this.m_ClientNpcList.Add(targetGroup);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates a character at a fixed position from a kind number given as text; Convert.ToInt32
    /// throws when strGroupID is not a valid integer. The character is registered but not tracked
    /// in m_ClientNpcList.
    /// </summary>
    public void SetGroupChars(string strGroupID)
    {
        NEW_MAKECHAR_INFO makeCharInfo = new NEW_MAKECHAR_INFO();
        makeCharInfo.CharName = TKString.StringChar("test npc");
        makeCharInfo.CharKind = Convert.ToInt32(strGroupID);
        makeCharInfo.CharPos.x = 217f;
        makeCharInfo.CharPos.y = 100f;
        makeCharInfo.CharPos.z = 390f;
        // A zero Euler rotation is the identity, and the helper GameObject has no parent, so
        // TransformDirection returns (0, 0, 1). The character faces world forward.
        Quaternion rotation = Quaternion.Euler(0f, 0f, 0f);
        // The helper GameObject is created once and reused by later calls. It serves only as a
        // transform for the direction calculation.
        if (NrQuestSystem.ms_TransObj == null)
        {
            NrQuestSystem.ms_TransObj = new GameObject();
        }
        NrQuestSystem.ms_TransObj.transform.rotation = rotation;
        Vector3 forward = NrQuestSystem.ms_TransObj.transform.TransformDirection(Vector3.forward);
        makeCharInfo.Direction.x = forward.x;
        makeCharInfo.Direction.y = forward.y;
        makeCharInfo.Direction.z = forward.z;
        makeCharInfo.CharUnique = NrTSingleton<NrQuestSystem>.Instance.GetClientNpcUnique();
        NrTSingleton<NrCharacterManager>.Instance.SetChar(makeCharInfo, false);
    }

    /// <summary>
    /// Decides whether a client NPC tied to a quest window should exist now. It does while the
    /// start quest has reached startCon.eQuestCase and the end quest has not reached
    /// endCon.eQuestCase; once the end quest has, a backward walk decides. Both conditions must be
    /// non-null.
    /// </summary>
    public bool ClinetNpcCreateCheck(NrNpcClientCondition startCon, NrNpcClientCondition endCon)
    {
        // A missing end quest gives false before the start quest is looked at.
        CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(endCon.strQuestUnique);
        if (questByQuestUnique == null)
        {
            return false;
        }
        QUEST_CONST.eQUESTSTATE questState = this.GetQuestState(startCon.strQuestUnique);
        // State values are compared as integers. The NPC exists only once the start quest has
        // reached startCon's state, and until the end quest reaches endCon's state.
        if ((int)questState < (int)startCon.eQuestCase)
        {
            return false;
        }
        questState = this.GetQuestState(endCon.strQuestUnique);
        if ((int)questState >= (int)endCon.eQuestCase)
        {
            if (startCon.strQuestUnique.Equals(endCon.strQuestUnique))
            {
                // When start and end name the same quest, reaching the end state removes the NPC
                // without any chain walk.
                return false;
            }
            // When the end state is reached, the prerequisite chain is walked backward. The NPC
            // stays if an earlier link is still below state 8, unless that link is the start quest
            // and has not yet reached its required state.
            int stepCount = 0;
            for (;;)
            {
                // Each step moves from the current quest to its prerequisite. The walk ends with
                // false when a quest's prerequisite has no entry in the table.
                questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(questByQuestUnique.GetQuestCommon().strPreQuestUnique);
                if (questByQuestUnique == null)
                {
                    break;
                }
                questState = this.GetQuestState(questByQuestUnique.GetQuestUnique());
                // Example: the end quest C has reached its end state, and C's prerequisite B is
                // below 8. When B is not the start quest, the NPC stays. When B is the start quest
                // and is below startCon's state, the NPC goes.
                if ((int)questState < 8)
                {
                    if (startCon.strQuestUnique.Equals(questByQuestUnique.GetQuestUnique()))
                    {
                        if ((int)questState < (int)startCon.eQuestCase)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                // A start quest that has already finished means the NPC's window has passed.
                if (questState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_END)
                {
                    if (startCon.strQuestUnique.Equals(questByQuestUnique.GetQuestUnique()))
                    {
                        return false;
                    }
                }
                stepCount++;
                // The walk is capped at 50 steps, so a prerequisite loop in the table cannot hang
                // the client.
                if (stepCount >= 50)
                {
                    return false;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// The setter replaces the whole list, and the replay methods below read whichever list is
    /// current. The list must not be null, because every replay method reads its Count.
    /// </summary>
    public List<NrQuestParamNfyTemp> ParamNfyTempQueue
    {
        get
        {
            return this.m_ParamNfyTempQueue;
        }
        set
        {
            this.m_ParamNfyTempQueue = value;
        }
    }

    /// <summary>
    /// Replays the first unshown notice of the listed codes whose unique equals the monster's kind.
    /// Shown entries stay in the list with bCheck set; nothing here removes them, only
    /// ClearQuestMessage empties the list.
    /// </summary>
    public void UpdateMonQuestMessage(long i64CharKind)
    {
        for (int i = 0; i < this.m_ParamNfyTempQueue.Count; i++)
        {
            NrQuestParamNfyTemp nrQuestParamNfyTemp = this.m_ParamNfyTempQueue[i];
            if (nrQuestParamNfyTemp != null)
            {
                if (!nrQuestParamNfyTemp.bCheck)
                {
                    if (nrQuestParamNfyTemp.i64Unique == i64CharKind)
                    {
                        // Queued notices are only replayed when their code and unique both match.
                        // One notice is replayed per call; bCheck keeps it from replaying twice.
                        if (nrQuestParamNfyTemp.i32Code == 36 || nrQuestParamNfyTemp.i32Code == 116 || nrQuestParamNfyTemp.i32Code == 101 || nrQuestParamNfyTemp.i32Code == 105)
                        {
                            this.Update(nrQuestParamNfyTemp.strQuestUnique, nrQuestParamNfyTemp.stCondition, nrQuestParamNfyTemp.i64Unique);
                            nrQuestParamNfyTemp.bCheck = true;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A read-only version of UpdateItemQuestMessage's search with the same filter, so a caller can
    /// ask whether an item has a pending notice before replaying it.
    /// </summary>
    public bool CheckItemQuestMessage(long i64ItemUnique)
    {
        for (int i = 0; i < this.m_ParamNfyTempQueue.Count; i++)
        {
            NrQuestParamNfyTemp nrQuestParamNfyTemp = this.m_ParamNfyTempQueue[i];
            if (nrQuestParamNfyTemp != null)
            {
                if (!nrQuestParamNfyTemp.bCheck)
                {
                    if (nrQuestParamNfyTemp.i64Unique == i64ItemUnique)
                    {
                        if (nrQuestParamNfyTemp.i32Code == 7 || nrQuestParamNfyTemp.i32Code == 43)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same as UpdateMonQuestMessage, but matched against an item unique and the item codes 7 and
    /// 43.
    /// </summary>
    public void UpdateItemQuestMessage(long i64ItemUnique)
    {
        for (int i = 0; i < this.m_ParamNfyTempQueue.Count; i++)
        {
            NrQuestParamNfyTemp nrQuestParamNfyTemp = this.m_ParamNfyTempQueue[i];
            if (nrQuestParamNfyTemp != null)
            {
                if (!nrQuestParamNfyTemp.bCheck)
                {
                    if (nrQuestParamNfyTemp.i64Unique == i64ItemUnique)
                    {
                        if (nrQuestParamNfyTemp.i32Code == 7 || nrQuestParamNfyTemp.i32Code == 43)
                        {
                            this.Update(nrQuestParamNfyTemp.strQuestUnique, nrQuestParamNfyTemp.stCondition, nrQuestParamNfyTemp.i64Unique);
                            nrQuestParamNfyTemp.bCheck = true;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Battle-end notices are not matched by unique. The first unshown entry with any of the listed
    /// codes is replayed, one per call.
    /// </summary>
    public void UpdateVictoryQuestMessage()
    {
        for (int i = 0; i < this.m_ParamNfyTempQueue.Count; i++)
        {
            NrQuestParamNfyTemp nrQuestParamNfyTemp = this.m_ParamNfyTempQueue[i];
            if (nrQuestParamNfyTemp != null)
            {
                if (!nrQuestParamNfyTemp.bCheck)
                {
                    if (nrQuestParamNfyTemp.i32Code == 14 || nrQuestParamNfyTemp.i32Code == 20 || nrQuestParamNfyTemp.i32Code == 101 || nrQuestParamNfyTemp.i32Code == 117 || nrQuestParamNfyTemp.i32Code == 125 || nrQuestParamNfyTemp.i32Code == 180)
                    {
                        this.Update(nrQuestParamNfyTemp.strQuestUnique, nrQuestParamNfyTemp.stCondition, nrQuestParamNfyTemp.i64Unique);
                        nrQuestParamNfyTemp.bCheck = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replays every notice not yet shown, then empties the queue.
    /// </summary>
    public void ClearQuestMessage()
    {
        for (int i = 0; i < this.m_ParamNfyTempQueue.Count; i++)
        {
            NrQuestParamNfyTemp nrQuestParamNfyTemp = this.m_ParamNfyTempQueue[i];
            if (nrQuestParamNfyTemp != null)
            {
                if (!nrQuestParamNfyTemp.bCheck)
                {
                    // Notices are replayed in list order, each through Update, so the quest menu
                    // can redraw once per notice before the list is emptied.
                    this.Update(nrQuestParamNfyTemp.strQuestUnique, nrQuestParamNfyTemp.stCondition, nrQuestParamNfyTemp.i64Unique);
                    nrQuestParamNfyTemp.bCheck = true;
                }
            }
        }
        this.m_ParamNfyTempQueue.Clear();
    }

    /// <summary>
    /// The order matters: progress messages are shown and the snapshot advanced first, then the
    /// waypoint and the menu redraw from the updated state.
    /// </summary>
    public void Update(string strQuestUnique, QUEST_CONDITION[] kCondition, long i64Unique)
    {
        this.UpdateQuestConNfy(strQuestUnique, kCondition);
        // Waypoints are not redrawn during an NPC talk.
        if (!NrTSingleton<EvraVexLogic>.Instance.GetNPCTalkState())
        {
            this.SetQuestWayPoint();
        }
        // The quest menu is not refreshed on a union world server.
        if (!Global.Client.GetInstance().IsUnionWorldServer((int)Global.Client.m_MyWS))
        {
            RightMenuQuestUI rightMenuQuestUI = (RightMenuQuestUI)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.RIGHTMENU_QUEST_DLG);
            if (rightMenuQuestUI != null)
            {
                rightMenuQuestUI.QuestUpdate();
            }
        }
    }

    public void UpdateQuestConNfy(string strQuestUnique, QUEST_CONDITION[] kCondition)
    {
        CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);
        int i;
        for (i = 0; i < 10; i++)
        {
            if (this.m_ParamNyf[i].strQuestUnique == strQuestUnique)
            {
                break;
            }
        }
        // When no tracked slot holds this quest, slot 9's stored previous values are used for the
        // comparison below.
        if (i >= 10)
        {
            i = 9;
        }
        string conditionText = string.Empty;
        if (questByQuestUnique != null)
        {
            for (int j = 0; j < 3; j++)
            {
                // Only conditions with a positive code are reported. A message fires only when the
                // new value exceeds the last one shown, so repeated or lower notifications stay
                // silent. The stored value is then advanced so each step is announced once.
                if (0 < this.m_ParamNyf[i].kQuestUpdateInfo[j].i32QuestCode)
                {
                    // CheckCondition receives the new value by ref, so the comparison and the text
                    // below use the value as it stands after that call.
                    bool conditionCleared = questByQuestUnique.CheckCondition(questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param, ref kCondition[j].i64ParamVal, j);
                    if (this.m_ParamNyf[i].kQuestUpdateInfo[j].i64PreParamVal < kCondition[j].i64ParamVal)
                    {
                        // Example with a stored value of 2: a new value of 3 that CheckCondition
                        // does not report as met shows a normal message and stores 3. A new value
                        // of 5 that it does report as met gets the suffix, the quest-type message
                        // and the sound, and stores 5. A repeated 5 then shows nothing.
                        conditionText = questByQuestUnique.GetConditionText(kCondition[j].i64ParamVal, j);
                        if (conditionCleared)
                        {
                            string clearedSuffix = NrTSingleton<TableText>.Instance.GetText("Notify", "119");
                            conditionText += clearedSuffix;
                            Main_UI_SystemMessage.ADDMessage(conditionText, SYSTEM_MESSAGE_TYPE.QUEST);
                            TsAudioManager.Container.RequestAudioClip("UI_SFX", "QUEST", "CONDITIONCLEAR", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
                        }
                        else
                        {
                            Main_UI_SystemMessage.ADDMessage(conditionText, SYSTEM_MESSAGE_TYPE.NORMAL);
                        }
                        this.m_ParamNyf[i].kQuestUpdateInfo[j].i64PreParamVal = kCondition[j].i64ParamVal;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both values are shared flags: EventDramaOff is public and set elsewhere, and ShowQuestDlg
    /// resets bChekc to NONE. This property therefore turns false right after the dialog is shown.
    /// </summary>
    public bool IsShowNPCDialog
    {
        get
        {
            // The NPC dialog is shown only while the event drama is off and a quest event is
            // pending.
            return this.EventDramaOff && this.m_kQuestDlgInfo.bChekc == E_EVENT_TYPE.E_EVENT_TYPE_QUEST;
        }
    }

    public bool IsNPCCharLoaded()
    {
        if (this.m_kQuestDlgInfo != null)
        {
            // While the dialog NPC is missing, the dialog waits for the client NPCs with the
            // matching char code. It retargets to the last grounded one. It stays unready if any
            // instance is not yet on the ground.
            NrCharNPC nrCharNPC = (NrCharNPC)NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(this.m_kQuestDlgInfo.i16CharUnique);
            if (nrCharNPC == null)
            {
                // With no client NPCs tracked there is nothing to wait for, so the dialog may
                // open.
                if (this.m_ClientNpcList.Count <= 0)
                {
                    return true;
                }
                for (int i = 0; i < this.m_ClientNpcList.Count; i++)
                {
                    NrQuestNpcCheckInfo nrQuestNpcCheckInfo = this.m_ClientNpcList[i];
                    if (nrQuestNpcCheckInfo.charCode == this.m_kQuestDlgInfo.strCharCode)
                    {
                        // Example: two tracked NPCs with the code, the first grounded and the
                        // second not. The first sets i16CharUnique, then the second forces false.
                        // The next call starts from the first NPC's unique and finds it directly.
                        bool allGrounded = false;
                        for (int j = 0; j < nrQuestNpcCheckInfo.kList.Count; j++)
                        {
                            NrQuestNpcCheck nrQuestNpcCheck = nrQuestNpcCheckInfo.kList[j];
                            nrCharNPC = (NrCharNPC)NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(nrQuestNpcCheck.i16Unique);
                            if (nrCharNPC != null && nrCharNPC.IsGround())
                            {
                                this.m_kQuestDlgInfo.i16CharUnique = nrQuestNpcCheck.i16Unique;
                                allGrounded = true;
                            }
                            else
                            {
                                allGrounded = false;
                                break;
                            }
                        }
                        return allGrounded;
                    }
                }
                // Reached when no tracked group has the dialog's char code. A dialog without a
                // target unique counts as ready; any other missing target keeps it waiting.
                if (this.m_kQuestDlgInfo.i16CharUnique == 0)
                {
                    return true;
                }
            }
            else if (nrCharNPC != null && nrCharNPC.IsGround())
            {
                // Logs the NPC's world position through the error channel before reporting ready.
                TsLog.LogError(nrCharNPC.Get3DGraphicData().GetRootGameObject().transform.position);
                return true;
            }
        }
        // Also reached, giving false, when the dialog info is null or when the NPC exists but is
        // not yet on the ground.
        return false;
    }

    /// <summary>
    /// Opens the talk dialog with the pending talk info when the form loads, and marks the event
    /// consumed either way.
    /// </summary>
    public void ShowQuestDlg()
    {
        NpcTalkUI_DLG npcTalkDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG) as NpcTalkUI_DLG;
        if (npcTalkDlg != null)
        {
            npcTalkDlg.SetDlgInfo(this.m_kQuestDlgInfo);
            npcTalkDlg.Show();
        }
        // The event flag is reset after showing, so the same dialog does not open again on the
        // next check.
        this.m_kQuestDlgInfo.bChekc = E_EVENT_TYPE.E_EVENT_TYPE_NONE;
    }

    /// <summary>
    /// Hides every other form so that only the talk dialog stays visible.
    /// </summary>
    public void StartQuestDlg()
    {
        NrTSingleton<FormsManager>.Instance.HideExcept(G_ID.NPCTALK_DLG);
    }

    public bool IsTrrigerMakeTalkChar
    {
        get
        {
            return this.m_bTrrigerMakeTalkChar;
        }
        set
        {
            this.m_bTrrigerMakeTalkChar = value;
        }
    }

    public USER_CURRENT_QUEST_INFO TimeQuestInfo
    {
        get
        {
            return this.m_TimeQuestInfo;
        }
        set
        {
            this.m_TimeQuestInfo = value;
        }
    }

    public void StartTimeQuest(USER_CURRENT_QUEST_INFO info)
    {
        // Setting the last tick to 0 makes the first one-second step fire on the next update.
        this.m_fTimeQuestEnd = 0f;
        this.m_TimeQuestInfo = info;
    }

    /// <summary>
    /// Ends the countdown and also forgets FailQuest, so a quest that AddCurrentQuest marked as
    /// failed is released here too.
    /// </summary>
    public void StopTimeQuest()
    {
        this.m_fTimeQuestEnd = 0f;
        this.m_TimeQuestInfo = null;
        this.m_FailQuest = null;
    }

    /// <summary>
    /// Does two independent jobs per call. It ends an event drama when the conditions are met, then
    /// advances the timed-quest countdown by at most one second.
    /// </summary>
    public void UpdateEventCheck()
    {
        if (this.EventDramaOff)
        {
            if (Scene.CurScene == Scene.Type.SELSERVER)
            {
                bool isSceneLoaded = StageHelper.CommonTasks.IsSceneLoaded;
                if (isSceneLoaded)
                {
                    // On the server select screen, once the scene has loaded, NONE or PROLOG ends
                    // the drama. PROLOG is also reset, so this runs once.
                    if (this.m_kQuestDlgInfo.bChekc == E_EVENT_TYPE.E_EVENT_TYPE_NONE)
                    {
                        this.EventDramaOff = false;
                        return;
                    }
                    if (this.m_kQuestDlgInfo.bChekc == E_EVENT_TYPE.E_EVENT_TYPE_PROLOG)
                    {
                        this.EventDramaOff = false;
                        this.m_kQuestDlgInfo.bChekc = E_EVENT_TYPE.E_EVENT_TYPE_NONE;
                    }
                }
            }
            else if (this.m_bIsProlog)
            {
                // Outside server select, a pending prolog asks to connect to the game server once
                // and then clears its flags.
                GameMessage.MsgHandler.Handle("Req_CONNECT_GAMESERVER_REQ", new object[]
                {
                    0,
                    NrGlobalReference.eCOUNTRY_CODE.eNONE
                });
                this.EventDramaOff = false;
                this.m_bIsProlog = false;
            }
        }
        // Example: with the last tick at 9.2 seconds, a call at 10.0 finds 0.8 and does nothing. A
        // call at 10.3 finds 1.1, lowers i64LastTime by one and records 10.3. Ticks are therefore
        // at least a second apart, and any lateness is not made up. After StartTimeQuest the last
        // tick is 0, so the first call lowers the time once a second has passed since startup.
        if (this.TimeQuestInfo != null)
        {
            // The countdown is in whole seconds of real time. realtimeSinceStartup ignores
            // Time.timeScale, so pausing the game does not stop it. A failed quest drops straight
            // to 0.
            if (Time.realtimeSinceStartup - this.m_fTimeQuestEnd >= 1f)
            {
                if (this.TimeQuestInfo.i64LastTime > 0L)
                {
                    // A failed quest does not record a tick time, so every later call keeps
                    // resetting the remaining time to 0.
                    if (this.TimeQuestInfo.bFailed == 0)
                    {
                        this.TimeQuestInfo.i64LastTime -= 1L;
                        this.m_fTimeQuestEnd = Time.realtimeSinceStartup;
                    }
                    else
                    {
                        this.TimeQuestInfo.i64LastTime = 0L;
                    }
                }
                else
                {
                    this.TimeQuestInfo.i64LastTime = 0L;
                }
            }
        }
    }

    public void AfterQuestReset()
    {
        // Runs only after a quest reset event, and consumes it by setting the event to NONE.
        if (this.m_kQuestDlgInfo.bChekc == E_EVENT_TYPE.E_EVENT_TYPE_QUEST_RESET)
        {
            this.EventDramaOff = false;
            this.m_kQuestDlgInfo.bChekc = E_EVENT_TYPE.E_EVENT_TYPE_NONE;
            if (!Global.Client.GetInstance().IsUnionWorldServer((int)Global.Client.m_MyWS))
            {
                RightMenuQuestUI rightMenuQuestUI = (RightMenuQuestUI)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.RIGHTMENU_QUEST_DLG);
                if (rightMenuQuestUI != null)
                {
                    rightMenuQuestUI.QuestUpdate();
                }
            }
            // Outside a union world server, the time-attack window is repositioned when it is
            // already shown, and otherwise loaded, positioned and shown.
            if (NrTSingleton<NrQuestSystem>.Instance.TimeQuestInfo != null)
            {
                if (!Global.Client.GetInstance().IsUnionWorldServer((int)Global.Client.m_MyWS))
                {
                    if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.QUESTTIMEATTACK_DLG))
                    {
                        QuestTimeAttack_DLG timeAttackDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.QUESTTIMEATTACK_DLG) as QuestTimeAttack_DLG;
                        if (timeAttackDlg != null)
                        {
                            timeAttackDlg.SetLocationDlg();
                        }
                    }
                    else
                    {
                        QuestTimeAttack_DLG timeAttackDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.QUESTTIMEATTACK_DLG) as QuestTimeAttack_DLG;
                        if (timeAttackDlg != null)
                        {
                            timeAttackDlg.SetLocationDlg();
                            timeAttackDlg.Show();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the pending talk info wholesale. IsShowNPCDialog, ShowQuestDlg, IsNPCCharLoaded and
    /// the event checks all read this object.
    /// </summary>
    public void SetQuestDlgInfo(NrQuestDlgCurrentInfo info)
    {
        this.m_kQuestDlgInfo = info;
    }

    public NrQuestDlgCurrentInfo GetTempInfo()
    {
        return this.m_kQuestDlgInfo;
    }

    /// <summary>
    /// Messages wait here until ShowMsg, which shows them in the order they were pushed.
    /// </summary>
    public void PushMessage(string strMsg, SYSTEM_MESSAGE_TYPE type)
    {
        MESSAGE_TEMP message = new MESSAGE_TEMP();
        message.strMessage = strMsg;
        message.type = type;
        this.m_MessageQueue.Enqueue(message);
    }

    /// <summary>
    /// Drains the whole queue in one call.
    /// </summary>
    public void ShowMsg()
    {
        while (this.m_MessageQueue.Count > 0)
        {
            MESSAGE_TEMP message = this.m_MessageQueue.Dequeue();
            Main_UI_SystemMessage.ADDMessage(message.strMessage, message.type);
        }
    }

    public void AddDebugMsg(string strMsg)
    {
        // The debug queue keeps at most the 30 newest messages; the oldest is dropped first.
        if (this.m_DebugMsgQueue.Count >= 30)
        {
            // Example: with 30 messages queued, adding one drops the oldest first, so the count
            // stays at 30.
            this.m_DebugMsgQueue.Dequeue();
        }
        this.m_DebugMsgQueue.Enqueue(strMsg);
    }

    public string GetDebugMsg()
    {
        string debugMsg = string.Empty;
        while (this.m_DebugMsgQueue.Count > 0)
        {
            // Reading drains the queue, so each message is returned once. Returns an empty string
            // when nothing is queued.
            debugMsg += this.m_DebugMsgQueue.Dequeue();
            // Each message is followed by a line break, including the last one.
            debugMsg += "\n";
        }
        return debugMsg;
    }

    /// <summary>
    /// Returns at the first condition, in slot order, whose code and param match: the quest's
    /// unique when that condition is unmet, and string.Empty when it is met. Later slots are not
    /// checked, so if an earlier quest has already met the same condition, an unmet one further on
    /// is not reported.
    /// </summary>
    public string IsCheckCodeANDParam(QUEST_CONST.eQUESTCODE eCode, long i64Param)
    {
        for (int i = 0; i < 10; i++)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
            {
                for (int j = 0; j < 3; j++)
                {
                    if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique != null)
                    {
                        CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique);
                        if (questByQuestUnique != null)
                        {
                            // The quest unique is returned while the matching condition is still
                            // unmet. An empty result means no quest needs this code and param, or
                            // the matching one is done.
                            if (questByQuestUnique.GetQuestCommon().cQuestCondition[j].i32QuestCode == (int)eCode)
                            {
                                if (questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param == i64Param)
                                {
                                    if (questByQuestUnique.GetQuestCommon().cQuestCondition[j].i32QuestCode == (int)eCode)
                                    {
                                        USER_CURRENT_QUEST_INFO currentQuest = this.GetCurrentQuest(questByQuestUnique.GetQuestUnique());
                                        if (currentQuest != null)
                                        {
                                            if (questByQuestUnique.CheckCondition(i64Param, ref currentQuest.i64ParamVal[j], j))
                                            {
                                                return string.Empty;
                                            }
                                        }
                                    }
                                    return questByQuestUnique.GetQuestUnique();
                                }
                            }
                        }
                    }
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// True when any active quest has a condition with this code, whether or not that condition is
    /// met.
    /// </summary>
    public bool CheckQuestCode(QUEST_CONST.eQUESTCODE eCode)
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (!(string.Empty == this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique))
                {
                    CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique);
                    if (questByQuestUnique != null)
                    {
                        int i32QuestCode = questByQuestUnique.GetQuestCommon().cQuestCondition[j].i32QuestCode;
                        if (i32QuestCode == (int)eCode)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Slots are walked in order, and conditions 0..2 within each, so the array keeps first-seen
    /// order. List.Contains makes the duplicate check linear.
    /// </summary>
    public long[] GetQuestMakeItemUnique()
    {
        List<long> makeItemUniques = new List<long>();
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (!(string.Empty == this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique))
                {
                    CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique);
                    if (questByQuestUnique != null)
                    {
                        int i32QuestCode = questByQuestUnique.GetQuestCommon().cQuestCondition[j].i32QuestCode;
                        // Collects distinct item uniques from the crafting-type conditions. An
                        // empty array means none.
                        if (i32QuestCode == 107 || i32QuestCode == 16 || i32QuestCode == 176)
                        {
                            if (!makeItemUniques.Contains(questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param))
                            {
                                makeItemUniques.Add(questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param);
                            }
                        }
                    }
                }
            }
        }
        return makeItemUniques.ToArray();
    }

    /// <summary>
    /// Returns false when the kind is missing from the kind table. Otherwise it returns true at the
    /// first unmet condition of an active quest that targets this monster.
    /// </summary>
    public bool IsQuestMonster(int i32CharKind)
    {
        CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(i32CharKind);
        bool result;
        if (charKindInfo == null)
        {
            result = false;
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
                {
                    string strQuestUnique = this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique;
                    CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);
                    if (questByQuestUnique != null)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            long i64Param = questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param;
                            int i32QuestCode = questByQuestUnique.GetQuestCommon().cQuestCondition[j].i32QuestCode;
                            // An item condition makes a monster a quest target when the drop table
                            // lists that monster for the item. A kill-type condition does so when
                            // the param is the monster's kind. Conditions already met are skipped.
                            if (i32QuestCode > 0)
                            {
                                if (i32QuestCode == 7 || i32QuestCode == 43 || i32QuestCode == 104 || i32QuestCode == 108 || i32QuestCode == 108 || i32QuestCode == 104)
                                {
                                    QUEST_DROP_ITEM_List questDropItemList = NrTSingleton<CQuestManager>.Instance.GetQuestDropItemList(strQuestUnique);
                                    if (questDropItemList != null)
                                    {
                                        using (List<QUEST_DROP_ITEM>.Enumerator enumerator = questDropItemList.dropItemList.GetEnumerator())
                                        {
                                            while (enumerator.MoveNext())
                                            {
                                                QUEST_DROP_ITEM dropItem = enumerator.Current;
                                                if (dropItem.i64ItemUnique == i64Param && dropItem.strCharCode.Equals(charKindInfo.CHARCODE))
                                                {
                                                    if (questByQuestUnique.CheckCondition(questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param, ref this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64ParamVal[j], j))
                                                    {
                                                        // A met condition skips to the next drop-table row;
                                                        // once the table is exhausted, the condition loop
                                                        // moves on.
                                                        continue;
                                                    }
                                                    result = true;
                                                    return result;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (i32QuestCode == 36 || i32QuestCode == 105 || i32QuestCode == 103 || i32QuestCode == 101 || i32QuestCode == 116 || i32QuestCode == 20)
                                {
                                    if (i64Param == (long)i32CharKind)
                                    {
                                        if (questByQuestUnique.CheckCondition(questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param, ref this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64ParamVal[j], j))
                                        {
                                            continue;
                                        }
                                        result = true;
                                        return result;
                                    }
                                    else if (i32QuestCode == 20 && (long)i32CharKind == questByQuestUnique.GetQuestCommon().cQuestCondition[1].i64Param)
                                    {
                                        if (questByQuestUnique.CheckCondition(questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param, ref this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i64ParamVal[j], j))
                                        {
                                            continue;
                                        }
                                        result = true;
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            result = false;
        }
        return result;
    }

    public string[] Get_Current_Quest_Unique_List()
    {
        List<string> questUniques = new List<string>();
        USER_CURRENT_QUEST_INFO[] userCurrentQuestInfo = this.GetUserCurrentQuestInfo();
        // Iterates over the array's length rather than a fixed 10, and runs GetQuestState once per
        // active quest.
        for (int i = 0; i < userCurrentQuestInfo.Length; i++)
        {
            if (userCurrentQuestInfo[i].strQuestUnique != string.Empty)
            {
                string strQuestUnique = userCurrentQuestInfo[i].strQuestUnique;
                // Quests ready to turn in are left out of the list.
                if (this.GetQuestState(strQuestUnique) != QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE)
                {
                    questUniques.Add(strQuestUnique);
                }
            }
        }
        return questUniques.ToArray();
    }

    /// <summary>
    /// Returns the first active quest, in slot order, that has any condition with one of the listed
    /// codes, or null.
    /// </summary>
    public CQuest GetSubCharQuest()
    {
        int slot = 0;
        while (slot < 10)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[slot].strQuestUnique == string.Empty))
            {
                string strQuestUnique = this.m_UserQuestInfo.stUserCurrentQuestInfo[slot].strQuestUnique;
                CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);
                if (questByQuestUnique != null)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        int i32QuestCode = questByQuestUnique.GetQuestCommon().cQuestCondition[i].i32QuestCode;
                        if (i32QuestCode == 99 || i32QuestCode == 103 || i32QuestCode == 96 || i32QuestCode == 122 || i32QuestCode == 105)
                        {
                            return questByQuestUnique;
                        }
                    }
                }
            }
            slot++;
        }
        return null;
    }

    /// <summary>
    /// True when any active quest has a condition with code 115.
    /// </summary>
    public bool ChekcSellItemQuest()
    {
        int slot = 0;
        while (slot < 10)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[slot].strQuestUnique == string.Empty))
            {
                string strQuestUnique = this.m_UserQuestInfo.stUserCurrentQuestInfo[slot].strQuestUnique;
                CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);
                if (questByQuestUnique != null)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        int i32QuestCode = questByQuestUnique.GetQuestCommon().cQuestCondition[i].i32QuestCode;
                        if (i32QuestCode == 115)
                        {
                            return true;
                        }
                    }
                }
            }
            slot++;
        }
        return false;
    }

    /// <summary>
    /// Same value as GetRewardCount: the number of reward entries still waiting in the queue.
    /// </summary>
    public int I32RewardCount
    {
        get
        {
            return this.m_QuestRewardInfoQueue.Count;
        }
    }

    public float ScrollPos
    {
        get
        {
            return this.m_fScrollPos;
        }
        set
        {
            this.m_fScrollPos = value;
        }
    }

    public bool IsGeneral
    {
        get
        {
            return this.m_bGeneral;
        }
        set
        {
            this.m_bGeneral = value;
        }
    }

    public int GetRewardCount()
    {
        return this.m_QuestRewardInfoQueue.Count;
    }

    /// <summary>
    /// Queues a prepared entry as is. ShowReward shows queued entries one per call.
    /// </summary>
    public void PushRewardInfo(RewardInfo kInfo)
    {
        this.m_QuestRewardInfoQueue.Enqueue(kInfo);
    }

    /// <summary>
    /// Builds the reward window entry for a finished quest from the quest's reward table at the
    /// given grade and the server's verified items. It queues the entry and, when asked, also
    /// prepares the group reward. Nothing is queued or prepared when the table has no entry for the
    /// grade.
    /// </summary>
    public void SetQuestReward(CQuest kQuest, int i32Grade, int type, Item_Verify[] item)
    {
        // Grade is forced into the range 1..2; zero, negative, or 3 and above become 1. The table
        // lookups below use grade - 1, so they only ever read index 0 or 1.
        if (i32Grade <= 0 || i32Grade >= 3)
        {
            // Example: grades 0, 3 and -1 all become 1 and read table index 0, while grade 2 reads
            // index 1.
            i32Grade = 1;
        }
        QEUST_REWARD_ITEM rewardItem = kQuest.GetQuestCommon().cQuestRewardItem[i32Grade - 1];
        if (rewardItem != null)
        {
            int rewardIndex = 0;
            RewardInfo rewardInfo = new RewardInfo();
            rewardInfo.cQuest = kQuest;
            // type is a bit mask. Bit 2 adds experience, bit 4 adds money, bit 8 adds items, and
            // bit 256 adds the group reward. Entries fill slots in that order. SetExp, SetMoney
            // and SetItem ignore slot 3 and above, so at most three entries show.
            if ((type & 2) > 0)
            {
                this.SetExp(rewardItem.i64RewardExp, ref rewardInfo, rewardIndex);
                rewardIndex++;
            }
            if ((type & 4) > 0)
            {
                this.SetMoney(rewardItem.i64RewardMoney, ref rewardInfo, rewardIndex);
                rewardIndex++;
            }
            if ((type & 8) > 0)
            {
                // Example: type 14, that is 2 | 4 | 8, puts experience in slot 0, money in slot 1
                // and the first verified item in slot 2. A second verified item gets slot 3, which
                // SetItem ignores.
                for (int i = 0; i < 3; i++)
                {
                    if (rewardItem.ItemReward[i].i64RewardItemUnique > 0L)
                    {
                        // A table reward item is listed only when the server-verified item array
                        // contains the same unique. item must hold at least 3 entries.
                        for (int j = 0; j < 3; j++)
                        {
                            if (item[j].m_lUnique == rewardItem.ItemReward[i].i64RewardItemUnique)
                            {
                                this.SetItem(rewardItem.ItemReward[i].i64RewardItemUnique, (short)rewardItem.ItemReward[i].i32RewardItemNum, ref rewardInfo, rewardIndex);
                                rewardIndex++;
                                break;
                            }
                        }
                    }
                }
            }
            // A reward window entry is queued only if at least one slot was filled. A mask
            // carrying only the group bit queues nothing here.
            if (0 < rewardIndex)
            {
                this.m_QuestRewardInfoQueue.Enqueue(rewardInfo);
            }
            if ((type & 256) > 0)
            {
                QUEST_GROUP_REWARD questGroupReward = NrTSingleton<CQuestManager>.Instance.GetQuestGroupReward(kQuest.GetQuestGroupID());
                CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(kQuest.GetQuestGroupID());
                if (questGroupReward == null || questGroupByGroupID == null)
                {
                    // The alert text is built from the group id followed by a fixed text.
                    string alertText = kQuest.GetQuestGroupID().ToString() + "의 장보상이 없습니다.";
                    NrTSingleton<NrMainSystem>.Instance.Alert(alertText);
                    // A missing group alone only raises the alert. A missing group reward stops
                    // here, because its arrays are read below.
                    if (questGroupReward == null)
                    {
                        return;
                    }
                }
                GS_QUEST_GROUP_REWARD_ACK rewardAck = new GS_QUEST_GROUP_REWARD_ACK();
                rewardAck.i32QuestGroupUnique = kQuest.GetQuestGroupID();
                rewardAck.i32Grade = i32Grade;
                // The group reward item uses the same clamped grade, so the reward arrays need at
                // least as many entries as that grade.
                rewardAck.stItemInfo.m_lUnique = questGroupReward.i64ItemUnique[i32Grade - 1];
                rewardAck.stItemInfo.m_nNum = questGroupReward.i32ItemNum[i32Grade - 1];
                // SetGroupReward only stores the entry in m_groupReward; ShowGroupReward displays
                // it later.
                this.SetGroupReward(rewardAck);
            }
        }
    }

    /// <summary>
    /// Fills slot bNum with the item's texture and name, plus a count text made from a table text
    /// with the formatted number passed under the name count. bType 0 marks the slot as an item for
    /// ShowReward and the reward dialog.
    /// </summary>
    public void SetItem(long i64ItemUnique, int i32Num, ref RewardInfo rewardinfo, int bNum)
    {
        if (3 <= bNum)
        {
            return;
        }
        string countFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "1078");
        string countText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref countText, new object[]
        {
            countFormat,
            "count",
            ANNUALIZED.Convert((long)i32Num)
        });
        rewardinfo.imgLoder[bNum] = Item_Total_Manager.Get_Instance().Get_Item_Texture(i64ItemUnique);
        rewardinfo.str1[bNum] = Item_Total_Manager.Get_Instance().GetItemNameByItemID(i64ItemUnique);
        rewardinfo.str2[bNum] = countText;
        rewardinfo.i64ItemID[bNum] = i64ItemUnique;
        rewardinfo.bType[bNum] = 0;
    }

    /// <summary>
    /// Same layout as SetItem, with bType 2. The item id is not set for money.
    /// </summary>
    public void SetMoney(long i64Money, ref RewardInfo rewardinfo, int bNum)
    {
        if (3 <= bNum)
        {
            return;
        }
        string countFormat = NrTSingleton<TableText>.Instance.GetText("Interface", "1119");
        string countText = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref countText, new object[]
        {
            countFormat,
            "count",
            ANNUALIZED.Convert(i64Money)
        });
        rewardinfo.imgLoder[bNum] = Item_Total_Manager.Get_Instance().Get_Item_Texture(777777L);
        rewardinfo.str1[bNum] = NrTSingleton<TableText>.Instance.GetText("Interface", "3590");
        rewardinfo.str2[bNum] = countText;
        rewardinfo.bType[bNum] = 2;
    }

    /// <summary>
    /// Shows the amount as formatted text, without a count template; bType is 1.
    /// </summary>
    public void SetExp(long i64Exp, ref RewardInfo rewardinfo, int bNum)
    {
        if (3 <= bNum)
        {
            return;
        }
        rewardinfo.imgLoder[bNum] = Item_Total_Manager.Get_Instance().Get_Item_Texture(777777L);
        rewardinfo.str1[bNum] = NrTSingleton<TableText>.Instance.GetText("Interface", "949");
        rewardinfo.str2[bNum] = ANNUALIZED.Convert(i64Exp);
        rewardinfo.bType[bNum] = 1;
    }

    /// <summary>
    /// Queues a type 3 entry carrying the GENERAL_INFO. ShowReward opens the recruit dialog for it,
    /// using the info's GID.
    /// </summary>
    public void SetGeneral(GENERAL_INFO kInfo)
    {
        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.imgLoder[0] = null;
        rewardInfo.str1[0] = string.Empty;
        rewardInfo.str2[0] = string.Empty;
        rewardInfo.bType[0] = 3;
        rewardInfo.kInfo[0] = kInfo;
        this.m_QuestRewardInfoQueue.Enqueue(rewardInfo);
    }

    /// <summary>
    /// The group reward is held outside the queue and replaces any earlier one. ShowGroupReward
    /// shows it when the last quest's reward dialog closes.
    /// </summary>
    public void SetGroupReward(GS_QUEST_GROUP_REWARD_ACK kInfo)
    {
        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.imgLoder[0] = null;
        rewardInfo.str1[0] = string.Empty;
        rewardInfo.str2[0] = string.Empty;
        rewardInfo.bType[0] = 5;
        rewardInfo.kInfo[0] = kInfo;
        this.m_groupReward = rewardInfo;
    }

    /// <summary>
    /// Shared close handler for the reward-related buttons. button.data must hold a G_ID value, and
    /// the matching form is fetched with LoadForm before the handler decides how to close it.
    /// </summary>
    public void OnClose(IUIObject obj)
    {
        UnityForms.Button button = obj as UnityForms.Button;
        if (null == button)
        {
            return;
        }
        EzForm ezForm = NrTSingleton<FormsManager>.Instance.LoadForm((G_ID)(int)button.data);
        if (ezForm == null)
        {
            return;
        }
        // The button's data holds the form id to handle. The group-reward form closes only after
        // its animation reports UiEnd.
        if ((int)button.data == (int)G_ID.QUEST_GROUPREWARD_DLG)
        {
            CQuestGroupReward cQuestGroupReward = ezForm as CQuestGroupReward;
            // Clicks before UiEnd are ignored, and the window stays open.
            if (cQuestGroupReward != null && cQuestGroupReward.UiEnd)
            {
                ezForm.Close();
            }
        }
        else if ((int)button.data == (int)G_ID.QUEST_REWARD_DLG)
        {
            QuestReward_DLG questRewardDlg = ezForm as QuestReward_DLG;
            if (questRewardDlg == null)
            {
                return;
            }
            CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(questRewardDlg.m_Quest.GetQuestGroupID());
            if (questGroupByGroupID == null)
            {
                // Without a group, the method returns before Close, and the reward dialog stays
                // open.
                return;
            }
            // Closing the reward of a group's last quest shows the group reward. Otherwise, when
            // the next quest is ready, its NPC's talk dialog opens right away.
            if (questGroupByGroupID.GetLastQuest().GetQuestUnique() == questRewardDlg.m_Quest.GetQuestUnique())
            {
                NrTSingleton<NrQuestSystem>.Instance.ShowGroupReward(questGroupByGroupID.GetGroupUnique());
            }
            else if (NrTSingleton<NrQuestSystem>.Instance.GetQuestState(questRewardDlg.m_Quest.GetQuestCommon().strNextQuestUnique) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE)
            {
                CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(questRewardDlg.m_Quest.GetQuestCommon().strNextQuestUnique);
                if (questByQuestUnique != null)
                {
                    CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(questByQuestUnique.GetQuestNpcCharKind());
                    if (charKindInfo != null)
                    {
                        NpcTalkUI_DLG npcTalkDlg = (NpcTalkUI_DLG)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG);
                        npcTalkDlg.SubNPCList = null;
                        // The next quest's NPC talk opens with that quest preselected.
                        npcTalkDlg.SetQuestTalk(charKindInfo.CHARKIND, questByQuestUnique);
                        npcTalkDlg.Show();
                    }
                }
            }
            // The quest reward dialog is closed after either follow-up. The reward queue is not
            // advanced on this path.
            ezForm.Close();
        }
        else
        {
            // Other forms are hidden and the next queued reward is shown, so rewards appear one at
            // a time.
            ezForm.Hide();
            this.ShowReward();
        }
        // Runs on every close path that gets past the early returns.
        EquipSimpleInfoManager.GetInstance().OnEquipItem();
    }

    public void ShowGroupReward(int i32GroupUnique)
    {
        CQuestGroup questGroupByGroupID = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(i32GroupUnique);
        // Groups whose importance value is 10 never show a group reward window.
        if (questGroupByGroupID != null && questGroupByGroupID.GetGroupImportant() == 10)
        {
            return;
        }
        // A group reward already set by SetQuestGroupReward is reused. Otherwise one is built from
        // the table, using the player's current grade, or grade 1 when the group has no completion
        // record.
        if (this.m_groupReward.kInfo[0] == null)
        {
            GS_QUEST_GROUP_REWARD_ACK rewardAck = new GS_QUEST_GROUP_REWARD_ACK();
            QUEST_GROUP_REWARD questGroupReward = NrTSingleton<CQuestManager>.Instance.GetQuestGroupReward(i32GroupUnique);
            if (questGroupReward == null)
            {
                return;
            }
            USER_QUEST_COMPLETE_INFO completeQuestInfo = this.GetCompleteQuestInfo(i32GroupUnique);
            if (completeQuestInfo != null)
            {
                rewardAck.i32Grade = completeQuestInfo.i32CurrentGrade;
            }
            else
            {
                rewardAck.i32Grade = 1;
            }
            rewardAck.i32QuestGroupUnique = i32GroupUnique;
            // Example: current grade 2 reads index 1 of the item and count arrays, and grade 1
            // reads index 0.
            rewardAck.stItemInfo.m_lUnique = questGroupReward.i64ItemUnique[rewardAck.i32Grade - 1];
            rewardAck.stItemInfo.m_nNum = questGroupReward.i32ItemNum[rewardAck.i32Grade - 1];
            this.m_groupReward.kInfo[0] = rewardAck;
        }
        CQuestGroupReward cQuestGroupReward = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.QUEST_GROUPREWARD_DLG) as CQuestGroupReward;
        if (cQuestGroupReward != null)
        {
            cQuestGroupReward.SetData((GS_QUEST_GROUP_REWARD_ACK)this.m_groupReward.kInfo[0]);
            cQuestGroupReward.Show();
        }
    }

    /// <summary>
    /// Shows at most one entry per call. OnClose calls this again when a non-reward form is hidden,
    /// which steps through the queue one window at a time.
    /// </summary>
    public void ShowReward()
    {
        if (this.m_QuestRewardInfoQueue.Count > 0)
        {
            RewardInfo rewardInfo = this.m_QuestRewardInfoQueue.Dequeue();
            if (rewardInfo != null)
            {
                // bType 0..2 (item, experience, money) opens the reward dialog and 3 opens the
                // recruit dialog. Any other type, such as the group type 5, is dequeued without
                // being shown.
                if (3 > rewardInfo.bType[0] && -1 < rewardInfo.bType[0])
                {
                    QuestReward_DLG questRewardDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.QUEST_REWARD_DLG) as QuestReward_DLG;
                    if (questRewardDlg != null)
                    {
                        questRewardDlg.SetRewardInfo(rewardInfo);
                        questRewardDlg.Show();
                    }
                }
                else if (rewardInfo.bType[0] == 3)
                {
                    GeneralRecruit_DLG generalRecruitDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GENERAL_RECURUIT_DLG) as GeneralRecruit_DLG;
                    if (generalRecruitDlg != null)
                    {
                        generalRecruitDlg.SetInfo(((GENERAL_INFO)rewardInfo.kInfo[0]).GID);
                        generalRecruitDlg.Show();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes whichever of the three windows GetForm finds, then drops all queued rewards. The
    /// stored group reward is kept.
    /// </summary>
    public void CloseAllReward()
    {
        QuestReward_DLG questRewardDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.QUEST_REWARD_DLG) as QuestReward_DLG;
        if (questRewardDlg != null)
        {
            questRewardDlg.Close();
        }
        GeneralRecruit_DLG generalRecruitDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GENERAL_RECURUIT_DLG) as GeneralRecruit_DLG;
        if (generalRecruitDlg != null)
        {
            generalRecruitDlg.Close();
        }
        NpcIntro_DLG npcIntroDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.NPCINTRO_DLG) as NpcIntro_DLG;
        if (npcIntroDlg != null)
        {
            npcIntroDlg.Close();
        }
        // The pending rewards are dropped along with the open windows.
        this.m_QuestRewardInfoQueue.Clear();
    }

    /// <summary>
    /// Applies a server update of one sub-character slot to the character with the given unique.
    /// Nothing happens when that character is not an NrCharUser.
    /// </summary>
    public void SubCharProcess(short i16CharUnique, int i32CharKind, byte bCharKindSlot, byte bType)
    {
        NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(i16CharUnique) as NrCharUser;
        if (nrCharUser != null)
        {
            // A positive kind sets the slot; zero or negative removes the sub character in that
            // slot.
            if (0 < i32CharKind)
            {
                CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(i32CharKind);
                // Type 3 gives the summoned sub character a random line from the eco talk table
                // when one exists.
                if (bType == 3)
                {
                    // With type 3 and a kind missing from the table, no SetSubCharKind call is
                    // made and the slot stays as it was.
                    if (charKindInfo != null)
                    {
                        ECO_TALK ecoTalk = NrTSingleton<NrBaseTableManager>.Instance.GetEcoTalk(charKindInfo.CHARCODE);
                        if (ecoTalk != null)
                        {
                            string randTalk = ecoTalk.GetRandTalk();
                            nrCharUser.SetSubCharKind(i32CharKind, (int)bCharKindSlot, randTalk);
                        }
                        else
                        {
                            nrCharUser.SetSubCharKind(i32CharKind, (int)bCharKindSlot);
                        }
                    }
                }
                else
                {
                    nrCharUser.SetSubCharKind(i32CharKind, (int)bCharKindSlot);
                }
                // The notice is shown only for the player's own character, id 1.
                if (nrCharUser.GetID() == 1 && charKindInfo != null)
                {
                    string messageText = NrTSingleton<TableText>.Instance.GetText("Notify", "246");
                    string noticeText = string.Empty;
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref noticeText, new object[]
                    {
                        messageText,
                        "targetname",
                        charKindInfo.CHARNAME
                    });
                    Main_UI_SystemMessage.ADDMessage(noticeText, SYSTEM_MESSAGE_TYPE.NORMAL);
                    // A kind with attribute bit 256 adds a second table message.
                    if (charKindInfo.IsATB(256L))
                    {
                        messageText = NrTSingleton<TableText>.Instance.GetText("Interface", "1175");
                        Main_UI_SystemMessage.ADDMessage(messageText, SYSTEM_MESSAGE_TYPE.NORMAL);
                    }
                }
            }
            else
            {
                nrCharUser.DeleteSubChar(bCharKindSlot);
            }
        }
    }

    /// <summary>
    /// Fills kPointInfo with where to go for a selection and, unless it returns early, records the
    /// result as the auto path. Completed selections go to the turn-in place, others to the
    /// selected condition's place, and bType 0 to the start place. Stored auto paths or client
    /// spawn positions can then refine the spot. Returns -1 or -2 for those negative maps, and 1
    /// otherwise, even when no position was found.
    /// </summary>
    private int GetQuestMovePoint(CSelQuestInfo selQuestInfo, ref NrQuestSystem.QuestPointInfo kPointInfo)
    {
        // Reset puts map and section at -1 and the coordinates, key and kind at 0, so fields not
        // set below keep those values.
        kPointInfo.Reset();
        // A completed selection points at the quest's turn-in place. End types 0 and 2 also set
        // the NPC kind to walk to.
        if (selQuestInfo.m_bComplete)
        {
            kPointInfo.nDesMapIndex = selQuestInfo.m_SelQuest.GetQuestCommon().i32EndCasteUnique;
            kPointInfo.nDesSecIndex = selQuestInfo.m_SelQuest.GetQuestCommon().i32EndSectionUnique;
            kPointInfo.sDesX = (short)selQuestInfo.m_SelQuest.GetQuestCommon().fEndPosX;
            kPointInfo.sDesY = (short)selQuestInfo.m_SelQuest.GetQuestCommon().fEndPosY;
            // The destination key packs map and section into one number as map * 100 + section.
            // For example, map 12 and section 3 give 1203. This only stays unique while section
            // indexes are below 100. The warp and waypoint calls take this packed value.
            kPointInfo.nDesMapIndexSum = kPointInfo.nDesMapIndex * 100 + kPointInfo.nDesSecIndex;
            if (selQuestInfo.m_SelQuest.GetQuestCommon().i32EndType == 0 || selQuestInfo.m_SelQuest.GetQuestCommon().i32EndType == 2)
            {
                // For other end types, CharKInd stays 0 and bGoNPC is not touched.
                kPointInfo.CharKInd = (int)selQuestInfo.m_SelQuest.GetQuestCommon().i64EndTypeVal;
                NrTSingleton<NrAutoPath>.Instance.bGoNPC = true;
            }
        }
        else
        {
            kPointInfo.nDesMapIndex = selQuestInfo.m_SeldQuestCondition.i32CastleUnique;
            kPointInfo.sDesX = (short)selQuestInfo.m_SeldQuestCondition.fTargetPosX;
            kPointInfo.sDesY = (short)selQuestInfo.m_SeldQuestCondition.fTargetPosZ;
            kPointInfo.nDesSecIndex = selQuestInfo.m_SeldQuestCondition.i32SectonUnique;
            kPointInfo.nDesMapIndexSum = kPointInfo.nDesMapIndex * 100 + kPointInfo.nDesSecIndex;
            // For these condition codes the target is the quest's end NPC rather than the
            // condition's own character.
            if (selQuestInfo.m_SeldQuestCondition.i32QuestCode == 30 || selQuestInfo.m_SeldQuestCondition.i32QuestCode == 8 || selQuestInfo.m_SeldQuestCondition.i32QuestCode == 99)
            {
                kPointInfo.CharKInd = (int)selQuestInfo.m_SelQuest.GetQuestCommon().i64EndTypeVal;
                NrTSingleton<NrAutoPath>.Instance.bGoNPC = true;
            }
            else
            {
                CHARKIND_INFO charKindInfo;
                if (selQuestInfo.m_SeldQuestCondition.i32QuestCode == 36 || selQuestInfo.m_SeldQuestCondition.i32QuestCode == 105)
                {
                    // Codes 36 and 105 store the monster kind directly in the condition's param.
                    charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO((int)selQuestInfo.m_SeldQuestCondition.i64Param);
                    if (charKindInfo != null)
                    {
                        kPointInfo.CharKInd = charKindInfo.CHARKIND;
                    }
                }
                else if (selQuestInfo.m_SeldQuestCondition.i32QuestCode == 7 || selQuestInfo.m_SeldQuestCondition.i32QuestCode == 43 || selQuestInfo.m_SeldQuestCondition.i32QuestCode == 104 || selQuestInfo.m_SeldQuestCondition.i32QuestCode == 108)
                {
                    // For item conditions the target is the monster that drops the item, taken
                    // from the quest drop table.
                    QUEST_DROP_ITEM questDropItem = NrTSingleton<CQuestManager>.Instance.GetQuestDropItem(selQuestInfo.m_SelQuest.GetQuestUnique(), selQuestInfo.m_SeldQuestCondition.i64Param);
                    if (questDropItem != null)
                    {
                        charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(questDropItem.strCharCode);
                        if (charKindInfo != null)
                        {
                            kPointInfo.CharKInd = charKindInfo.CHARKIND;
                        }
                    }
                }
                else
                {
                    // Other codes use the quest's own NPC kind when it equals the condition's
                    // kind, and the condition's kind otherwise. CharKInd is set only when the
                    // quest NPC is in the kind table.
                    charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(selQuestInfo.m_SelQuest.GetQuestCommon().i32QuestCharKind);
                    if (charKindInfo != null)
                    {
                        if (charKindInfo.CHARKIND == selQuestInfo.m_SeldQuestCondition.i32CharKind)
                        {
                            kPointInfo.CharKInd = charKindInfo.CHARKIND;
                        }
                        else
                        {
                            kPointInfo.CharKInd = selQuestInfo.m_SeldQuestCondition.i32CharKind;
                        }
                    }
                }
            }
            // A condition with map 0 falls back to the quest's turn-in map and section. The packed
            // destination key is not recomputed here.
            if (kPointInfo.nDesMapIndex == 0)
            {
                kPointInfo.nDesMapIndex = selQuestInfo.m_SelQuest.GetQuestCommon().i32EndCasteUnique;
                kPointInfo.nDesSecIndex = selQuestInfo.m_SelQuest.GetQuestCommon().i32EndSectionUnique;
            }
            // bType 0 means the quest is not yet accepted, so the target is its start place and
            // start NPC.
            if (selQuestInfo.bType == 0)
            {
                kPointInfo.nDesMapIndex = selQuestInfo.m_SelQuest.GetQuestCommon().iCastleUnique;
                kPointInfo.sDesX = (short)selQuestInfo.m_SelQuest.GetQuestCommon().fSourceX;
                kPointInfo.sDesY = (short)selQuestInfo.m_SelQuest.GetQuestCommon().fSourceZ;
                kPointInfo.nDesSecIndex = selQuestInfo.m_SelQuest.GetQuestCommon().iSectionUnique;
                kPointInfo.nDesMapIndexSum = kPointInfo.nDesMapIndex * 100 + kPointInfo.nDesSecIndex;
                CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(selQuestInfo.m_SelQuest.GetQuestCommon().i32QuestCharKind);
                if (charKindInfo != null)
                {
                    kPointInfo.CharKInd = charKindInfo.CHARKIND;
                }
            }
        }
        // A negative map of -1 or -2 is passed to the caller as an error code. Any other negative
        // map continues, with no route set.
        if (kPointInfo.nDesMapIndex < 0)
        {
            if (kPointInfo.nDesMapIndex == -1)
            {
                return -1;
            }
            if (kPointInfo.nDesMapIndex == -2)
            {
                return -2;
            }
        }
        // A key of 0 is left unchanged. SetQuestWayPoint checks nDesMapIndexSum > 0 before
        // drawing.
        if (kPointInfo.nDesMapIndexSum == 0)
        {
            kPointInfo.nDesMapIndexSum = 0;
        }
        QuestAutoPathInfo questAutoPathInfo = new QuestAutoPathInfo();
        // With a known position, a stored auto path for the NPC overrides it. The current section
        // is tried first, then every section of the current map in key order.
        if (0 < kPointInfo.nDesMapIndex && (kPointInfo.sDesX != 0 || kPointInfo.sDesY != 0))
        {
            questAutoPathInfo.i32CharKind = kPointInfo.CharKInd;
            questAutoPathInfo.kCurSelCondition = selQuestInfo;
            NrCharBase nrCharBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
            if (nrCharBase != null && nrCharBase.m_kCharMove != null)
            {
                CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(questAutoPathInfo.i32CharKind);
                if (charKindInfo != null)
                {
                    NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
                    short siMapIndex = myCharInfo.m_kCharMapInfo.m_siMapIndex;
                    byte siSectionID = myCharInfo.m_kCharMapInfo.m_siSectionID;
                    QUEST_AUTO_PATH_POS_CHARCODE autoPath = NrTSingleton<CQuestManager>.Instance.GetAutoPath(siMapIndex, (short)siSectionID, charKindInfo.CHARCODE);
                    if (autoPath == null)
                    {
                        SortedDictionary<byte, DUNGEON_SECTION> dungeonSectionVector = DUNGEON_SECTION_Manager.Get_Instance().Get_Value(siMapIndex);
                        if (dungeonSectionVector != null)
                        {
                            using (SortedDictionary<byte, DUNGEON_SECTION>.ValueCollection.Enumerator enumerator = dungeonSectionVector.Values.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    DUNGEON_SECTION section = enumerator.Current;
                                    byte sec_ID = section.SEC_ID;
                                    autoPath = NrTSingleton<CQuestManager>.Instance.GetAutoPath(siMapIndex, (short)sec_ID, charKindInfo.CHARCODE);
                                    if (autoPath != null)
                                    {
                                        // The auto path lookup uses the player's map. When a path
                                        // is found, it replaces the destination key and
                                        // coordinates, even if the quest target lies on another
                                        // map.
                                        kPointInfo.nDesMapIndexSum = (int)(siMapIndex * 100 + (short)sec_ID);
                                        kPointInfo.sDesX = autoPath.i16DesX;
                                        kPointInfo.sDesY = autoPath.i16DesY;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        kPointInfo.nDesMapIndexSum = (int)(siMapIndex * 100 + (short)siSectionID);
                        kPointInfo.sDesX = autoPath.i16DesX;
                        kPointInfo.sDesY = autoPath.i16DesY;
                    }
                }
            }
        }
        else if (kPointInfo.sDesX == 0 && kPointInfo.sDesY == 0 && 0 < kPointInfo.CharKInd)
        {
            EvraVexNpcPosList clientNpcPosList = NrTSingleton<CQuestManager>.Instance.GetClientNpcPosList(kPointInfo.nDesMapIndex);
            if (clientNpcPosList != null)
            {
                CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(kPointInfo.CharKInd);
                for (short npcIndex = 0; npcIndex < (short)clientNpcPosList.ClientNpcPosList.Count; npcIndex += 1)
                {
                    EvraVexNpcInfo evraVexNpcInfo = clientNpcPosList.ClientNpcPosList[(int)npcIndex];
                    if (evraVexNpcInfo != null)
                    {
                        if ((int)evraVexNpcInfo.i32DungeonUnique == kPointInfo.nDesMapIndex)
                        {
                            if ((int)evraVexNpcInfo.i16SectionUnique == kPointInfo.nDesSecIndex)
                            {
                                if (charKindInfo.CHARCODE == evraVexNpcInfo.strCharCode)
                                {
                                    if (NrTSingleton<NrQuestSystem>.Instance.ClinetNpcCreateCheck(evraVexNpcInfo.kStartCon, evraVexNpcInfo.kEndCon))
                                    {
                                        kPointInfo.nDesMapIndex = evraVexNpcInfo.i32DungeonUnique;
                                        kPointInfo.sDesX = (short)evraVexNpcInfo.fFixPosX;
                                        kPointInfo.sDesY = (short)evraVexNpcInfo.fFixPosY;
                                        float facingRadians = (float)evraVexNpcInfo.i16FixPosA * 0.0174532924f;
                                        // The guide target sits 6 units ahead of the NPC along its
                                        // facing, so the player stops in front of the NPC rather
                                        // than on it. For example, at 0 degrees sDesY grows by 6
                                        // and sDesX is unchanged. The casts to short truncate
                                        // toward zero.
                                        kPointInfo.sDesX += (short)(6f * Mathf.Sin(facingRadians));
                                        kPointInfo.sDesY += (short)(6f * Mathf.Cos(facingRadians));
                                        kPointInfo.nDesSecIndex = (int)evraVexNpcInfo.i16SectionUnique;
                                        kPointInfo.nDesMapIndexSum = kPointInfo.nDesMapIndex * 100 + kPointInfo.nDesSecIndex;
                                        questAutoPathInfo.i32CharKind = kPointInfo.CharKInd;
                                        questAutoPathInfo.kCurSelCondition = selQuestInfo;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // The auto path info is replaced on every successful call, even when no target was found,
        // which leaves an empty entry.
        NrTSingleton<NrQuestSystem>.Instance.SetAutoPathInfo(questAutoPathInfo);
        return 1;
    }

    /// <summary>
    /// Guides the player to a selected quest target. A failed quest only shows the failure message
    /// and alarm; otherwise GetQuestMovePoint resolves the destination and the player is warped
    /// there.
    /// </summary>
    public void QuestAutoPath(CSelQuestInfo selQuestInfo)
    {
        if (selQuestInfo != null)
        {
            USER_CURRENT_QUEST_INFO currentQuest = this.GetCurrentQuest(selQuestInfo.m_SelQuest.GetQuestUnique());
            if (currentQuest != null && currentQuest.bFailed == 1)
            {
                string failFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "2081");
                string failMessage = string.Empty;
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref failMessage, new object[]
                {
                    failFormat,
                    "questname",
                    selQuestInfo.m_SelQuest.GetQuestTitle()
                });
                Main_UI_SystemMessage.ADDMessage(failMessage, SYSTEM_MESSAGE_TYPE.NORMAL);
                QuestFailAlarm_DLG failAlarmDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.QUEST_FAIL_ALARM_DLG) as QuestFailAlarm_DLG;
                if (failAlarmDlg != null)
                {
                    if (selQuestInfo.m_SelQuest != null)
                    {
                        failAlarmDlg.Show();
                    }
                }
                return;
            }
            NrQuestSystem.QuestPointInfo questPointInfo = new NrQuestSystem.QuestPointInfo();
            int questMovePoint = this.GetQuestMovePoint(selQuestInfo, ref questPointInfo);
            // -1 shows a notice. -2 requests entry to the first territory, except in the field
            // scene. Nothing warps in either case.
            if (questMovePoint != 1)
            {
                if (questMovePoint == -1)
                {
                    string noPointMessage = NrTSingleton<TableText>.Instance.GetText("Notify", "2101");
                    Main_UI_SystemMessage.ADDMessage(noPointMessage, SYSTEM_MESSAGE_TYPE.NORMAL);
                }
                else if (questMovePoint == -2)
                {
                    if (Scene.CurScene == Scene.Type.FIELD)
                    {
                        return;
                    }
                    // The first territory id comes from the territory manager. A non-positive id
                    // sends nothing.
                    long firstTid = TerritoryInfoManager.GetInstance().GetFirstTid();
                    if (firstTid > 0L)
                    {
                        GS_TERRITORY_INTO_REQ territoryIntoReq = new GS_TERRITORY_INTO_REQ();
                        territoryIntoReq.TID = firstTid;
                        SendPacket.GetInstance().SendObject(100031, territoryIntoReq);
                    }
                }
                return;
            }
            NrTSingleton<NrAutoPath>.Instance.bGoNPC = true;
            // When the warp is refused, the guide message is not shown; the auto-move sound below
            // still plays.
            if (!NrTSingleton<Warp>.Instance.direct_warp_to_dungeon(eWARP_TYPE.WARP_TYPE_MOVE, questPointInfo.nDesMapIndexSum, questPointInfo.sDesX, questPointInfo.sDesY))
            {
                return;
            }
            Main_UI_SystemMessage.ADDMessage(selQuestInfo.strCon, SYSTEM_MESSAGE_TYPE.QUEST_IMPORTANT_INFO);
        }
        else
        {
            TsLog.LogWarning("null == selQuestInfo", new object[0]);
        }
        // Reached after a successful warp and after the null-selection warning. The failed-quest,
        // error-code and refused-warp paths return before it, so they play no sound.
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "QUEST", "AUTOMOVE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public CQuest FailQuest
    {
        get
        {
            return this.m_FailQuest;
        }
        set
        {
            this.m_FailQuest = value;
        }
    }

    public bool ShowQuestFailMsg
    {
        get
        {
            return this.m_bShowQuestFailMsg;
        }
        set
        {
            this.m_bShowQuestFailMsg = value;
        }
    }

    /// <summary>
    /// Warps toward a quest's start NPC. A known start position is used as is, and the auto path
    /// info is stored only when the player can move. Without one, the client spawn table of the
    /// start map and section supplies the NPC's spot, without checking that spawn's quest window as
    /// GetQuestMovePoint does. In that branch the method returns without warping when the spawn
    /// table is missing or the player cannot move.
    /// </summary>
    public void QuestAutoPathStartPlace(CQuest kQuest)
    {
        int mapIndex = -1;
        int sectionId = -1;
        int mapIndexSum = 0;
        short destX = 0;
        short destY = 0;
        int questCharKind = 0;
        mapIndex = kQuest.GetQuestCommon().iCastleUnique;
        destX = (short)kQuest.GetQuestCommon().fSourceX;
        destY = (short)kQuest.GetQuestCommon().fSourceZ;
        sectionId = kQuest.GetQuestCommon().iSectionUnique;
        // Example: map 12 and section 3 pack to 1203, the key that direct_warp_to_dungeon takes.
        mapIndexSum = mapIndex * 100 + sectionId;
        questCharKind = kQuest.GetQuestCommon().i32QuestCharKind;
        NrTSingleton<NrAutoPath>.Instance.bGoNPC = true;
        // A key of 0 is left as is and passed to the warp unchanged.
        if (mapIndexSum == 0)
        {
            mapIndexSum = 0;
        }
        if (0 < mapIndex && (destX != 0 || destY != 0))
        {
            QuestAutoPathInfo questAutoPathInfo = new QuestAutoPathInfo();
            questAutoPathInfo.i32CharKind = questCharKind;
            questAutoPathInfo.kCurSelCondition = new CSelQuestInfo();
            questAutoPathInfo.kCurSelCondition.m_bComplete = true;
            NrCharBase nrCharBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
            if (nrCharBase != null && nrCharBase.m_kCharMove != null)
            {
                NrTSingleton<NrQuestSystem>.Instance.SetAutoPathInfo(questAutoPathInfo);
            }
        }
        else if (destX == 0 && destY == 0 && 0 < questCharKind)
        {
            EvraVexNpcPosList clientNpcPosList = NrTSingleton<CQuestManager>.Instance.GetClientNpcPosList(mapIndex);
            if (clientNpcPosList == null)
            {
                return;
            }
            CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(questCharKind);
            for (int i = 0; i < clientNpcPosList.ClientNpcPosList.Count; i++)
            {
                EvraVexNpcInfo evraVexNpcInfo = clientNpcPosList.ClientNpcPosList[i];
                if (evraVexNpcInfo != null)
                {
                    if ((int)evraVexNpcInfo.i32DungeonUnique == mapIndex)
                    {
                        if ((int)evraVexNpcInfo.i16SectionUnique == sectionId)
                        {
                            // Only the first matching spawn entry is used. An auto path found on
                            // the current map then replaces the spawn position.
                            if (charKindInfo.CHARCODE == evraVexNpcInfo.strCharCode)
                            {
                                mapIndex = evraVexNpcInfo.i32DungeonUnique;
                                destX = (short)evraVexNpcInfo.fFixPosX;
                                destY = (short)evraVexNpcInfo.fFixPosY;
                                float facingRadians = (float)evraVexNpcInfo.i16FixPosA * 0.0174532924f;
                                // Uses the same 6-unit offset along the NPC's facing as
                                // GetQuestMovePoint, so the player stops in front of the NPC.
                                destX += (short)(6f * Mathf.Sin(facingRadians));
                                destY += (short)(6f * Mathf.Cos(facingRadians));
                                sectionId = (int)evraVexNpcInfo.i16SectionUnique;
                                mapIndexSum = mapIndex * 100 + sectionId;
                                QuestAutoPathInfo questAutoPathInfo = new QuestAutoPathInfo();
                                questAutoPathInfo.i32CharKind = questCharKind;
                                questAutoPathInfo.kCurSelCondition = new CSelQuestInfo();
                                questAutoPathInfo.kCurSelCondition.m_bComplete = true;
                                NrCharBase nrCharBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
                                if (nrCharBase == null || nrCharBase.m_kCharMove == null)
                                {
                                    return;
                                }
                                CHARKIND_INFO autoPathCharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(questAutoPathInfo.i32CharKind);
                                if (autoPathCharKindInfo != null)
                                {
                                    NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
                                    short siMapIndex = myCharInfo.m_kCharMapInfo.m_siMapIndex;
                                    SortedDictionary<byte, DUNGEON_SECTION> dungeonSectionVector = DUNGEON_SECTION_Manager.Get_Instance().Get_Value(siMapIndex);
                                    using (SortedDictionary<byte, DUNGEON_SECTION>.ValueCollection.Enumerator enumerator = (dungeonSectionVector ?? new SortedDictionary<byte, DUNGEON_SECTION>()).Values.GetEnumerator())
                                    {
                                        while (enumerator.MoveNext())
                                        {
                                            DUNGEON_SECTION section = enumerator.Current;
                                            byte sec_ID = section.SEC_ID;
                                            QUEST_AUTO_PATH_POS_CHARCODE autoPath = NrTSingleton<CQuestManager>.Instance.GetAutoPath(siMapIndex, (short)sec_ID, autoPathCharKindInfo.CHARCODE);
                                            if (autoPath != null)
                                            {
                                                mapIndexSum = (int)(siMapIndex * 100 + (short)sec_ID);
                                                destX = autoPath.i16DesX;
                                                destY = autoPath.i16DesY;
                                                break;
                                            }
                                        }
                                    }
                                }
                                NrTSingleton<NrQuestSystem>.Instance.SetAutoPathInfo(questAutoPathInfo);
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Reached from both branches and when no spawn entry matched. In the last case the warp
        // uses the start values read above.
        NrTSingleton<Warp>.Instance.direct_warp_to_dungeon(eWARP_TYPE.WARP_TYPE_MOVE, mapIndexSum, destX, destY);
    }

    /// <summary>
    /// Routes a quest-menu selection. Inactive quests pass straight through unchanged, and failed
    /// ones show the failure notice. Active ones are guided to the first unmet condition among 0
    /// and 1, or else to the original selection. For active quests the returned selection is the
    /// new one built here, even when the original was used for the move.
    /// </summary>
    public CSelQuestInfo QuestAutoPathOnQuestState(CSelQuestInfo selectedCondition)
    {
        USER_CURRENT_QUEST_INFO currentQuest = NrTSingleton<NrQuestSystem>.Instance.GetCurrentQuest(selectedCondition.m_SelQuest.GetQuestUnique());
        CSelQuestInfo result;
        if (currentQuest == null)
        {
            // A quest that is not in the slots is returned as is, without moving the player.
            result = selectedCondition;
        }
        else if (currentQuest.bFailed == 1)
        {
            string failFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "2081");
            string failText = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref failText, new object[]
            {
                failFormat,
                "questname",
                selectedCondition.m_SelQuest.GetQuestTitle()
            });
            Main_UI_SystemMessage.ADDMessage(failText, SYSTEM_MESSAGE_TYPE.NORMAL);
            QuestFailAlarm_DLG failAlarmDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.QUEST_FAIL_ALARM_DLG) as QuestFailAlarm_DLG;
            if (failAlarmDlg != null)
            {
                if (selectedCondition.m_SelQuest != null)
                {
                    failAlarmDlg.Show();
                }
            }
            result = selectedCondition;
        }
        else
        {
            CQuest questQuest = selectedCondition.m_SelQuest;
            CSelQuestInfo cSelQuestInfo = new CSelQuestInfo();
            cSelQuestInfo.m_SelQuest = selectedCondition.m_SelQuest;
            cSelQuestInfo.bType = 1;
            for (int i = 0; i < 3; i++)
            {
                if (questQuest.GetQuestCommon().cQuestCondition[i] != null)
                {
                    if (questQuest.GetQuestCommon().cQuestCondition[i].i32QuestCode > 0)
                    {
                        if (!questQuest.CheckCondition(questQuest.GetQuestCommon().cQuestCondition[i].i64Param, ref currentQuest.i64ParamVal[i], i))
                        {
                            if (currentQuest.bFailed == 0)
                            {
                                // When condition 0 uses code 68 and is not yet met, the instance
                                // inventory opens instead of moving.
                                if (questQuest.GetQuestCommon().cQuestCondition[0].i32QuestCode == 68)
                                {
                                    Inventory_Dlg.SetPosType(E_ITEM_POSTYPE.ITEMPOST_INSTANCE);
                                    NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.INVENTORY_INS_DLG);
                                    result = selectedCondition;
                                    return result;
                                }
                            }
                        }
                    }
                }
            }
            // The colour prefix is prepended to the condition text that is shown after the warp.
            string textColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1101");
            // The first unmet condition of 0 and 1 is guided to. When both are met, or the quest
            // failed, the original selection is used. Condition 2 is not guided.
            if (questQuest.GetQuestCommon().cQuestCondition[0] != null && questQuest.GetQuestCommon().cQuestCondition[0].i32QuestCode > 0 && !questQuest.CheckCondition(questQuest.GetQuestCommon().cQuestCondition[0].i64Param, ref currentQuest.i64ParamVal[0], 0) && currentQuest.bFailed == 0)
            {
                cSelQuestInfo.m_bComplete = false;
                cSelQuestInfo.m_SeldQuestCondition = questQuest.GetQuestCommon().cQuestCondition[0];
                cSelQuestInfo.strCon = textColor + questQuest.GetConditionText(currentQuest.i64ParamVal[0], 0);
                this.QuestAutoPath(cSelQuestInfo);
            }
            else if (questQuest.GetQuestCommon().cQuestCondition[1] != null && questQuest.GetQuestCommon().cQuestCondition[1].i32QuestCode > 0 && !questQuest.CheckCondition(questQuest.GetQuestCommon().cQuestCondition[1].i64Param, ref currentQuest.i64ParamVal[1], 1) && currentQuest.bFailed == 0)
            {
                cSelQuestInfo.m_bComplete = false;
                cSelQuestInfo.m_SeldQuestCondition = questQuest.GetQuestCommon().cQuestCondition[1];
                cSelQuestInfo.strCon = textColor + questQuest.GetConditionText(currentQuest.i64ParamVal[1], 1);
                this.QuestAutoPath(cSelQuestInfo);
            }
            else
            {
                // With no unmet guided condition, the player is moved to the original selection as
                // given.
                this.QuestAutoPath(selectedCondition);
            }
            result = cSelQuestInfo;
        }
        return result;
    }

    public string StrBroadcast
    {
        get
        {
            return this.strBroadcast;
        }
        set
        {
            this.strBroadcast = value;
        }
    }

    public float BroadAddCast
    {
        get
        {
            return this.m_fBroadAddCast;
        }
        set
        {
            this.m_fBroadAddCast = value;
        }
    }

    public int I32BroadCastCount
    {
        get
        {
            return this.m_i32BroadCastCount;
        }
        set
        {
            this.m_i32BroadCastCount = value;
        }
    }

    /// <summary>
    /// Active slots and completion records are both matched by quest type. The emptied slots'
    /// snapshots and the main and sub lists are not updated.
    /// </summary>
    public void QuestInitByType(int i32Type)
    {
        for (int i = 0; i < 10; i++)
        {
            if (!(string.Empty == this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique))
            {
                if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i32QuestType == i32Type)
                {
                    this.m_UserQuestInfo.stUserCurrentQuestInfo[i].Init();
                }
            }
        }
        // Group ids are gathered first and removed afterwards. Removing from the dictionary while
        // enumerating its values would throw InvalidOperationException.
        Queue<int> queue = new Queue<int>();
        using (Dictionary<int, USER_QUEST_COMPLETE_INFO>.ValueCollection.Enumerator enumerator = this.m_UserQuestInfo.CompleteInfoHasTable.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                USER_QUEST_COMPLETE_INFO completeInfo = enumerator.Current;
                if (completeInfo.i32QuestType == i32Type)
                {
                    queue.Enqueue(completeInfo.i32GroupUnique);
                }
            }
        }
        while (queue.Count > 0)
        {
            int i32GroupUnique = queue.Dequeue();
            this.m_UserQuestInfo.CompleteInfoHasTable.Remove(i32GroupUnique);
        }
    }

    /// <summary>
    /// Every assignment is logged with the new value, even when the value does not change.
    /// </summary>
    public bool Event
    {
        get
        {
            return this.m_bEvent;
        }
        set
        {
            this.m_bEvent = value;
            TsLog.Log("public bool Event = {0}", new object[]
            {
                this.m_bEvent
            });
        }
    }

    /// <summary>
    /// Counts occupied slots, giving a result from 0 to 10.
    /// </summary>
    public int GetCurrentQuestCount()
    {
        int questCount = 0;
        for (int i = 0; i < 10; i++)
        {
            if (!(string.Empty == this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique))
            {
                questCount++;
            }
        }
        return questCount;
    }

    /// <summary>
    /// Draws a guide path for the quest in the first occupied slot, or resets the path when any
    /// active quest lies outside the early chapters and pages.
    /// </summary>
    public void SetQuestWayPoint()
    {
        CQuestGroup questGroup = null;
        for (int i = 0; i < 10; i++)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
            {
                // This check covers every active slot, so a single later-chapter quest anywhere
                // turns the waypoint off for all.
                questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i32QuestGroupUnique);
                if (questGroup != null)
                {
                    // Chapters from 2 on, or pages from 3 on, get no waypoint; any drawn path is
                    // reset.
                    if (questGroup.GetChapterUnique() >= 2 || questGroup.GetPageNum() >= 3)
                    {
                        NrTSingleton<NrWayPointManager>.Instance.Reset();
                        return;
                    }
                }
            }
        }
        // The way leads to the quest of the first slot in use.
        string strQuestUnique = string.Empty;
        for (int i = 0; i < 10; i++)
        {
            if (!(this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique == string.Empty))
            {
                strQuestUnique = this.m_UserQuestInfo.stUserCurrentQuestInfo[i].strQuestUnique;
                break;
            }
        }
        USER_CURRENT_QUEST_INFO currentQuest = this.GetCurrentQuest(strQuestUnique);
        if (currentQuest == null)
        {
            return;
        }
        CQuest questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);
        if (questByQuestUnique == null)
        {
            return;
        }
        questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(questByQuestUnique.GetQuestGroupID());
        if (questGroup == null)
        {
            return;
        }
        CSelQuestInfo cSelQuestInfo = new CSelQuestInfo();
        NrQuestSystem.QuestPointInfo questPointInfo = new NrQuestSystem.QuestPointInfo();
        bool noPathFound = true;
        bool secondPass = false;
        for (int j = 0; j < 3; j++)
        {
            if (0 < questByQuestUnique.GetQuestCommon().cQuestCondition[j].i32QuestCode)
            {
                // For a failed quest every positive condition counts as unmet, so the guide goes
                // to its first condition that has a route, even if that condition is met.
                if (!questByQuestUnique.CheckCondition(questByQuestUnique.GetQuestCommon().cQuestCondition[j].i64Param, ref currentQuest.i64ParamVal[j], j) || currentQuest.bFailed != 0)
                {
                    // Code 95 stops the first pass. The second pass below then guides to the first
                    // unmet condition, including code 95.
                    if (questByQuestUnique.GetQuestCommon().cQuestCondition[j].i32QuestCode == 95)
                    {
                        // Example: conditions with codes 5 and 95, both unmet. If code 5 yields a
                        // route, the first pass draws it and stops. If not, code 95 ends the first
                        // pass, and the second pass tries code 5 again, then code 95 itself.
                        secondPass = true;
                        break;
                    }
                    cSelQuestInfo.Init();
                    cSelQuestInfo.m_bComplete = false;
                    cSelQuestInfo.m_SeldQuestCondition = questByQuestUnique.GetQuestCommon().cQuestCondition[j];
                    cSelQuestInfo.m_SelQuest = questByQuestUnique;
                    cSelQuestInfo.bType = 1;
                    if (this.GetQuestMovePoint(cSelQuestInfo, ref questPointInfo) == 1)
                    {
                        if (questPointInfo.nDesMapIndexSum > 0)
                        {
                            NrTSingleton<NrWayPointManager>.Instance.FindGuidePathAndDraw(questPointInfo.nDesMapIndexSum, questPointInfo.sDesX, questPointInfo.sDesY);
                            noPathFound = false;
                            break;
                        }
                    }
                }
            }
        }
        if (secondPass)
        {
            // The second pass reloads slot, quest and group, then repeats the loop without the
            // code-95 stop.
            currentQuest = this.GetCurrentQuest(strQuestUnique);
            if (currentQuest == null)
            {
                return;
            }
            questByQuestUnique = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(strQuestUnique);
            if (questByQuestUnique == null)
            {
                return;
            }
            questGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID(questByQuestUnique.GetQuestGroupID());
            if (questGroup == null)
            {
                return;
            }
            for (int k = 0; k < 3; k++)
            {
                if (0 < questByQuestUnique.GetQuestCommon().cQuestCondition[k].i32QuestCode)
                {
                    if (!questByQuestUnique.CheckCondition(questByQuestUnique.GetQuestCommon().cQuestCondition[k].i64Param, ref currentQuest.i64ParamVal[k], k) || currentQuest.bFailed != 0)
                    {
                        cSelQuestInfo.Init();
                        cSelQuestInfo.m_bComplete = false;
                        cSelQuestInfo.m_SeldQuestCondition = questByQuestUnique.GetQuestCommon().cQuestCondition[k];
                        cSelQuestInfo.m_SelQuest = questByQuestUnique;
                        cSelQuestInfo.bType = 1;
                        if (this.GetQuestMovePoint(cSelQuestInfo, ref questPointInfo) == 1)
                        {
                            if (questPointInfo.nDesMapIndexSum > 0)
                            {
                                NrTSingleton<NrWayPointManager>.Instance.FindGuidePathAndDraw(questPointInfo.nDesMapIndexSum, questPointInfo.sDesX, questPointInfo.sDesY);
                                noPathFound = false;
                                break;
                            }
                        }
                    }
                }
            }
        }
        // When no unmet condition produced a path, the guide points at the turn-in place.
        if (noPathFound)
        {
            cSelQuestInfo.Init();
            cSelQuestInfo.m_bComplete = true;
            // Condition 0 only fills the selection; with m_bComplete true, GetQuestMovePoint uses
            // the quest's turn-in place.
            cSelQuestInfo.m_SeldQuestCondition = questByQuestUnique.GetQuestCommon().cQuestCondition[0];
            cSelQuestInfo.m_SelQuest = questByQuestUnique;
            cSelQuestInfo.bType = 1;
            if (this.GetQuestMovePoint(cSelQuestInfo, ref questPointInfo) != 1)
            {
                return;
            }
            if (questPointInfo.nDesMapIndexSum > 0)
            {
                NrTSingleton<NrWayPointManager>.Instance.FindGuidePathAndDraw(questPointInfo.nDesMapIndexSum, questPointInfo.sDesX, questPointInfo.sDesY);
            }
        }
    }

    /// <summary>
    /// Applies a GM group change. Matching slots are emptied, and an existing record gets the
    /// grades and cleared flag but keeps its last quest. A missing record is stored as the packet's
    /// own info object, keyed by that object's group unique.
    /// </summary>
    public void SetQuestGroupGM(GS_QUEST_GROUP_UPDATE_GM_NFY pNfy)
    {
        for (int i = 0; i < 10; i++)
        {
            // A GM update clears any active slot of the group. It then updates the existing record
            // or stores the packet's record object directly.
            if (this.m_UserQuestInfo.stUserCurrentQuestInfo[i].i32QuestGroupUnique == pNfy.info.i32GroupUnique)
            {
                this.m_UserQuestInfo.stUserCurrentQuestInfo[i].Init();
            }
        }
        if (this.m_UserQuestInfo.CompleteInfoHasTable.ContainsKey(pNfy.info.i32GroupUnique))
        {
            USER_QUEST_COMPLETE_INFO completeInfo = this.m_UserQuestInfo.CompleteInfoHasTable[pNfy.info.i32GroupUnique];
            completeInfo.i32CurrentGrade = pNfy.info.i32CurrentGrade;
            completeInfo.i32LastGrade = pNfy.info.i32LastGrade;
            completeInfo.bCleared = pNfy.info.bCleared;
        }
        else
        {
            USER_QUEST_COMPLETE_INFO completeInfo = new USER_QUEST_COMPLETE_INFO();
            completeInfo = pNfy.info;
            this.m_UserQuestInfo.CompleteInfoHasTable.Add(completeInfo.i32GroupUnique, completeInfo);
        }
    }

    /// <summary>
    /// Asks the manager whether any quest is acceptable at the player's current level.
    /// </summary>
    public bool CheckAcceptableQuestByLevel()
    {
        return NrTSingleton<CQuestManager>.Instance.CheckAcceptableQuestByLevel(NrTSingleton<NrCharacterManager>.Instance.GetLevel());
    }

    /// <summary>
    /// Unknown uniques are ignored. Otherwise the talk runs on the character object.
    /// </summary>
    public void Npc_Talk(short a_shCharUnique)
    {
        NrCharBase charByCharUnique = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(a_shCharUnique);
        if (charByCharUnique == null)
        {
            return;
        }
        this.Npc_Talk(charByCharUnique);
    }

    /// <summary>
    /// Counts a talk toward matching quest conditions, then opens the talk dialog. It stops earlier
    /// when a talk is already running or when one of the unique-range rules below skips the dialog.
    /// </summary>
    public void Npc_Talk(NrCharBase a_cCharBase)
    {
        if (a_cCharBase == null)
        {
            return;
        }
        CHARKIND_INFO charKindInfo = a_cCharBase.GetCharKindInfo();
        int charKind = charKindInfo.CHARKIND;
        // No counter moves while a talk is already in progress, so holding or re-clicking does not
        // count twice.
        if (NrTSingleton<EvraVexLogic>.Instance.GetNPCTalkState())
        {
            return;
        }
        // Talking raises the counters of four condition codes for this NPC kind. Each call sends a
        // server request only for conditions still below target.
        NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal(30, (long)charKind, 1L);
        NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal(8, (long)charKind, 1L);
        NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal(99, (long)charKind, 1L);
        NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal(48, (long)charKind, 1L);
        // Client-made NPCs, in the same 31300..31400 range as GetClientNpcUnique, skip the talk
        // dialog while an active quest still needs them for the TO_NPC condition.
        if (a_cCharBase.GetCharUnique() >= 31300 && a_cCharBase.GetCharUnique() <= 31400)
        {
            string questUnique = NrTSingleton<NrQuestSystem>.Instance.IsCheckCodeANDParam(QUEST_CONST.eQUESTCODE.QUESTCODE_GONPC, (long)charKind);
            if (questUnique != string.Empty)
            {
                return;
            }
        }
        // Characters with uniques 31005..31200 never open the talk dialog. They still advance the
        // quest counters above.
        if (a_cCharBase.GetCharUnique() >= 31005 && a_cCharBase.GetCharUnique() <= 31200)
        {
            return;
        }
        NpcTalkUI_DLG npcTalkDlg = (NpcTalkUI_DLG)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NPCTALK_DLG);
        if (npcTalkDlg != null)
        {
            // The dialog receives both the kind and the unique of the clicked NPC.
            npcTalkDlg.SetNpcID(charKind, a_cCharBase.GetCharUnique());
            npcTalkDlg.Show();
        }
    }

    /// <summary>
    /// Set by other code to request the prologue connection. While EventDramaOff is set,
    /// UpdateEventCheck sends the request once outside server select and then clears both flags.
    /// </summary>
    public bool m_bIsProlog;

    private NrQuestCamera m_kQuestCamera = new NrQuestCamera();

    private bool m_bToggleQuestUnique;

    /// <summary>
    /// Null until the first guide request; the getters above handle null.
    /// </summary>
    private QuestAutoPathInfo m_AutoPathInfo;

    /// <summary>
    /// Holds the char uniques from MakeClientCharByGM. Entries leave only through
    /// RemoveCharMadeByGM.
    /// </summary>
    private List<int> m_lsCharGMMaked = new List<int>();

    private float m_fScrollPos;

    /// <summary>
    /// Holds the ten slots, the completion dictionary keyed by group unique, and the main and sub
    /// lists.
    /// </summary>
    private USER_QUEST_INFO m_UserQuestInfo = new USER_QUEST_INFO();

    /// <summary>
    /// Indexed like the slots: entry i is the snapshot for stUserCurrentQuestInfo[i].
    /// </summary>
    private QUEST_PARAM_CHECK[] m_ParamNyf = new QUEST_PARAM_CHECK[10];

    public List<CQuestMessage> m_MessageList = new List<CQuestMessage>();

    /// <summary>
    /// A public flag set elsewhere while an event drama runs. UpdateEventCheck and AfterQuestReset
    /// clear it, and IsShowNPCDialog requires it.
    /// </summary>
    public bool EventDramaOff;

    /// <summary>
    /// One group per char code, each listing its live client-made NPCs.
    /// </summary>
    private List<NrQuestNpcCheckInfo> m_ClientNpcList = new List<NrQuestNpcCheckInfo>();

    /// <summary>
    /// Held-back notices. Replayed entries keep bCheck set and stay in the list until
    /// ClearQuestMessage.
    /// </summary>
    private List<NrQuestParamNfyTemp> m_ParamNfyTempQueue = new List<NrQuestParamNfyTemp>();

    /// <summary>
    /// Starts as an empty info object, so the event checks can read bChekc before any talk is set.
    /// </summary>
    private NrQuestDlgCurrentInfo m_kQuestDlgInfo = new NrQuestDlgCurrentInfo();

    private Queue<MESSAGE_TEMP> m_MessageQueue = new Queue<MESSAGE_TEMP>();

    private Queue<string> m_DebugMsgQueue = new Queue<string>();

    /// <summary>
    /// The realtimeSinceStartup value, in seconds, of the last countdown tick. A value of 0 makes
    /// the next check tick.
    /// </summary>
    private float m_fTimeQuestEnd;

    /// <summary>
    /// The slot being counted down. Null stops the countdown.
    /// </summary>
    private USER_CURRENT_QUEST_INFO m_TimeQuestInfo;

    private Queue<RewardInfo> m_QuestRewardInfoQueue = new Queue<RewardInfo>();

    /// <summary>
    /// Created empty, so ShowGroupReward can test kInfo[0] before any group reward is set.
    /// </summary>
    private RewardInfo m_groupReward = new RewardInfo();

    private bool m_bGeneral;

    private CQuest m_FailQuest;

    private bool m_bShowQuestFailMsg;

    private string strBroadcast = string.Empty;

    public float m_fBroadAddCast;

    public int m_i32BroadCastCount;

    public Camera m_PastCamera;

    /// <summary>
    /// The selected quest unique. CompleteQuest and CancleQuest call Equals on it, so it must stay
    /// non-null.
    /// </summary>
    public string CUR_SEL_QUEST = string.Empty;

    public GameObject m_GameObject;

    private bool m_bEvent;

    private bool m_bTrrigerMakeTalkChar;

    /// <summary>
    /// Static, so it is shared by every instance; SetGroupChars creates it on first use.
    /// </summary>
    private static GameObject ms_TransObj = null;

    public Action<string> p_deQuestUpdate
    {
        get;
        set;
    }

    /// <summary>
    /// The destination of a quest guide. Map and section start at -1 to mean unset, and
    /// nDesMapIndexSum packs them as map * 100 + section.
    /// </summary>
    private class QuestPointInfo
    {
        public int nDesMapIndex = -1;

        public int nDesSecIndex = -1;

        /// <summary>
        /// 0 means no destination; SetQuestWayPoint draws only when the value is positive.
        /// </summary>
        public int nDesMapIndexSum;

        /// <summary>
        /// Coordinates are truncated from the float table positions when assigned.
        /// </summary>
        public short sDesX;

        public short sDesY;

        /// <summary>
        /// 0 means no target NPC kind.
        /// </summary>
        public int CharKInd;

        /// <summary>
        /// Restores the initial field values, so one object can be reused across GetQuestMovePoint
        /// calls, as SetQuestWayPoint does.
        /// </summary>
        public void Reset()
        {
            this.nDesMapIndex = -1;
            this.nDesSecIndex = -1;
            this.nDesMapIndexSum = 0;
            this.sDesX = 0;
            this.sDesY = 0;
            this.CharKInd = 0;
        }
    }
}
