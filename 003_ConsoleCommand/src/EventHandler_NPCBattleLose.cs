/*
 * Raises NPCBattleLose with the shared Value unchanged, provided a subscriber exists.
 */
using System;

public class EventHandler_NPCBattleLose
{
	public EventArgs_NPCBattleLose Value = new EventArgs_NPCBattleLose();

	public event EventHandler NPCBattleLose;

	public void OnTrigger()
	{
		if (this.NPCBattleLose != null)
		{
			this.NPCBattleLose(this, this.Value);
		}
	}
}
