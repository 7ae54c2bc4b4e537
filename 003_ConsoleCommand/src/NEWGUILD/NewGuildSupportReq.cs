using Protocol.Plugin.Define;

namespace NEWGUILD
{
	/// <summary>
	/// A guild member's call for support on one of their buildings (NEWGUILD_SUPPORT_INFO): which
	/// building, at what level, for what kind of work, and how many supports it can still take.
	/// </summary>
	public class NewGuildSupportReq
	{
		private NEWGUILD_SUPPORT_INFO m_Info;

		public NewGuildSupportReq(NEWGUILD_SUPPORT_INFO a_Info)
		{
			this.m_Info = a_Info;
		}

		public long GetBuildingID()
		{
			return this.m_Info.i64BuildingID;
		}

		public long GetCharID()
		{
			return this.m_Info.i64CharID;
		}

		public int GetBuildingLevel()
		{
			return this.m_Info.i32BuildingLevel;
		}

		public NewGuildDefine.eNEWGUILD_SUPPORT_TYPE GetSupportType()
		{
			return (NewGuildDefine.eNEWGUILD_SUPPORT_TYPE)this.m_Info.ui8SupportType;
		}

		public int GetSupportLevel()
		{
			return this.m_Info.i32SupportLevel;
		}

		public int GetSupportCount()
		{
			return this.m_Info.i32SupportCount;
		}

		/// <summary>
		/// What the support is for: the territory building's name and the kind of work.
		/// </summary>
		public string GetExplain()
		{
			string buildingName = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(this.m_Info.i32BuildingUnique);
			string supportText = NrTSingleton<NewGuildManager>.Instance.Get_SupportTypeText(this.m_Info.ui8SupportType);
			return string.Format("{0} {1}", buildingName, supportText);
		}
	}
}
