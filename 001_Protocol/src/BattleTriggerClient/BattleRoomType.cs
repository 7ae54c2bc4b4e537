/*
 * Pairs a room type value, defaulting to the normal type, with its name string.
 */
using UnityEngine;
using Protocol.Plugin.Define;

namespace BattleTriggerClient
{
	public class BattleRoomType
	{
		public eBATTLE_ROOMTYPE	m_eRoomType = eBATTLE_ROOMTYPE.eBATTLE_ROOMTYPE_NORMAL;
		public string			m_szRoomTypename = string.Empty;

		public BattleRoomType()
		{
		}
	}
}
