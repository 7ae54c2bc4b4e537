/*
 * Raises GameDramaWatched with the shared Value as it currently stands, if any subscriber exists.
 */
using System;

public class EventHandler_GameDramaWatched
{
	public EventArgs_GameDramaWatched Value = new EventArgs_GameDramaWatched();

	public event EventHandler GameDramaWatched;

	public void OnTrigger()
	{
		if (this.GameDramaWatched != null)
		{
			this.GameDramaWatched(this, this.Value);
		}
	}
}
