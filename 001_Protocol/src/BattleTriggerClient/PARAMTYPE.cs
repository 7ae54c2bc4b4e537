namespace BattleTriggerClient
{
	/// <summary>
	/// What a battle trigger's parameter slot holds; a slot no trigger kind uses stays NONE.
	/// </summary>
	public enum PARAMTYPE
	{
		PARAMTYPE_NONE = 0,
	}
}
