namespace GameDefine
{
	/// <summary>Effect unit ids of the effect table (NrEffectPFUnitManager.GetEffectKey).</summary>
	public static class GS_EFFECT_TYPE
	{
		/// <summary>The effect played on an active skill's button.</summary>
		public const int GS_EFFECT_TYPE_ACTIVE_SKILL10 = 10;
	}
}
