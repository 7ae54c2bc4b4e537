namespace PROTOCOL
{
	/// <summary>
	/// The enemies to pick: i32RankerCount rankers, then i32RandomCount others, follow the head as
	/// COLOSSEUM_ENEMY_INFO records.
	/// </summary>
	public class GS_COLOSSEUM_ENEMYINFO_GET_ACK
	{
		public int i32Result;
		public int i32RankerCount;
		public int i32RandomCount;
	}
}
