/// <summary>
/// Supply items the world's empty-tile menu spends (DLG_World_EmptyMenu): gold (700001, as
/// Plugin_Common.get_resource_itemunique names it), the castle relocation item and the guild
/// teleport item; each an item unique of its own in the supply range.
/// </summary>
public enum SUPER_ITEM_ID : long
{
	GOLD = 700001,
	COMMERCE_RELEVANCE_SCOPE = 700002,
	GUILD_TELEPORT = 700003,
}
