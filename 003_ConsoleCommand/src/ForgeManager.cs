/// <summary>
/// The forge (blacksmith) of the territory, kept in the form of TradeManager: the items the forge
/// offers now (unique, count and make time per slot), the one making job under way (the slot,
/// the general who works it with his intelligence and politics, the extra items and the gold step
/// chosen), or the one equipment reinforcement under way instead, and when that work ends. The
/// receive side hands the server's answers to the Set... methods; DLG_TerritoryMain.Check_BlackSmith
/// polls the Need... flags and the windows read the rest.
/// </summary>
public class ForgeManager : NrTSingleton<ForgeManager>
{
	/// <summary> No slot is being made. </summary>
	public const int NO_WORK = -1;

	private static int m_cellPos = 0;

	private static bool m_needSettingItem = false;

	private static bool m_needSettingResetTime = false;

	private static int[] m_itemUnique = new int[0];

	private static int[] m_itemCount = new int[0];

	private static long[] m_itemMakeTime = new long[0];

	private static int m_workIndex = NO_WORK;

	private static long m_soldierID = 0L;

	private static int m_soldierInt = 0;

	private static int m_soldierPol = 0;

	private static int m_additionalItemCount = 0;

	private static int m_useGoldIndex = 0;

	/// <summary> Seconds the work still needed when the server last said so. </summary>
	private static long m_workLeftTime = 0L;

	private static long m_AutoRefreshLeftTime = 0L;

	private static long m_AutoRefreshLeftTick = 0L;

	private static bool m_isReinforcing = false;

	/// <summary> Ticks at which the making or reinforcing work ends; 0 when there is none. </summary>
	public static long ForgeWorkEndTime = 0L;

	/// <summary> Seconds the whole work takes, the base of the forge cell's gauge. </summary>
	public static long ForgeWorkDuringTime = 0L;

	/// <summary> The equipment being reinforced (Plugin_Item.GameItem.m_lID); 0 when none. </summary>
	public static long ReinforceSelectedTargetEquipId = 0L;

	/// <summary> The name of what the reinforcement turns out, shown on the forge cell. </summary>
	public static string ReinforceOutputEquipName = string.Empty;

	/// <summary> The general who works the reinforcement. </summary>
	public static long ReinforceGeneralId = 0L;

	public static bool IsReinforcing
	{
		get
		{
			return ForgeManager.m_isReinforcing;
		}
	}

	public static int GetCellPos()
	{
		return ForgeManager.m_cellPos;
	}

	public static void SetCellPos(int cellPos)
	{
		ForgeManager.m_cellPos = cellPos;
	}

	/// <summary>
	/// The Get...Arr methods return the stored arrays themselves, as TradeManager does.
	/// </summary>
	public static int[] GetItemUniqueArr()
	{
		return ForgeManager.m_itemUnique;
	}

	public static int[] GetItemCountArr()
	{
		return ForgeManager.m_itemCount;
	}

	public static long[] GetItemMakeTimeArr()
	{
		return ForgeManager.m_itemMakeTime;
	}

	/// <summary>
	/// Seconds the item of the given slot takes to make; 0 for a slot the forge does not offer
	/// (NO_WORK among them).
	/// </summary>
	public static long GetItemMakeTime(int index)
	{
		if (index < 0 || index >= ForgeManager.m_itemMakeTime.Length)
		{
			return 0L;
		}
		return ForgeManager.m_itemMakeTime[index];
	}

	public static int GetWorkIndex()
	{
		return ForgeManager.m_workIndex;
	}

	/// <summary>
	/// The item being made, or 0 when no slot is being made.
	/// </summary>
	public static int GetWorkItemUnique()
	{
		if (ForgeManager.m_workIndex < 0 || ForgeManager.m_workIndex >= ForgeManager.m_itemUnique.Length)
		{
			return 0;
		}
		return ForgeManager.m_itemUnique[ForgeManager.m_workIndex];
	}

	/// <summary>
	/// How many items the work turns out: the slot's count, plus the extra items when the general
	/// asked about is the one who works it.
	/// </summary>
	public static int GetWorkItemCountSum(long soldierID)
	{
		if (ForgeManager.m_workIndex < 0 || ForgeManager.m_workIndex >= ForgeManager.m_itemCount.Length)
		{
			return 0;
		}
		int count = ForgeManager.m_itemCount[ForgeManager.m_workIndex];
		if (soldierID != 0L && soldierID == ForgeManager.m_soldierID)
		{
			count += ForgeManager.m_additionalItemCount;
		}
		return count;
	}

	public static long GetSoldierID()
	{
		return ForgeManager.m_soldierID;
	}

	public static int GetSoldierInt()
	{
		return ForgeManager.m_soldierInt;
	}

	public static int GetSoldierPol()
	{
		return ForgeManager.m_soldierPol;
	}

	public static int GetAdditionalItemCount()
	{
		return ForgeManager.m_additionalItemCount;
	}

	public static int GetUseGoldIndex()
	{
		return ForgeManager.m_useGoldIndex;
	}

