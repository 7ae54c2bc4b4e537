using System.Collections;
using Teldetec.Framework.Stage;

namespace StageHelper
{
	/// <summary>
	/// Loads a map for a stage: the map's attribute table, then the bundle of its scene. A stage
	/// coming back to a map still in memory gives neither, and nothing is loaded.
	/// </summary>
	public class MapLoader
	{
		private readonly AStage m_Stage;
		private readonly short m_i16MapIndex;
		private readonly byte m_bySectionID;
		private NrTableBase m_kAttrTable;
		private string m_strMapPath;

		public MapLoader(AStage stage, short mapIndex, byte sectionID, NrTableBase attrTable, string mapPath)
		{
			m_Stage = stage;
			m_i16MapIndex = mapIndex;
			m_bySectionID = sectionID;
			m_kAttrTable = attrTable;
			m_strMapPath = mapPath;
		}

		public IEnumerator StartLoadMap()
		{
			yield return true;

			if (m_kAttrTable != null && !TableInspector.LoadTable(m_kAttrTable))
				TsLog.LogError("{0}: map {1}-{2} attribute table {3} not loaded", m_Stage.GetType().Name, m_i16MapIndex, m_bySectionID, m_kAttrTable.m_strFilePath);

			if (!string.IsNullOrEmpty(m_strMapPath))
				yield return CommonTasks.LoadLevelSubScene(m_strMapPath, TsBundle.Option.defaultStackName);

			// The section's event triggers, which the stage's post-load work waits for.
			yield return CommonTasks.LoadEventTrigger(m_i16MapIndex, m_bySectionID);
		}

		/// <summary>Forgets the map, so that a later StartLoadMap loads nothing.</summary>
		public void Reset()
		{
			m_kAttrTable = null;
			m_strMapPath = null;
		}
	}
}
