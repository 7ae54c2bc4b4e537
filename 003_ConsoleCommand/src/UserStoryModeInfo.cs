/*
 * Decodes per-player story-mode progress from bit-packed fields of StoryMode_User_Info, kept per
 * story unique. From it the class answers which missions are cleared or playable and which stage
 * each difficulty is on. It also tracks which difficulty all-clears still await their reward.
 * SetStoryModeInfo is the only path that fills the records and refreshes the derived state.
 * Mission order and counts come from the StoryModeManager singleton.
 */
using PROTOCOL;
using System.Collections.Generic;

public class UserStoryModeInfo
{
	public enum eALLCLEAR_STEP
	{
		NONE,
		CLEAR,
		REWARD
	}

	private int currentRewardCount;

	/// <summary>
	/// Holds story records by unique. currentStoryUniques and notRewardedClearList are derived from
	/// these records.
	/// </summary>
	private Dictionary<int, StoryMode_User_Info> m_kStoryModeInfo = new Dictionary<int, StoryMode_User_Info>();

	private Dictionary<StoryModeManager.eDifficulty, int> currentStoryUniques = new Dictionary<StoryModeManager.eDifficulty, int>();

	/// <summary>
	/// Keys look like "{difficulty}_{unique}". The set holds all-clears in state CLEAR that have
	/// not yet reached REWARD.
	/// </summary>
	private HashSet<string> notRewardedClearList = new HashSet<string>();

	public int CurrentRewardCount
	{
		get
		{
			return currentRewardCount;
		}
		set
		{
			// Values outside 0..4 are silently ignored, so the count stays at its old value.
			if (value < 0 || value >= 5)
			{
				return;
			}
			currentRewardCount = value;
		}
	}

	public int GetCurrentStoryUnique(StoryModeManager.eDifficulty difficulty)
	{
		if (!currentStoryUniques.ContainsKey(difficulty))
		{
			return 0;
		}
		return currentStoryUniques[difficulty];
	}

	public bool IsClearStep(StoryModeManager.eDifficulty difficulty, int storymodeUnique)
	{
		int missionNum = NrTSingleton<StoryModeManager>.Instance.GetMissionNum(storymodeUnique);
		// A story step counts as cleared when its last mission, index missionNum - 1, has a
		// passing rank.
		bool result = IsClearMission(difficulty, storymodeUnique, missionNum - 1);
		return result;
	}

	public void Init()
	{
		// Only the per-story records are emptied. currentStoryUniques and notRewardedClearList
		// keep their entries.
		m_kStoryModeInfo.Clear();
	}

	public void SetStoryModeInfo(StoryMode_User_Info info)
	{
		if (info == null || info.unique <= 0)
		{
			return;
		}
		m_kStoryModeInfo[info.unique] = info;
		// For each difficulty 1..5 whose last mission in this story is cleared, the current story
		// moves on to the next one.
		for (int i = 1; i <= 5; i++)
		{
			StoryModeManager.eDifficulty eDifficulty = (StoryModeManager.eDifficulty)i;
			if (IsClearStep(eDifficulty, info.unique))
			{
				currentStoryUniques[eDifficulty] = NrTSingleton<StoryModeManager>.Instance.GetNextStoryUnique(info.unique);
			}
		}
		for (int j = 1; j <= 5; j++)
		{
			StoryModeManager.eDifficulty difficulty = (StoryModeManager.eDifficulty)j;
			eALLCLEAR_STEP allClearStep = GetAllClearStep(difficulty, info.unique);
			// Difficulties are scanned in order, and the scan stops at the first one with no
			// all-clear state.
			if (allClearStep == eALLCLEAR_STEP.NONE)
			{
				break;
			}
			string item = string.Format("{0}_{1}", difficulty, info.unique);
			if (allClearStep == eALLCLEAR_STEP.REWARD && notRewardedClearList.Contains(item))
			{
				notRewardedClearList.Remove(item);
			}
			else if (allClearStep == eALLCLEAR_STEP.CLEAR)
			{
				notRewardedClearList.Add(item);
			}
		}
	}

