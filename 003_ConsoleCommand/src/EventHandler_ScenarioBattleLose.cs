/*
 * Raises ScenarioBattleLose with the shared Value exactly as it stands, if subscribed.
 */
using System;

public class EventHandler_ScenarioBattleLose
{
	public EventArgs_ScenarioBattleLose Value = new EventArgs_ScenarioBattleLose();

	public event EventHandler ScenarioBattleLose;

	public void OnTrigger()
	{
		if (this.ScenarioBattleLose != null)
		{
			this.ScenarioBattleLose(this, this.Value);
		}
	}
}
