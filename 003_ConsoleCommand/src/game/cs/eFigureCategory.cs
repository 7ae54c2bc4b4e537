namespace game.cs
{
	/// <summary>
	/// Buff functions (BUFF_KIND.Functions) of the skill effects CharBuffManager sums by.
	/// SKILL_EFFECT_WALL_RESTORE, the wall points a repair restores on top of the WISE_REPAIR
	/// constant, has a value of its own in the buff functions' steps of 200.
	/// </summary>
	public enum eFigureCategory
	{
		SKILL_EFFECT_WALL_RESTORE = 21200,
	}
}
