using System.Collections.Generic;
using PROTOCOL.GAME;

/// <summary>
/// The player's friends, by character id, as the friend notices give them.
/// </summary>
public class NrFriendInfo
{
    private Dictionary<long, USER_FRIEND_INFO> m_kFriendList = new Dictionary<long, USER_FRIEND_INFO>();

    public void Init()
    {
        m_kFriendList.Clear();
    }

    /// <summary>
    /// Adds a friend, or replaces what is known of one.
    /// </summary>
    public void SetFriend(USER_FRIEND_INFO info)
    {
        m_kFriendList[info.i64CID] = info;
    }

    public void DelFriend(long i64CID)
    {
        m_kFriendList.Remove(i64CID);
    }

    public int GetFriendCount()
    {
        return m_kFriendList.Count;
    }

    public Dictionary<long, USER_FRIEND_INFO> GetFriendDictionary()
    {
        return m_kFriendList;
    }

    public void SetFriend3PUMTALKSTATE(long i64FriendCid, byte i83pumTalkState)
    {
        USER_FRIEND_INFO info;
        if (m_kFriendList.TryGetValue(i64FriendCid, out info))
        {
            info.i83pumTalkState = i83pumTalkState;
        }
    }
}
