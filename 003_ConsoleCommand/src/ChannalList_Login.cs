using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PROTOCOL.LOGIN;

/// <summary>
/// The channels the login server lists (LS_CHANNEL_LIST_ACK): each new list replaces the last one.
/// </summary>
public class ChannalList_Login
{
	private List<CHANNEL_LIST_ACK.CHANNEL> m_ChannelList = new List<CHANNEL_LIST_ACK.CHANNEL>();

	private static ChannalList_Login s_Instance = null;

	private ChannalList_Login()
	{
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public static ChannalList_Login GetInstance()
	{
		if (s_Instance == null)
			s_Instance = new ChannalList_Login();
		return s_Instance;
	}

	public void ClearAll()
	{
		m_ChannelList.Clear();
	}

	public void SetInfo(CHANNEL_LIST_ACK.CHANNEL channel)
	{
		m_ChannelList.Add(channel);
	}
}
