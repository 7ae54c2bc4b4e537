using System.Collections.Generic;

/// <summary>
/// The player's whisper rooms, by room unique. A room opens with its first line.
/// </summary>
public class WhisperManager : NrTSingleton<WhisperManager>
{
    private Dictionary<long, WhisperRoom> m_Rooms = new Dictionary<long, WhisperRoom>();

    private WhisperManager()
    {
    }

    public WhisperRoom GetRoom(long i64RoomUnique)
    {
        WhisperRoom room;
        m_Rooms.TryGetValue(i64RoomUnique, out room);
        return room;
    }

    public void PushText(long i64RoomUnique, string strName, string strText, CHATMessageKind eKind)
    {
        WhisperRoom room = GetRoom(i64RoomUnique);
        if (room == null)
        {
            room = new WhisperRoom(i64RoomUnique);
            m_Rooms.Add(i64RoomUnique, room);
        }
        room.AddMessage(strName, strText, eKind);
    }

    public void SetIntroMsg(long i64RoomUnique, long i64CID, string strIntroMsg)
    {
        WhisperRoom room = GetRoom(i64RoomUnique);
        if (room != null)
        {
            room.SetIntroMsg(i64CID, strIntroMsg);
        }
    }

    /// <summary>
    /// Lines of every room the player has not read.
    /// </summary>
    public int NotCheckMSG_NUM()
    {
        int count = 0;
        foreach (WhisperRoom room in m_Rooms.Values)
        {
            count += room.i32NotCheckCount;
        }
        return count;
    }
}
