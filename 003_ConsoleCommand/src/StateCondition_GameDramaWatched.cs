/// <summary>
/// Is met once drama m_SequenceNo is recorded as watched and m_Watching shows that no drama is
/// currently being watched.
/// </summary>
public class StateCondition_GameDramaWatched : EventTriggerItem_StateCondition
{
    public string m_SequenceNo = string.Empty;

    public override bool IsVaildValue()
    {
        if (string.IsNullOrEmpty(m_SequenceNo))
        {
            return false;
        }
        return true;
    }

    public override bool Verify()
    {
        // Both parts are needed: a drama that is watched while m_Watching is still true gives
        // false.
        if(NrTSingleton<NrGameDramaManager>.Instance.IsWatchedGameDrama(m_SequenceNo) && 
            NrTSingleton<NrGameDramaManager>.Instance.m_Watching == false)
        {
            return true;
        }
        return false;
    }

    public override string GetComment()
    {
        return m_SequenceNo + " 게임드라마를 봤다면";
    }
}
