namespace Protocol.Plugin.Define
{
	/// <summary>
	/// Character definitions shared with the server: the kinds of map a character stands in and
	/// the body style codes.
	/// </summary>
	public static class CharDefine
	{
		/// <summary>
		/// The map type of NrCharMapInfo.m_siMapType; the main map (the world map) is 0, the value
		/// the map info starts with.
		/// </summary>
		public enum CHAR_MAPTYPE
		{
			CHAR_MAPTYPE_MAINMAP = 0,
			CHAR_MAPTYPE_NORMALMAP = 1,
			CHAR_MAPTYPE_RIDINGMAP = 2,
			/// <summary>A user dungeon (occupy dungeon, infinity tower): Common_User_Dungeon.</summary>
			CHAR_MAPTYPE_DUNGEON = 3,
		}

		/// <summary>
		/// A body style's code, the name its models and animations are filed under and the
		/// monarch part table keys its rows with: the style's own name (HONAM_SAMJANG...).
		/// </summary>
		public static string GetBodyStyleCode(eCHAR_BODYSTYLE eBodyStyle)
		{
			return eBodyStyle.ToString();
		}
	}
}
