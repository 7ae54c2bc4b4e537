/*
 * Starts the game drama named by SequenceNo in Init. Because IsPopNext is always true, Excute
 * returns false on its first call and does not wait for the drama to finish.
 */
using UnityEngine;

public class Behavior_GameDramaLoad : EventTriggerItem_Behavior
{
	public string SequenceNo;

	public Behavior_GameDramaLoad() : base()
	{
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
		return true;
	}

	public override string GetComment()
	{
		return SequenceNo + " 게임 드라마를 본다.";
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override void Draw()
	{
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
