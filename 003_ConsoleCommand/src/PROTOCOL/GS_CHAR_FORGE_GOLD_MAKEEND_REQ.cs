/*
 * Request wrapping one pre-allocated FORGE_DATA: soldier ID and two stats, work index, extra item
 * count, gold index.
 */
namespace PROTOCOL
{
	public class GS_CHAR_FORGE_GOLD_MAKEEND_REQ
	{
		public class FORGE_DATA
		{
			public long soldierID;
			public int workIndex;
			public int soldierInt;
			public int soldierPol;
			public int additionalItemCount;
			public int useGoldIndex;
		}

		public FORGE_DATA data = new FORGE_DATA();
	}
}
