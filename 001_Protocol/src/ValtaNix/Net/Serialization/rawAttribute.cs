using System;

namespace ValtaNix.Net.Serialization
{
	/// <summary>
	/// Marks a field that RawSerializer writes in the machine's own byte order, whatever order the
	/// serializer was asked for (the "network value" fields of a header).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class rawAttribute : Attribute
	{
	}
}
