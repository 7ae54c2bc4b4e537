/*
 * Raises NPCBattleComplete with the shared Value exactly as it stands, if anyone has subscribed.
 */
using System;

public class EventHandler_NPCBattleComplete
{
	public EventArgs_NPCBattleComplete Value = new EventArgs_NPCBattleComplete();

	public event EventHandler NPCBattleComplete;

	public void OnTrigger()
	{
		if (this.NPCBattleComplete != null)
		{
			this.NPCBattleComplete(this, this.Value);
		}
	}
}
