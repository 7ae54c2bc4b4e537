using UnityForms;
using Protocol.Plugin.Define;
using Teldetec.Framework.Stage;

namespace PROTOCOL
{
	/// <summary>
	/// The user dungeons' answers and notices: the dungeon open for a type (its unique) goes to
	/// Common_User_Dungeon, and the dungeon window, if shown, is filled again from it. A warp's
	/// answer sets the map the own character stands in.
	/// </summary>
	internal partial class NrReceiveGame
	{
		public static void GS_USER_DUNGEON_UNIQUE_NFY(NkDeserializePacket kDeserializePacket)
		{
			GS_USER_DUNGEON_UNIQUE_NFY packet = kDeserializePacket.GetPacket<GS_USER_DUNGEON_UNIQUE_NFY>();
			if (packet == null)
			{
				return;
			}
			Common_User_Dungeon.Set_Unique(packet.m_nType, packet.m_lUnique);
		}

		public static void GS_USER_DUNGEON_OPEN_ACK(NkDeserializePacket kDeserializePacket)
		{
			GS_USER_DUNGEON_OPEN_ACK packet = kDeserializePacket.GetPacket<GS_USER_DUNGEON_OPEN_ACK>();
			if (packet == null)
			{
				return;
			}
			EzForm cBase = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.USER_DUNGEON_DLG);
			if (cBase != null)
			{
				cBase.InitData();
			}
		}

		/// <summary>
		/// A character made in the map the own character stands in: the own one is made anew
		/// there, and its model, once loaded in the dungeon, is the object the stage waits for.
		/// </summary>
		public static void GS_MAKE_CHAR_NFY(NkDeserializePacket kDeserializePacket)
		{
			GAME.GS_MAKE_CHAR_NFY packet = kDeserializePacket.GetPacket<GAME.GS_MAKE_CHAR_NFY>();
			if (packet == null)
			{
				return;
			}
			NrTSingleton<NrCharacterManager>.Instance.SetChar(packet.MakeCharInfo, true);
		}

		/// <summary>
		/// A warp into or out of a user dungeon moves to the dungeon's stage or back to the
		/// territory; any other warp goes to the current stage (its GS_WARP_ACK).
		/// </summary>
		public static void GS_WARP_ACK(NkDeserializePacket kDeserializePacket)
		{
			GAME.GS_WARP_ACK packet = kDeserializePacket.GetPacket<GAME.GS_WARP_ACK>();
			if (packet == null || packet.m_byResult != 0)
			{
				return;
			}
			NrCharMapInfo kMapInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kCharMapInfo;
			bool bWasDungeon = Common_User_Dungeon.Is_User_Dungeon(kMapInfo.m_siMapType);
			kMapInfo.m_siMapType = packet.MapType;
			kMapInfo.m_siMapIndex = packet.MapIdx;
			kMapInfo.m_siSectionID = packet.SecIdx;
			kMapInfo.m_iBattleMapIdx = packet.BattleMapIdx;
			bool bDungeon = Common_User_Dungeon.Is_User_Dungeon(packet.MapType);
			if (bDungeon != bWasDungeon)
			{
				GameMessage.Private.FacadeHandler.MoveStage(bDungeon ? Scene.Type.STG_DUNGEON : Scene.Type.TERRITORY);
			}
			else
			{
				GameMessage.Private.FacadeHandler.Rcv_GS_WARP_ACK(packet.Mode == (byte)global::GAME.eWARP_MODE.WARP_REFRESH,
					packet.MapType == (byte)CharDefine.CHAR_MAPTYPE.CHAR_MAPTYPE_MAINMAP);
			}
		}
	}
}
