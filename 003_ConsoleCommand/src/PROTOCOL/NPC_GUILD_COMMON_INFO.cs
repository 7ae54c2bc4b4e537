using System;	// BitConvector
using System.IO;	// Stream
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin;
using Protocol.Plugin.Define;


namespace PROTOCOL
{
/// <summary>
/// Holder of one NPC castle. The name arrays are fixed-length character buffers of the wire format,
/// so their sizes must match the server's record.
/// </summary>
public class NPC_GUILD_COMMON_INFO {
    public short		jobID;			//직업
    public int			npcGuildID;			//npc길드 ID
    public char[]		szCharName			= new char[21];//점령한 유저 이름
    public char[]		guildSubName		= new char[4];//패밀리이름
    public char[]		szGuildName        = new char[11];//점령한 길드 이름
}
}
