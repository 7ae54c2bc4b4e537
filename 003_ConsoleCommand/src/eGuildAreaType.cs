/// <summary>
/// Whose area a line on the world map marks: the player's guild's, an enemy guild's, or an NPC
/// castle's protected area.
/// </summary>
public enum eGuildAreaType
{
	eGuildArea_Own,
	eGuildArea_Enemy,
	eGuildArea_Npc
}
