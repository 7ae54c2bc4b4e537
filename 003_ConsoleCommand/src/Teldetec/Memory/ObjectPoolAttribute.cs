using System;

namespace Teldetec.Memory
{
	/// <summary>
	/// How ObjectPoolManager pools a class: objects made when its pool is first used, objects made
	/// each time the pool runs dry, and the most objects a pool keeps.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class ObjectPoolAttribute : Attribute
	{
		public readonly Type type;
		public readonly int initCount;
		public readonly int growCount;
		public readonly int maxCount;

		public ObjectPoolAttribute(Type type, int initCount, int growCount, int maxCount)
		{
			this.type = type;
			this.initCount = initCount;
			this.growCount = growCount;
			this.maxCount = maxCount;
		}
	}
}
