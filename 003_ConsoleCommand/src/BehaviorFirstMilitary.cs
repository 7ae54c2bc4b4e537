/*
 * Tutorial behaviors for a first-battle sequence and a force-status window, each a segment that an
 * event trigger runs. The first behavior copies its two inspector general kinds into static fields
 * on FistMilitary and sets FistMilitary.IsActive. The battle-end, end and move behaviors call into
 * FistMilitary.Instance only when that flag is set, so the first behavior must come earlier in the
 * trigger. These segments finish at once: IsPopNext returns true, Excute returns its negation
 * (false), and execution time is zero. The UI-open behavior loads a form in Init and fills it from
 * its own two general kinds in Excute.
 */
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
// EventTrigger에 행동 만들기 위해
public class Behavior_Tutorial_FirstMilitary : EventTriggerItem_Behavior
{
	// Inspector창에 등록할 하나의 행동을 위한 파라메타
	public int GeneralKind_1;
	public int GeneralKind_2;

	/// <summary>
	/// Stores the kinds in FistMilitary and raises the shared flag that the battle-end, end and
	/// move segments test before touching FistMilitary.Instance.
	/// </summary>
	public override void Init()
	{
		FistMilitary.GeneralKind_1 = GeneralKind_1;
		FistMilitary.GeneralKind_2 = GeneralKind_2;

		FistMilitary.IsActive = true;
	}

	public override bool Excute()
	{
		return !IsPopNext();
	}

	public override bool IsPopNext()
	{
		return true;
	}

	// Inspector창에출력
	public override string GetComment()
	{
		// Both names are read from the character-kind table, so the inspector text shows general
		// names instead of raw kind numbers.
		string strGeneralPos_1 = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(GeneralKind_1);
		string strGeneralPos_2 = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(GeneralKind_2);
		
		return string.Format("{0}, {1} 장수를 생상하여 월드맵에서 첫 전투 보여주기", strGeneralPos_1, strGeneralPos_2);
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
		return true;
	}
}

[AddComponentMenu("Event Trigger/Segment/Battle/END")]
public class Behavior_Tutorial_FirstMilitary_Battle_END : EventTriggerItem_Behavior
{
	public override void Init()
	{
		// Skipped unless the first-military setup segment has run, so FistMilitary.Instance is
		// reached only after its kinds and flag are set.
		if (FistMilitary.IsActive)
			FistMilitary.Instance.Set_Battle_End();
	}

	public override bool Excute()
	{
		return !IsPopNext();
	}

	public override bool IsPopNext()
	{
		return true;
	}

	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("전투를 끝내고 원래 대형을 이룬다");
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
		return true;
	}
}


[AddComponentMenu("Event Trigger/Segment/End")]
public class Behavior_Tutorial_FirstMilitary_END : EventTriggerItem_Behavior
{
	public override void Init()
	{
		if (FistMilitary.IsActive)
			FistMilitary.Instance.Set_End();
	}
	
	public override bool Excute()
	{
		return !IsPopNext();
	}
	
	public override bool IsPopNext()
	{
		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("첫 전투 튜토리얼 끝내기");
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
		return true;
	}
}

[AddComponentMenu("Event Trigger/Segment/Move")]
public class Behavior_Tutorial_FirstMilitary_Move : EventTriggerItem_Behavior
{
	public override void Init()
	{
		if (FistMilitary.IsActive)
			FistMilitary.Instance.set_Move();
	}

	public override bool Excute()
	{
		return !IsPopNext();
	}
	
	public override bool IsPopNext()
	{
		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		return string.Format("첫 전투 튜토리얼에서 부대 이동 시키기");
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
		return true;
	}
}

[AddComponentMenu("Event Trigger/Segment/UI/UI_Open")]
public class Behavior_Tutorial_Military_UI_Open : EventTriggerItem_Behavior
{
	public int GeneralKind_1;
	public int GeneralKind_2;
	
	protected Tutorial_Military_Info _OpenForm = null;

	/// <summary>
	/// Clears the executed flag and the cached form, so a rerun looks the form up again instead of
	/// keeping an old reference.
	/// </summary>
	public override void InitExcute()
	{ 
		m_Excute = false;
		_OpenForm = null;
	}

	public override void Init()
	{
		// Only loads the form; Excute fetches it again by ID and fills its data.
		_OpenForm = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.TUTORIAL_MILITARY_INFO_DLG) as Tutorial_Military_Info;
	}
	
	public override bool Excute()
	{
		// Set before the lookup, so it stays true even when the form is missing and false is
		// returned.
		m_Excute = true;
		_OpenForm = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.TUTORIAL_MILITARY_INFO_DLG) as Tutorial_Military_Info;
		if(_OpenForm == null)
		{
			return false;
		}
		
		// InitData runs only while the form is hidden, so a window already on screen keeps its
		// data when Excute is called again.
		if(_OpenForm.IsShow == false)
		{
			_OpenForm.InitData(GeneralKind_1, GeneralKind_2);
		}
		
		return true;
	}
	
	public override bool IsPopNext()
	{
		return true;
	}
	
	// Inspector창에출력
	public override string GetComment()
	{
		string strGeneralPos_1 = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(GeneralKind_1);
		string strGeneralPos_2 = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(GeneralKind_2);
		
		return string.Format("{0}, {1} 장수를 생상하여 부대 현황 창 보여주기", strGeneralPos_1, strGeneralPos_2);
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
		return true;
	}
}
