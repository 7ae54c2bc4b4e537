/*
 * Auto-moves the character returned by GetChar(1) to a dungeon, section and tile in Init, with the
 * move mark hidden. Excute polls IsMoving and returns true while the move lasts. Once the move
 * stops, it shows the move mark again and returns false.
 */
using UnityEngine;

public class Behavior_GeneralAutoMove : EventTriggerItem_Behavior
{
	public int m_DungeonID;
	public int m_SectionID;
	public int m_DestX;
	public int m_DestY;

	public Behavior_GeneralAutoMove() : base()
	{
	}

	public override void Init()
	{
		NrCharBase cmMyChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
		cmMyChar.m_kCharMove.HideMoveMark = true;

		// The coordinates are narrowed to short for AutoMoveTo.
		cmMyChar.m_kCharMove.AutoMoveTo((int)m_DungeonID, (int)m_SectionID, (short)m_DestX, (short)m_DestY);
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
		return string.Format("DungeonID: {0}, SectionID: {1}, X: {2}, Y: {3}으로 군주를 자동이동 시킨다."
			, m_DungeonID.ToString()
			, m_SectionID.ToString()
			, m_DestX.ToString()
			, m_DestY.ToString());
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
		// Only the all-zero combination is rejected; for example (0, 0, 5, 0) passes.
		if (m_DungeonID == 0 && m_SectionID == 0 && m_DestX == 0 && m_DestY == 0)
		{
			return false;
		}
		return true;
	}
}
