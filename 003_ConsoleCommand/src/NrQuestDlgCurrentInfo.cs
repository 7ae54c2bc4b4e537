/// <summary>
/// The quest talk waiting to be shown: what it waits for, the NPC and dialogue, the quest it is
/// about, and the session to log back in with after the prologue.
/// </summary>
public class NrQuestDlgCurrentInfo
{
    public class TalkState
    {
        public CQuest kQuest;
    }

    public E_EVENT_TYPE bChekc = E_EVENT_TYPE.E_EVENT_TYPE_NONE;
    public short i16CharUnique;
    public string strCharCode = string.Empty;
    public string strDlgIndex = string.Empty;
    public TalkState state = new TalkState();
    public long i64uid;
    public long i64cid;
    public int i32SessionKey;
}
