/// <summary>
/// The reward for catching a thief, shown once its fall has played.
/// </summary>
public class Thief_Reward_Data
{
	public long rewardUnique;
	public int rewardNum;
}
