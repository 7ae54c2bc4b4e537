/// <summary>
/// The kind part of a world map unit's type, added to an eWORLD_UNIT_TYPE; on the values the map
/// draws the units by (Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE, World_Main_Dlg.DrawUnit).
/// </summary>
public static class eWORLD_SUB_TYPE
{
	/// <summary>A player's castle.</summary>
	public const int eWST_SUBCONTINENT_CASSLE = (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.USER_CASTLE;
	/// <summary>A resource field.</summary>
	public const int eWST_WORLD_RESOURCE_REAL = (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.USER_RESOURCE;
	/// <summary>An NPC castle.</summary>
	public const int eWST_WORLD_NPCCASTLE = (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.NPC_CASTLE;
}
