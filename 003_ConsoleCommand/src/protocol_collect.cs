/*
 * Holds shared static state for collecting: the current work entry, with its ID, production ID,
 * item count and completion time, and a completion record that pairs an item count with production
 * info.
 */
using Protocol;
using UnityForms;

public static class Protocol_Collect
{
	public class Collect_Complete
	{
		public short m_shItemNum;

		public Make_Item_Info m_cProduction;
	}

	public class Collect_Work
	{
		public long m_lCollectWorkID;

		public long m_lProductionID;

		public short m_shItemNum;

		public long m_lCompleteTime;
	}

	public static Protocol_Collect.Collect_Work s_cCollectWork;

	public static Protocol_Collect.Collect_Complete s_cCollectComplete = null;
}
