/*
 * Special-group version of the all-clear reward dialog: it reuses the base data loading and reward
 * logic, changes the claim button background by IsAllClearRewardCondition, and shows a notice on
 * close.
 */
using UnityEngine;
using Teldetec.Memory;

public class DLG_SpecialChallenge_Complete : Challenge_CompleteDLG
{

	/// <summary>
	/// No control lookups are made here, so this override does not fill the inherited widget
	/// fields; the base checks each widget for null before using it.
	/// </summary>
	public override void OnInitComponent()
	{
		// do nothing
	}

	public override void OnInitData()
	{
		NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (myCharInfo == null) return;
		userChalengeInfo = myCharInfo.GetUserChallengeInfo();
	}
	
	public override void OnShow()
	{
		
	}
	
	public override void OnHide()
	{
		
	}
	
	public override void OnEnter()
	{
		
	}
	
	public override void OnClose()
	{
		
	}
	
	public override void OnRefresh()
	{
		
	}
	
	protected override void RefreshState()
	{
		base.RefreshState();

		// Styles the claim button from the flag that base.RefreshState has just set.
		if (BT_ACReward == null) return;

		if (IsAllClearRewardCondition)
		{
			BT_ACReward.Init_BgSprite("Win_B_common01");
		}
		else
		{
			BT_ACReward.Init_BgSprite("Win_B_common00");
		}
	}

	public override void OnClickACRClose(UITextButton obj)
	{
		base.OnClickACRClose(obj);

		string str = NrTSingleton<TableText>.Instance.GetTextByNotify("254");
		Main_UI_SystemMessage.ADDMessage(str);
	}

	public void OnReward()
	{
		Close();
	}
}
