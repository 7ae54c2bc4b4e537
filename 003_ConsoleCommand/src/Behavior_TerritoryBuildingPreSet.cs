/*
 * Passes presetUnique to the territory main dialog so a building choice is prefilled. Excute does
 * this on every call while the dialog exists and returns false either way.
 */
using UnityEngine;
using NewTutorial;
using TutorialLogic;

public class Behavior_TerritoryBuildingPreSet : EventTriggerItem_Behavior
{
	public int presetUnique = -1;

	public override void Init()
	{
	}

	public override bool Excute()
	{
		DLG_TerritoryMain dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);

		if (dlg == null)
			return false;

		dlg.DataPreSetting(presetUnique);
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("Territory의 건물 선택 전에 값 {0}을 미리 세팅한다.", presetUnique);
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		// The default of -1 fails this check, and so does zero.
		if (presetUnique <= 0)
			return false;

		return true;
	}
}
