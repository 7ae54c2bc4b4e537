/*
 * Static state that holds back a building update until the free button is pressed.
 * OnReceiveBuildingData stores a status together with either a building ID or a Building object.
 * SetWaitFreeButton and SetActiveStart raise the flags that keep the territory free-build wait
 * behavior from moving on. OnClickFreeButton applies the stored status, refreshes challenges and
 * clears both flags.
 */
using Protocol.Plugin.Define;
using UnityEngine;

public class TerritoryFreeBuildWait
{
	private struct BuildingInfo
	{
		public byte status;
		public long buildingID;
		public Building building;
	}

	private static BuildingInfo buildingInfo;

	private static bool isActive = false;
	public static bool IsActive
	{
		get { return isActive; }
	}
	private static bool waitFreeButton = false;
	public static bool WaitFreeButton
	{
		get { return waitFreeButton; }
	}

	public static void SetWaitFreeButton()
	{
		waitFreeButton = true;
	}

	public static void SetActiveStart()
	{
		isActive = true;
	}

	public static void OnClickFreeButton()
	{
		// A stored Building takes precedence over an ID. With neither (no object and an ID of zero
		// or below), no building is updated, but challenges still refresh and both flags clear.
		if (buildingInfo.building != null)
		{
			Common_Building_Manager.CheckBuildingData(buildingInfo.status, buildingInfo.building);
		}
		else if (buildingInfo.buildingID > 0)
		{
			Common_Building_Manager.Set_Building_Status(buildingInfo.buildingID, buildingInfo.status);
		}

		NrTSingleton<ChallengeManager>.Instance.RefreshChallenge();

		isActive = false;
		waitFreeButton = false;
	}

	public static void OnReceiveBuildingData(byte status, long buildingID)
	{
		// Each call replaces the whole struct, so a Building stored by an earlier call is dropped,
		// and the reverse holds for an ID.
		buildingInfo = new BuildingInfo();
		buildingInfo.status = status;
		buildingInfo.buildingID = buildingID;
	}

	public static void OnReceiveBuildingData(byte status, Building building)
	{
		buildingInfo = new BuildingInfo();
		buildingInfo.status = status;
		buildingInfo.building = building;
	}
}
