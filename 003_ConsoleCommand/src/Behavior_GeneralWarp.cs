/*
 * Sends a GS_WARP_REQ for the set dungeon, section and position in Init, then waits for the
 * result. Excute returns true until IsPopNext finds three things: the stage loaded, the
 * character's map and section equal to the targets, and its position within 5 units of the
 * destination.
 */
using System;
using UnityEngine;

public class Behavior_GeneralWarp : EventTriggerItem_Behavior
{
	public int m_DungeonID;
	public int m_SectionID;
	public int m_DestX;
	public int m_DestY;

	public Behavior_GeneralWarp() : base()
	{
	}

	public override void Init()
	{
		PROTOCOL.GAME.GS_WARP_REQ kPacket = new PROTOCOL.GAME.GS_WARP_REQ();
		kPacket.m_shCastleID = (short)m_DungeonID;
		// The section is narrowed to a byte, so only its low 8 bits are sent; 300 would go out as
		// 44.
		kPacket.m_bySectionID = (byte)m_SectionID;
		kPacket.m_i32WarpSectionID = 0;
		kPacket.m_PosX = (short)m_DestX;
		kPacket.m_PosZ = (short)m_DestY;

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WARP_REQ, kPacket);
        // The extra warning log is written for this one dungeon and section pair only.
        if (m_DungeonID == 7 && m_SectionID == 2)
        {
            TsLog.LogWarning("<<debug>>  --------7,2,0 warpLog--------Behavior_GeneralWarp Init() m_DestX {0} , m_DestY {1}  ", m_DestX, m_DestY);
        }
	}

	public override bool Excute()
	{
		m_Excute = true;

		return IsPopNext() == false;
	}

	public override bool IsPopNext()
	{
		if (EventTriggerGameHelper.IsLoadedStage() == false)
		{
			return false;
		}

		// Map and section must both match before the position is checked.
		NrCharMapInfo cmMapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;

		if (cmMapInfo.m_siMapIndex != m_DungeonID || cmMapInfo.m_siSectionID != m_SectionID)
		{
			return false;
		}

		GameObject goMyChar = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetMyCharObject();
		// Positions are truncated to short, and m_DestY is compared against world z.
		short sX = (short)(goMyChar.transform.position.x);
		short sZ = (short)(goMyChar.transform.position.z);
		// Example: a character at (103.7, 52.2) truncates to (103, 52). With destination (100, 50)
		// the distance is sqrt(9 + 4) ≈ 3.6, which is within 5, so the method returns true.
		double dDist = System.Math.Sqrt(System.Math.Pow(sX - m_DestX, 2) + System.Math.Pow(sZ - m_DestY, 2));
		if (dDist > 5) // World Server에서 5단위 오차 존재
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	public override string GetComment()
	{
		return string.Format("DungeonID: {0}, SectionID: {1}, X: {2}, Y: {3}으로 군주를 워프 시킨다."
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
		if (m_DungeonID == 0 && m_SectionID == 0 && m_DestX == 0 && m_DestY == 0)
		{
			return false;
		}
		return true;
	}
}
