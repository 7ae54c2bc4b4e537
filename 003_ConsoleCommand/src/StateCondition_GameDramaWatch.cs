/// <summary>
/// Is met while NrGameDramaManager reports the drama with sequence m_SequenceNo as not yet watched.
/// An empty sequence makes the condition invalid.
/// </summary>
public class StateCondition_GameDramaWatch : EventTriggerItem_StateCondition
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
        return !NrTSingleton<NrGameDramaManager>.Instance.IsWatchedGameDrama(m_SequenceNo);
    }

    public override string GetComment()
    {
        return m_SequenceNo + " 게임드라마를 볼 수 있다면";
    }
}
