using UnityEngine;

/// <summary>
/// The game's Tapjoy placements. Initialize (at the login stage, not in the editor) puts the
/// listener on the object that lives for the whole run, where it hears the SDK's connect and
/// placement events; Placement asks it for a placement's content. Before Initialize there is no
/// listener and a placement is not asked for.
/// </summary>
public class TapjoyEventManager : NrTSingleton<TapjoyEventManager>
{
	private TapjoyEventListener m_Listener = null;

	private TapjoyEventManager()
	{
	}

	public void Initialize()
	{
		if (m_Listener != null)
			return;

		m_Listener = TsImmortal.gameObject.AddComponent<TapjoyEventListener>();
	}

	public void Placement(string placementName)
	{
		if (m_Listener == null)
			return;

		m_Listener.RequestPlacementContent(placementName);
	}
}
