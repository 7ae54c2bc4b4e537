using System.Collections.Generic;
using Protocol.Plugin.Define;

namespace USER
{
	/// <summary>
	/// The works under way in another player's territory while it is shown, by the general doing
	/// each (as UserWorkHistory keeps the player's own): the buildings of that territory show
	/// the kind of work on them.
	/// </summary>
	public class OtherUserWorkHistory
	{
		private static OtherUserWorkHistory s_kInstance;

		private Dictionary<int, WORKS_EXTEND> m_dList = new Dictionary<int, WORKS_EXTEND>();

		public static OtherUserWorkHistory GetInstance()
		{
			if (s_kInstance == null)
				s_kInstance = new OtherUserWorkHistory();
			return s_kInstance;
		}

		/// <summary>
		/// Each work of the territory shown (the TID the own character info holds while it visits)
		/// puts its kind on the building of its cell; works of other territories and cells with no
		/// building loaded are passed over.
		/// </summary>
		public void BuildingState()
		{
			BuildingManager pBuildingManager = BuildingManager.GetInstance();
			long TID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID;

			foreach (WORKS_EXTEND work in m_dList.Values)
			{
				if (work == null || work.TID != TID)
					continue;

				Building_Condition pBuilding = pBuildingManager.GetBuilding(work.BuildCellPos);
				if (pBuilding == null)
					continue;

				pBuilding.SetWorkType(work.CommandType);
			}
		}
	}
}
