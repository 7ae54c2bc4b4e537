/*
 * Holds one chat line with its CHAT_TYPE and the character who sent it, kept through a weak
 * reference.
 */
using UnityEngine;

using Protocol.Plugin;

public class CharChat
{
	TsWeakReference< NrCharBase > m_RefChar ;

	public  NrCharBase Character{ get{ return m_RefChar ; } }

	public CHAT_TYPE						MsgType;
	public string							msg			= string.Empty;

	public CharChat( NrCharBase charBase , string msg ,CHAT_TYPE _ChatType)
	{
		m_RefChar = charBase;
		this.msg = msg;
		MsgType = _ChatType;
	}
	
	
}
