namespace UnityDefine
{
	/// <summary>
	/// The game's render and ray layers. (int)layer is the layer number an object is put on; adding
	/// and taking layers makes a TsLayerMask for ray casts and cameras.
	/// </summary>
	public struct TsLayer
	{
		public static readonly TsLayer DEFAULT = new TsLayer(0);
		public static readonly TsLayer IGNORE_RAYCAST = new TsLayer(2);
		public static readonly TsLayer GUI = new TsLayer(8);
		public static readonly TsLayer TERRAIN = new TsLayer(9);
		public static readonly TsLayer PC = new TsLayer(10);
		public static readonly TsLayer PC_DECORATION = new TsLayer(11);
		public static readonly TsLayer NPC = new TsLayer(12);
		public static readonly TsLayer FADE_OBJECT = new TsLayer(13);
		public static readonly TsLayer TERRITORY = new TsLayer(14);
		public static readonly TsLayer EFFECT_LOW = new TsLayer(15);
		public static readonly TsLayer EFFECT_MIDDLE = new TsLayer(16);
		public static readonly TsLayer EFFECT_HIGH = new TsLayer(17);
		public static readonly TsLayer HIDE = new TsLayer(31);

		public static readonly TsLayerMask EVERYTHING = new TsLayerMask(~0);

		private readonly int m_Index;

		private TsLayer(int index)
		{
			m_Index = index;
		}

		public static explicit operator int(TsLayer layer)
		{
			return layer.m_Index;
		}

		public static implicit operator TsLayerMask(TsLayer layer)
		{
			return new TsLayerMask(1 << layer.m_Index);
		}

		public static TsLayerMask operator +(TsLayer a, TsLayer b)
		{
			return (TsLayerMask)a + b;
		}
	}
}
