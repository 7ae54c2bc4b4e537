using System;

namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A cell of a map's grid as packets carry it.
	/// </summary>
	public class POS2D
	{
		public Int16 x;
		public Int16 y;
	}
}
