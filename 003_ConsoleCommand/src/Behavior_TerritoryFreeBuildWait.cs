using UnityEngine;
using Protocol.Plugin.Define;

/// <summary>
/// 한개의 행동 이벤트
/// 지정한 ID의 건물에 대해 무료버튼이 눌렸을 때 특정 기능들이 대기 상태로 변하는 트리거
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Wait/Building/TerritoryFreeBuildWait")]
// EventTrigger에 행동 만들기 위해
public class Behavior_TerritoryFreeBuildWait : EventTriggerItem_Behavior
{
	// Inspector창에 등록할 하나의 행동을 위한 파라메타
	public int BuildingCellPos = -1;

	public override void Init()
	{
		Building building = Common_Building_Manager.Get_UserBuilding(BuildingCellPos);
		if (building != null)
		{
			// A building whose status is not 1 skips the wait, so the step ends at once.
			if (building.BuildingStatus != 1)
			{
				return;
			}
		}
		TerritoryFreeBuildWait.SetWaitFreeButton();
		UIManager.FocusUI focusUI = new UIManager.FocusUI();
		focusUI.NLB_FreePass = false;
		focusUI.containerName = "TERRITORY_MAIN_DLG";
		// The focus targets the BT_FreeUP button in TERRITORY_MAIN_DLG and passes the cell
		// position as data.
		focusUI.targetObjName = "BT_FreeUP";
		focusUI.weakCheck = true;
		focusUI.data = BuildingCellPos;
		focusUI.passOnlyOne = false;
		focusUI.SetActive(true);
		UIManager.instance.FocusUIInfo = focusUI;
	}

	public override bool Excute()
	{
		return !IsPopNext();
	}
	
	public override bool IsPopNext()
	{
		// Waits until OnClickFreeButton clears both flags.
		if (TerritoryFreeBuildWait.IsActive || TerritoryFreeBuildWait.WaitFreeButton)
		{
			return false;
		}

		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("{0}위치 건물의 무료 버튼이 눌릴 때 까지 내정의 일부 기능 및 이벤트 트리거가 정지합니다.", BuildingCellPos);
	}
	
	public override float ExcuteTiemSecond()
	{
		return 0;
	}
	
	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}
	
	public override bool IsVaildValue()
	{
		if (BuildingCellPos <= 0)
		{
			return false;
		}
		
		return true;
	}
}
