/*
 * Raises NPCBattleWin with the shared Value unchanged, provided a subscriber exists.
 */
using System;

public class EventHandler_NPCBattleWin
{
	public EventArgs_NPCBattleWin Value = new EventArgs_NPCBattleWin();

	public event EventHandler NPCBattleWin;

	public void OnTrigger()
	{
		if (this.NPCBattleWin != null)
		{
			this.NPCBattleWin(this, this.Value);
		}
	}
}
