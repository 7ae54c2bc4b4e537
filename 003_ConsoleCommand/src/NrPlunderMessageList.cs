using System.Collections.Generic;

/// <summary>
/// The plunders the player takes part in.
/// </summary>
public class NrPlunderMessageList
{
    private List<NrPlunderMessage> m_PlunderMessageList = new List<NrPlunderMessage>();

    public List<NrPlunderMessage> Get_PlunderNrMessageList()
    {
        return m_PlunderMessageList;
    }
}
