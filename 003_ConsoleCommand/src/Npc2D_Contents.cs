using UnityForms;

/// <summary>
/// The territory's 2D NPC rule: while the territory's 2D NPC window stands, its NPCs are drawn
/// there and the stage makes no 3D guide characters.
/// </summary>
public static class Npc2D_Contents
{
	public static bool GetTerrioryUseNpc2D()
	{
		return NrTSingleton<FormsManager>.Instance.IsForm(G_ID.UI_TerritoryNpc2D);
	}
}
