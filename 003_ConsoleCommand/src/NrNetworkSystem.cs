/*
 * Singleton holding one NrNetworkBase component that can be set and read back; it starts null, and
 * Clear leaves it unchanged.
 */
using UnityEngine;

public class NrNetworkSystem : NrTSingleton<NrNetworkSystem>
{
	NrNetworkBase m_kNetworkComponent = null;
	
	NrNetworkSystem()
	{
	}
	
	public void Clear()
	{
	}

	public void SetNetworkComponent(NrNetworkBase kNetworkComp)
	{
		m_kNetworkComponent = kNetworkComp;
	}
	
	public NrNetworkBase GetNetworkComponent()
	{
		return m_kNetworkComponent;
	}
}
