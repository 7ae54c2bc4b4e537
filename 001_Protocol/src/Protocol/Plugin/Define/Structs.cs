/*
 * Declares two plain value structs whose public fields are all mutable.
 */
using System;

namespace Protocol.Plugin.Define
{
	public struct SIZE2D
	{
		public short x, y;
	}

	public struct SKILLDEVELOP_INFO
	{
		public long TID;
		public Int16 TypeIdx;
		public Int32 Skill_Idx;
		public Byte Level;
		public Byte Status;
	}
}
