using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using UnityEngine;

namespace PROTOCOL
{
	/// <summary>
	/// The avatar's own data, sent by the game server after a good session check.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_LOAD_CHAR_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_LOAD_CHAR_NFY packet = kDeserializePacket.GetPacket<GS_LOAD_CHAR_NFY>();

			Plugin_Common.SERVERTIME = packet.nServerTime;
			Plugin_Common.CLIENTTIME = Time.realtimeSinceStartup;

			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			myCharInfo.SetWorldID(packet.WorldID);
			myCharInfo.COUNTRY = (eCOUNTRY)packet.country;
			myCharInfo.c_nMakingLevel = packet.m_nMakingLevel;
			myCharInfo.m_lGenHospitalTime = packet.HospitalSetTimer;
			myCharInfo.m_i64LastLoginTime = packet.m_lLoginTime;
			myCharInfo.m_i64CreateDate = packet.m_CreateDate;
			myCharInfo.m_i64TotalPlayTime = packet.m_TotalPlayTime;
			myCharInfo.m_lActionPower = packet.ActionPower;
			myCharInfo.SetNewActionPow(packet.ActionPower);
			myCharInfo.SetNewActionPowTime(packet.ActionPowerTime);
			myCharInfo.SetAutoBattle((E_BF_AUTO_TYPE)packet.ui8AutoBattle);
			myCharInfo.SetAutoRebirthType((eAUTOREBIRTHTYPE)packet.ui8AutoRebirthType);
			myCharInfo.Set_autobattleCount(packet.i32NormalAutoBattle, packet.i32CashAutoBattle);
			myCharInfo.SetLevel(packet.i32Level);
			myCharInfo.SetExp(packet.i64Exp);
			myCharInfo.SetSkillPoint(packet.i32SkillPoint);
			myCharInfo.SetSkillPointFSP(packet.i32SkillPointFSP);
			myCharInfo.SetKillPoint(packet.KillPoint);
			myCharInfo.SetGeneralCharKind(packet.i32GeneralCharKind);
			myCharInfo.SetInitCoolTime(packet.i64InitCoolTime);
			myCharInfo.SetGoonzuComment(TKString.NEWString(packet.Comment));
			myCharInfo.m_szServerName = TKString.NEWString(packet.ServerName);
			myCharInfo.m_i64NewGuildLeaveTime = packet.i64NewGuildLeaveTime;
			myCharInfo.m_i64CastleMoveTime = packet.i64CastleMoveTime;

			// The own character (ID 1, slot 0's in the avatar choice) is made of the character
			// list's record of this CID, unless it stands: the automatic sign-in (WS_CHARLIST_ACK
			// connecting the last avatar) made none, the avatar choice the first slot's.
			NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetChar();
			foreach (PROTOCOL.WORLD.NEW_CHAR_INFO kInfo in NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_kCharInfo)
			{
				if (kInfo != null && kInfo.CID == packet.CID && (kChar == null || kChar.GetCharID() != packet.CID))
					NrTSingleton<NrCharacterManager>.Instance.SetSelectChar(0, kInfo);
			}

			// Set last: StgInitialize waits for the avatar's id before it goes on.
			myCharInfo.m_CID = packet.CID;
		}
	}
}
