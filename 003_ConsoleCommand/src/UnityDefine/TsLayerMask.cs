namespace UnityDefine
{
	/// <summary>A set of TsLayer bits, usable wherever the engine takes a layer mask.</summary>
	public struct TsLayerMask
	{
		private readonly int m_Mask;

		public TsLayerMask(int mask)
		{
			m_Mask = mask;
		}

		public static implicit operator int(TsLayerMask mask)
		{
			return mask.m_Mask;
		}

		public static TsLayerMask operator +(TsLayerMask mask, TsLayer layer)
		{
			return new TsLayerMask(mask.m_Mask | (int)(TsLayerMask)layer);
		}

		public static TsLayerMask operator -(TsLayerMask mask, TsLayer layer)
		{
			return new TsLayerMask(mask.m_Mask & ~(int)(TsLayerMask)layer);
		}
	}
}
