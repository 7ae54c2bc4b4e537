using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// The enemy picked and its team, a general for each of the five slots (an empty slot has
	/// kind 0).
	/// </summary>
	public class GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK
	{
		public int i32Result;
		public COLOSSEUM_ENEMY_DETAIL_INFO stEnemyInfo = new COLOSSEUM_ENEMY_DETAIL_INFO();
		public COLOSSEUM_GENERAL_DETAIL_INFO[] stGeneralInfo = new COLOSSEUM_GENERAL_DETAIL_INFO[]
		{
			new COLOSSEUM_GENERAL_DETAIL_INFO(), new COLOSSEUM_GENERAL_DETAIL_INFO(), new COLOSSEUM_GENERAL_DETAIL_INFO(),
			new COLOSSEUM_GENERAL_DETAIL_INFO(), new COLOSSEUM_GENERAL_DETAIL_INFO(),
		};
	}
}