	public eALLCLEAR_STEP GetAllClearStep(StoryModeManager.eDifficulty difficulty, int unique)
	{
		if (!m_kStoryModeInfo.ContainsKey(unique))
		{
			return eALLCLEAR_STEP.NONE;
		}
		// Each difficulty has a 2-bit field in passStep. For difficulty value 3, the shift is 4
		// and the mask is 0x30, so passStep 0x20 yields 2 (REWARD).
		int bitShift = ((int)difficulty - 1) * 2;
		short stepMask = (short)(3 << bitShift);
		int i = stepMask & m_kStoryModeInfo[unique].passStep;
		i >>= bitShift;
		return (eALLCLEAR_STEP)i;
	}

	public bool HasAnyAllClearReward()
	{
		return notRewardedClearList.Count > 0;
	}

	public bool IsPlayableMission(StoryModeManager.eDifficulty difficulty, int unique, short index)
	{
		if (!NrTSingleton<StoryModeManager>.Instance.IsValidUnique(unique))
		{
			return false;
		}
		int missionNum = NrTSingleton<StoryModeManager>.Instance.GetMissionNum(unique);
		if (index < 0 || index + 1 > missionNum)
		{
			return false;
		}
		if (!m_kStoryModeInfo.ContainsKey(unique))
		{
			if (index != 0)
			{
				return false;
			}
			// A story with no record can only be entered at its first mission, and only once the
			// preceding story is cleared.
			return IsPreStoryClear(difficulty, unique);
		}
		if (index == 0)
		{
			return IsPreStoryClear(difficulty, unique);
		}
		// Any later mission needs the mission right before it to be cleared.
		bool result = IsClearMission(difficulty, unique, index - 1);
		return result;
	}

	public bool IsPreStoryClear(StoryModeManager.eDifficulty difficulty, int currentUnique)
	{
		int preStoryUnique = NrTSingleton<StoryModeManager>.Instance.GetPreStoryUnique(currentUnique);
		// A unique of 0 or less means this is the first story of the difficulty, so the last story
		// of the previous difficulty must be cleared instead.
		if (preStoryUnique <= 0)
		{
			return IsClearPrevDifficulty(difficulty);
		}
		int missionNum = NrTSingleton<StoryModeManager>.Instance.GetMissionNum(preStoryUnique);
		bool result = IsClearMission(difficulty, preStoryUnique, missionNum - 1);
		return result;
	}

	public bool IsClearMission(StoryModeManager.eDifficulty difficulty, int unique, int index)
	{
		StoryModeManager.eRank clearRank = GetClearRank(difficulty, unique, index);
		// Neither NONE nor OVER_RANK counts as a clear.
		if (clearRank == StoryModeManager.eRank.NONE || clearRank == StoryModeManager.eRank.OVER_RANK)
		{
			return false;
		}
		return true;
	}

	public StoryModeManager.eRank GetClearRank(StoryModeManager.eDifficulty difficulty, int unique, int index)
	{
		if (!m_kStoryModeInfo.ContainsKey(unique))
		{
			return StoryModeManager.eRank.NONE;
		}
		if (index < 0)
		{
			return StoryModeManager.eRank.NONE;
		}
		StoryMode_User_Info storyInfo = m_kStoryModeInfo[unique];
		long passInfo;
		int blockIndex = 0;
		// LEVEL1 ranks sit in eachPassInfo. Every higher difficulty gets its own 15-bit block in
		// eachPassInfoExpand.
		if (difficulty == StoryModeManager.eDifficulty.LEVEL1)
		{
			passInfo = storyInfo.eachPassInfo;
		}
		else
		{
			passInfo = storyInfo.eachPassInfoExpand;
			blockIndex = (int)(difficulty - 2);
		}
		int blockShift = blockIndex * 15;
		// Each mission takes 3 bits. For difficulty value 3 and index 2: block 1, shift 15 + 6 =
		// 21, mask 7L << 21. The long literal keeps shifts above 31 working.
		int bitShift = index * 3 + blockShift;
		long rankValue = passInfo & (7L << bitShift);
		rankValue >>= bitShift;
		// Decoded values of 5 or more are not valid ranks and are reported as NONE.
		if (rankValue < 0 || rankValue >= 5)
		{
			return StoryModeManager.eRank.NONE;
		}
		return (StoryModeManager.eRank)rankValue;
	}

