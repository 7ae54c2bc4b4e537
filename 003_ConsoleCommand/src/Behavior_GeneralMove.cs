/*
 * Moves the character returned by GetChar(1) to a point on the ground plane in Init, with the move
 * mark hidden. Excute returns true until IsMoving reports false, then shows the mark again and
 * returns false.
 */
using UnityEngine;

public class Behavior_GeneralMove : EventTriggerItem_Behavior
{
	public float m_DestX;
	public float m_DestY;

	public Behavior_GeneralMove() : base()
	{
	}

	public override void Init()
	{
		NrCharBase cmMyChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
		cmMyChar.m_kCharMove.HideMoveMark = true;

		// m_DestY becomes the world z coordinate, and the height stays at the character's current
		// local y.
		Vector3 pos = new Vector3(m_DestX, cmMyChar.GetCharObject().transform.localPosition.y, m_DestY);
		cmMyChar.MoveTo(pos);
	}

	public override bool Excute()
	{
		m_Excute = true;

		NrCharBase cmMyChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
		if (cmMyChar.m_kCharMove.IsMoving() == false)
		{
			cmMyChar.m_kCharMove.HideMoveMark = false;
			return false;
		}

		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("X: {0}, Y: {1}으로 군주를 이동 시킨다.", m_DestX.ToString(), m_DestY.ToString());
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
		// Only (0, 0) is rejected.
		if (m_DestX == 0.0f && m_DestY == 0.0f)
		{
			return false;
		}
		return true;
	}
}
