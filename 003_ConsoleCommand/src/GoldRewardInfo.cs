/// <summary>
/// Plain holder for a month number, a gold point value and a reward count.
/// </summary>
public class GoldRewardInfo
{
	public byte m_Month;

	public int m_GoldPoint;

	public int m_GoldRewardNum;

	public void Init()
	{
		m_Month = 0;
		m_GoldPoint = 0;
		m_GoldRewardNum = 0;
	}
}
