using System.Collections.Generic;

/// <summary>
/// One whisper conversation: its lines in order, how many the player has not read yet, and the
/// introduction message of each member.
/// </summary>
public class WhisperRoom
{
    public class Message
    {
        public string strName = string.Empty;
        public string strText = string.Empty;
        public CHATMessageKind eKind;
    }

    public const int MAX_MESSAGE = 40;

    public long i64RoomUnique;
    public int i32NotCheckCount;
    private List<Message> m_Messages = new List<Message>();
    private Dictionary<long, string> m_IntroMsg = new Dictionary<long, string>();

    public WhisperRoom(long roomUnique)
    {
        i64RoomUnique = roomUnique;
    }

    public List<Message> GetMessages()
    {
        return m_Messages;
    }

    /// <summary>
    /// Adds a line, unread until the room is shown; the oldest lines go past MAX_MESSAGE.
    /// </summary>
    public void AddMessage(string strName, string strText, CHATMessageKind eKind)
    {
        Message message = new Message();
        message.strName = strName;
        message.strText = strText;
        message.eKind = eKind;
        m_Messages.Add(message);
        while (m_Messages.Count > MAX_MESSAGE)
        {
            m_Messages.RemoveAt(0);
        }
        i32NotCheckCount++;
    }

    public void SetIntroMsg(long i64CID, string strIntroMsg)
    {
        m_IntroMsg[i64CID] = strIntroMsg;
    }

    public string GetIntroMsg(long i64CID)
    {
        string strIntroMsg;
        m_IntroMsg.TryGetValue(i64CID, out strIntroMsg);
        return strIntroMsg ?? string.Empty;
    }
}
