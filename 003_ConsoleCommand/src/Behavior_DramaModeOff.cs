/*
 * One-shot item: it switches drama mode off through EventTriggerHelper and closes the drama talk
 * dialog in the same call. It returns false, so it finishes at once.
 */
using System.Runtime.CompilerServices;
using UnityForms;

public class Behavior_DramaModeOff : EventTriggerItem_Behavior
{
	public Behavior_DramaModeOff()
	{
	}

	public override bool Excute()
	{
		this.m_Excute = true;
		EventTriggerHelper.GameDramaOff();
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.GAMEDRAMA_TALK_DLG);
		return false;
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override string GetComment()
	{
		return "연출 모드를 Off한다.";
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.DRAMA;
	}

	public override void Init()
	{
	}

	public override bool IsPopNext()
	{
		return true;
	}
}
