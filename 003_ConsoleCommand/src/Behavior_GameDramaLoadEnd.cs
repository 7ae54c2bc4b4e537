/*
 * Starts the game drama named by SequenceNo in Init, then holds until it ends. IsPopNext is true
 * only once NrGameDramaManager is no longer watching, and Excute returns the inverse, so it
 * returns true on each call made while the drama plays.
 */
using UnityEngine;

public class Behavior_GameDramaLoadEnd : EventTriggerItem_Behavior
{
	public string SequenceNo;

	public Behavior_GameDramaLoadEnd() : base()
	{
	}

	public override void InitExcute()
	{
		m_Excute = false;
	}

	public override void Init()
	{
		NrTSingleton<NrGameDramaManager>.Instance.MoveGameDrama(SequenceNo);
	}

	public override bool Excute()
	{
		m_Excute = true;

		return IsPopNext() == false;
	}

	public override bool IsPopNext()
	{
		return NrTSingleton<NrGameDramaManager>.Instance.m_Watching == false;
	}

	public override string GetComment()
	{
		return SequenceNo + " 게임 드라마를 드라마 끝날때 까지 본다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		if (string.IsNullOrEmpty(SequenceNo) == true)
		{
			return false;
		}
		return true;
	}
}
