using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME.ID;

/// <summary>
/// Runs first in each frame: reads what the login and game connections have received, which
/// hands each packet to its receive function, and keeps the names of the last packets handled
/// (the console's "show packetlist").
/// </summary>
public class NrPacketInspector
{
	public const int MAX_KEEP = 100;

	private Queue<string> m_PacketList = new Queue<string>();

	private NrPacketInspector()
	{
	}

	public void Update()
	{
		BaseNet_Login.GetInstance().Update();
		BaseNet_Game.GetInstance().Update();
	}

	public void OnReceive(ePACKET_ID id)
	{
		if (m_PacketList.Count >= MAX_KEEP)
			m_PacketList.Dequeue();
		m_PacketList.Enqueue(id.ToString());
	}

	public Queue<string> GetQueue()
	{
		return m_PacketList;
	}
}
