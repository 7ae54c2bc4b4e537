using System;	// BitConvector
using System.IO;	// Stream
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin;
using Protocol.Plugin.Define;

namespace PROTOCOL
{
/// <summary>
/// One ranking entry for an NPC castle score. The character arrays are fixed-length wire buffers
/// and must keep the sizes the server sends.
/// </summary>
public class RANK_USER_NPC_SCORE {
    public short	jobID;		//직업
    public int		i32PortraitKind;
    public int		i32NpcGuildID;
    public long		i64CID;		//점령한 유저ID
    public long		i64GuildID;	//점령한 길드ID
    public long		i64ConquerPoint;//점령한 포인트
    public char[]	szCharName			= new char[21];//점령한 유저 이름
    public char[]	guildSubName		= new char[4];//패밀리이름
    public char[]	szGuildName		    = new char[11];//점령한 길드 이름
    public Protocol.Plugin.Define.GUILD_FLAG_INFO flag_info	= new Protocol.Plugin.Define.GUILD_FLAG_INFO();
}
}
