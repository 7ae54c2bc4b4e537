namespace Protocol.Plugin.Define
{
	/// <summary>
	/// What a battle's end leads to: the drama played on a win or a loss, else the scenario and
	/// monster kind the next stage opens and the result (eBATTLE_RESULT). A struct, so that a
	/// battle without one reads empty values.
	/// </summary>
	public struct BATTLE_RESULT_DATA
	{
		public string szWinDramaCode;
		public string szLoseDramaCode;
		public int i32ScenarioUnique;
		public int i32OpenMonsterKind;
		public byte BattleResult;
	}
}