	public bool CanBattleStart(StoryModeManager.eDifficulty difficulty, int unique, short index)
	{
		if (!IsPlayableMission(difficulty, unique, index))
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "805"), SYSTEM_MESSAGE_TYPE.CENTER_1);
			return false;
		}
		int costAP = NrTSingleton<StoryModeManager>.Instance.GetCostAP(difficulty, unique, index);
		// Action power is checked only when replaying an already-cleared mission. A first clear
		// skips the cost check.
		if (IsClearMission(difficulty, unique, index) && !IsEnoughActionPower(costAP))
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetText("Notify", "824"), SYSTEM_MESSAGE_TYPE.CENTER_1);
			return false;
		}
		return true;
	}

	public bool IsEnoughActionPower(int costAP)
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo == null)
		{
			return false;
		}
		if (myCharInfo.GetNewActionPow() < costAP)
		{
			return false;
		}
		return true;
	}

	public short GetHigherPlayableIndexAtStory(StoryModeManager.eDifficulty difficulty, int storyUnique)
	{
		if (!m_kStoryModeInfo.ContainsKey(storyUnique))
		{
			return 0;
		}
		int missionNum = NrTSingleton<StoryModeManager>.Instance.GetMissionNum(storyUnique);
		if (missionNum <= 0)
		{
			return 0;
		}
		// Scans downward for the highest cleared mission and returns the one after it, capped at
		// the last index. With 5 missions and index 2 as the highest clear, this gives 3. With
		// index 4 cleared, it gives 4. With nothing cleared, it gives 0.
		for (int missionIdx = missionNum - 1; missionIdx >= 0; missionIdx--)
		{
			if (IsClearMission(difficulty, storyUnique, missionIdx))
			{
				int nextIdx = missionIdx + 1;
				if (nextIdx >= missionNum)
				{
					return (short)missionIdx;
				}
				return (short)nextIdx;
			}
		}
		return 0;
	}

	public bool IsClearPrevDifficulty(StoryModeManager.eDifficulty currentDifficulty)
	{
		if (currentDifficulty == StoryModeManager.eDifficulty.LEVEL1)
		{
			return true;
		}
		// A difficulty counts as unlocked once the last mission of the last story in the
		// difficulty below it is cleared.
		StoryModeManager.eDifficulty difficulty = (StoryModeManager.eDifficulty)System.Math.Max(1, ((int)currentDifficulty) - 1);
		int lastStoryUnique = NrTSingleton<StoryModeManager>.Instance.GetLastStoryUnique((short)difficulty);
		int index = NrTSingleton<StoryModeManager>.Instance.GetMissionNum(lastStoryUnique) - 1;
		return IsClearMission(difficulty, lastStoryUnique, index);
	}

	public StoryModeManager.eDifficulty GetLastDifficulty()
	{
		// Returns the highest of difficulties 5..1 that is unlocked. LEVEL1 always passes, so the
		// fallback return is reached only if that check changes.
		for (int i = 5; i >= 1; i--)
		{
			if (IsClearPrevDifficulty((StoryModeManager.eDifficulty)i))
			{
				return (StoryModeManager.eDifficulty)i;
			}
		}
		return StoryModeManager.eDifficulty.LEVEL1;
	}

	public int GetCurrentGoldCost()
	{
		return NrTSingleton<StoryModeManager>.Instance.GetStoryModeCost(currentRewardCount);
	}

	public int GetNextGoldCost()
	{
		// Gives the cost for the next reward by looking up the count one above the current one.
		return NrTSingleton<StoryModeManager>.Instance.GetStoryModeCost(currentRewardCount + 1);
	}
}
