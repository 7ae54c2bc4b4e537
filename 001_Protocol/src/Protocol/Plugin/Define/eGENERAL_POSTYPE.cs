namespace Protocol.Plugin.Define
{
	/// <summary>
	/// Where a general stands (NrGeneral.GetPosType). 0 is waiting, the normal position the files
	/// test with GetPosType() != 0; Common_Item.Can_EquipItem_General tries 1, the battle line, first.
	/// </summary>
	public enum eGENERAL_POSTYPE
	{
		eGPT_READY = 0,
		eGPT_BATTLE_USED = 1,
		eGPT_RESERVE_DEAD = 2,
	}
}