	public static long GetAutoRefreshEndTick()
	{
		return ForgeManager.m_AutoRefreshLeftTick;
	}

	/// <summary>
	/// Each Need... method consumes its flag, so only one caller per change sees true.
	/// </summary>
	public static bool NeedSettingItem()
	{
		if (ForgeManager.m_needSettingItem)
		{
			ForgeManager.m_needSettingItem = false;
			return true;
		}
		return false;
	}

	public static bool NeedSettingResetTime()
	{
		if (ForgeManager.m_needSettingResetTime)
		{
			ForgeManager.m_needSettingResetTime = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Turns the seconds the making work still needs into its end tick. Call it after
	/// SetWorkData for a current value.
	/// </summary>
	public static void SetMakeEndTick()
	{
		ForgeManager.ForgeWorkEndTime = (ForgeManager.m_workIndex == NO_WORK) ? 0L : Plugin_Common.LossSecond_To_Ticks(ForgeManager.m_workLeftTime);
	}

	/// <summary>
	/// Turns the stored seconds-left of the offer list into its end tick, as TradeManager does.
	/// </summary>
	public static void SetAutoRefreshTick()
	{
		ForgeManager.m_AutoRefreshLeftTick = Plugin_Common.LossSecond_To_Ticks(ForgeManager.m_AutoRefreshLeftTime);
	}

	/// <summary>
	/// The items the forge offers now, one slot each; the arrays are kept, not copied.
	/// </summary>
	public static void SetItemData(int[] itemUnique, int[] itemCount, long[] itemMakeTime)
	{
		ForgeManager.m_itemUnique = (itemUnique != null) ? itemUnique : new int[0];
		ForgeManager.m_itemCount = (itemCount != null) ? itemCount : new int[0];
		ForgeManager.m_itemMakeTime = (itemMakeTime != null) ? itemMakeTime : new long[0];
		ForgeManager.m_needSettingItem = true;
	}

	/// <summary>
	/// The making work under way: the slot (NO_WORK for none), the general who works it, his
	/// intelligence and politics, the extra items and the gold step, and the seconds it still
	/// needs. The forge cell then syncs its end time.
	/// </summary>
	public static void SetWorkData(int workIndex, long soldierID, int soldierInt, int soldierPol, int additionalItemCount, int useGoldIndex, long leftSecond)
	{
		ForgeManager.m_workIndex = workIndex;
		ForgeManager.m_soldierID = soldierID;
		ForgeManager.m_soldierInt = soldierInt;
		ForgeManager.m_soldierPol = soldierPol;
		ForgeManager.m_additionalItemCount = additionalItemCount;
		ForgeManager.m_useGoldIndex = useGoldIndex;
		ForgeManager.m_workLeftTime = (workIndex == NO_WORK) ? 0L : leftSecond;
		ForgeManager.ForgeWorkDuringTime = ForgeManager.GetItemMakeTime(workIndex);
		ForgeManager.m_isReinforcing = false;
		ForgeManager.m_needSettingItem = true;
	}

	/// <summary>
	/// The reinforcement under way: the equipment, what it turns out, the general and the seconds
	/// it still needs of the seconds it takes. Its end tick is set at once.
	/// </summary>
	public static void SetReinforceData(long targetEquipId, string outputEquipName, long generalId, long leftSecond, long duringSecond)
	{
		ForgeManager.ReinforceSelectedTargetEquipId = targetEquipId;
		ForgeManager.ReinforceOutputEquipName = (outputEquipName != null) ? outputEquipName : string.Empty;
		ForgeManager.ReinforceGeneralId = generalId;
		ForgeManager.ForgeWorkDuringTime = duringSecond;
		ForgeManager.ForgeWorkEndTime = Plugin_Common.LossSecond_To_Ticks(leftSecond);
		ForgeManager.m_isReinforcing = true;
		ForgeManager.m_needSettingItem = true;
	}

	/// <summary>
	/// The work was collected or cancelled: no slot is made, nothing is reinforced.
	/// </summary>
	public static void ClearWork()
	{
		ForgeManager.m_workIndex = NO_WORK;
		ForgeManager.m_soldierID = 0L;
		ForgeManager.m_soldierInt = 0;
		ForgeManager.m_soldierPol = 0;
		ForgeManager.m_additionalItemCount = 0;
		ForgeManager.m_useGoldIndex = 0;
		ForgeManager.m_workLeftTime = 0L;
		ForgeManager.m_isReinforcing = false;
		ForgeManager.ReinforceSelectedTargetEquipId = 0L;
		ForgeManager.ReinforceOutputEquipName = string.Empty;
		ForgeManager.ReinforceGeneralId = 0L;
		ForgeManager.ForgeWorkEndTime = 0L;
		ForgeManager.ForgeWorkDuringTime = 0L;
		ForgeManager.m_needSettingItem = true;
	}

	/// <summary>
	/// Seconds until the forge refreshes its offers on its own.
	/// </summary>
	public static void SetRefreshData(long refreshTime)
	{
		ForgeManager.m_AutoRefreshLeftTime = refreshTime;
		ForgeManager.m_needSettingResetTime = true;
	}
}
