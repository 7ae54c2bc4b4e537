/*
 * Raises ScenarioBattleWin with the shared Value exactly as it stands, if subscribed.
 */
using System;

public class EventHandler_ScenarioBattleWin
{
	public EventArgs_ScenarioBattleWin Value = new EventArgs_ScenarioBattleWin();

	public event EventHandler ScenarioBattleWin;

	public void OnTrigger()
	{
		if (this.ScenarioBattleWin != null)
		{
			this.ScenarioBattleWin(this, this.Value);
		}
	}
}
