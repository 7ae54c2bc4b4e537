using System;

namespace Protocol.Plugin.Define
{
	/// <summary>
	/// A position or direction in the world as packets carry it: x and z on the ground plane, y the
	/// height.
	/// </summary>
	public class POS3D
	{
		public float x;
		public float y;
		public float z;
	}
}
