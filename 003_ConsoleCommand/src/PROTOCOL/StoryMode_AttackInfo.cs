namespace PROTOCOL
{
	/// <summary>
	/// One step of a story-mode or colosseum battle as the server worked it out: who attacks
	/// (offenseID, a general's place; negative: nobody), whom (the ally and enemy targets, up to
	/// eight each, one byte a target from the lowest; a byte of 0xFF is no target, so -1 names
	/// none), with what magic (-1: none), the value, when, and whether the turn ends with it.
	/// </summary>
	public class StoryMode_AttackInfo
	{
		public const int MAX_TARGET = 8;
		public const long NO_TARGET = 0xFF;

		public short offenseID;
		public long allyTargetID;
		public long enemyTargetID;
		public int magicKind;
		public int value;
		public float attackTime;
		public bool turnEnd;

		public int GetAllyTarget(int index)
		{
			return GetTarget(allyTargetID, index);
		}

		public int GetEnemyTarget(int index)
		{
			return GetTarget(enemyTargetID, index);
		}

		private static int GetTarget(long targets, int index)
		{
			if (index < 0 || index >= MAX_TARGET)
				return -1;
			long target = (targets >> (8 * index)) & 0xFF;
			return (target == NO_TARGET) ? -1 : (int)target;
		}

		public void Set(StoryMode_AttackInfo info)
		{
			offenseID = info.offenseID;
			allyTargetID = info.allyTargetID;
			enemyTargetID = info.enemyTargetID;
			magicKind = info.magicKind;
			value = info.value;
			attackTime = info.attackTime;
			turnEnd = info.turnEnd;
		}
	}
}
