/*
 * Sends a GS_EMPTY_REQ packet whose only content is the given type as an int, then logs the type
 * and tick count when the debug level is ALL.
 */
using UnityEngine;
using Protocol;

public static class Common_Game
{
	public	static	void	Empty_Packet( GAME_Type.E_EMPTY_PACKET a_eType )
	{
		PROTOCOL.GAME.GS_EMPTY_REQ _EmptySend = new PROTOCOL.GAME.GS_EMPTY_REQ();
		_EmptySend.m_nType		= (int)a_eType;
        PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_EMPTY_REQ , _EmptySend );
        //임시 로그
        if( NrDebugInspector.IsAuthLevel(NrDebugInspector.LEVEL.ALL) )
        {
        	Debug.Log( "--- Common_Item.cs -- GS_EMPTY_REQ -- m_nType -- "+ _EmptySend.m_nType + " -- " + System.Environment.TickCount);
        }
	}
}
