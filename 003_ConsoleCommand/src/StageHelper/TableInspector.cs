using System.Collections.Generic;
using Teldetec.Framework.Stage;
using Teldetec.Framework.CoTask;

namespace StageHelper
{
	/// <summary>
	/// A stage task that loads the tables registered on it, one table a frame, in the order they
	/// were registered, from the table texts of the data folder (xml/PATH.valdatec). With
	/// bProgress each table counts as one item of the loading screen.
	/// </summary>
	public class TableInspector : BaseCoTask
	{
		private readonly AStage m_Stage;
		private readonly bool m_bProgress;
		private readonly List<NrTableBase> m_Tables = new List<NrTableBase>();
		private int m_iNext = 0;

		public TableInspector(AStage stage, bool bProgress = false)
		{
			m_Stage = stage;
			m_bProgress = bProgress;
		}

		public void Regist(NrTableBase table)
		{
			m_Tables.Add(table);
			if (m_bProgress)
				NrLoadPageScreen.AddLoadingItemCnt(1);
		}

		/// <summary>Tables that depend on each other, loaded in the order given.</summary>
		public void RegistSerial(params NrTableBase[] tables)
		{
			foreach (NrTableBase table in tables)
				Regist(table);
		}

		protected override bool Step()
		{
			if (m_iNext >= m_Tables.Count)
				return false;

			NrTableBase table = m_Tables[m_iNext++];
			if (!LoadTable(table))
				TsLog.LogError("{0}: table {1} ({2}) not loaded", (m_Stage != null) ? m_Stage.GetType().Name : "TableInspector", table.GetType().Name, table.m_strFilePath);

			if (m_bProgress)
				NrLoadPageScreen.IncreaseProgress(1f);
			return true;
		}

		/// <summary>Reads the table's text from the data folder and hands its rows to the table.</summary>
		public static bool LoadTable(NrTableBase table)
		{
			if (!table.bRequestFile)
				return false;

			string rootPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
			string text = MonoPatch.GetStrToTxt(rootPath, CDefinePath.XMLBundlePath() + table.m_strFilePath);
			if (string.IsNullOrEmpty(text))
				return false;

			return table.LoadFromTableContext(text);
		}
	}
}
