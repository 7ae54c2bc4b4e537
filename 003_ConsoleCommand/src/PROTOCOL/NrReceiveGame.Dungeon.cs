using UnityForms;

namespace PROTOCOL
{
	/// <summary>
	/// The user dungeons' answers and notices: the dungeon open for a type (its unique) goes to
	/// Common_User_Dungeon, and the dungeon window, if shown, is filled again from it.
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
	}
}
