/// <summary>
/// A plunder the player takes part in: who attacks, who defends, whether the player fights in it,
/// when it starts, and which warning steps were already announced.
/// </summary>
public class NrPlunderMessage
{
    public const int BROADCAST_STEP_NUM = 8;

    public long i64CID_AttackUser;
    public long i64CID_DefenseUsr;
    public bool bBattleUser;
    public long i64StartTime;
    private bool[] m_bBroadcastCheck = new bool[BROADCAST_STEP_NUM];

    /// <summary>
    /// Seconds until the plunder starts, by the server's clock; 0 once it started.
    /// </summary>
    public long GetLeftTime()
    {
        long left = i64StartTime - Plugin_Common.GetCurTime();
        return left < 0 ? 0 : left;
    }

    public bool IsBroadcastCheck(int step)
    {
        return step >= 0 && step < m_bBroadcastCheck.Length && m_bBroadcastCheck[step];
    }

    public void SetBroadcastCheck(int step, bool bCheck)
    {
        if (step >= 0 && step < m_bBroadcastCheck.Length)
        {
            m_bBroadcastCheck[step] = bCheck;
        }
    }
}
