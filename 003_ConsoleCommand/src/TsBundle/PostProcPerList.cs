using System.Collections.Generic;

namespace TsBundle
{
	/// <summary>Called once every item of a list download has ended.</summary>
	public delegate void PostProcPerList(List<WWWItem> wiList, object obj);
}
