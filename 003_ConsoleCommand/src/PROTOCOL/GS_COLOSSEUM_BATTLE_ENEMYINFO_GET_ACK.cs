using Protocol.Plugin.Define;

namespace PROTOCOL
{
	/// <summary>
	/// The two teams of the fight about to start: slots 0 to 4 the player's, 5 to 9 the enemy's.
	/// </summary>
	public class GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_ACK
	{
		public int i32Result;
		public long i64TargetCID;
		public COLOSSEUM_BATTLE_INFO stBattleInfo = new COLOSSEUM_BATTLE_INFO();
	}
}
