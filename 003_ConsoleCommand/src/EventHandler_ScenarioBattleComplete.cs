/*
 * Raises ScenarioBattleComplete with the shared Value exactly as it stands, if any subscriber
 * exists.
 */
using System;

public class EventHandler_ScenarioBattleComplete
{
	public EventArgs_ScenarioBattleComplete Value = new EventArgs_ScenarioBattleComplete();

	public event EventHandler ScenarioBattleComplete;

	public void OnTrigger()
	{
		if (this.ScenarioBattleComplete != null)
		{
			this.ScenarioBattleComplete(this, this.Value);
		}
	}
}
