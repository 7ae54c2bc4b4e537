/*
 * Stores the enthrone buff index and its end time as public fields; Clear sets both to zero.
 */
using GameStructType;
using PacketStruct;
using Protocol.Plugin.Define;
using Shared;
using Protocol;
using GUIDefine;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using GAME;

public class UserEnthrone
{
	public int buffIdx;
	public long	buffEndTime;
	public UserEnthrone()
	{
	}
	
	public void Clear()
	{
		buffIdx = 0;
		buffEndTime = 0;
	}
}
