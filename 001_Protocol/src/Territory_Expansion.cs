/// <summary>
/// Holds one expansion area row: its index and level limit, a bundle path with the area's
/// rectangle, the five cells it covers, up to four needed items with counts, and a time value.
/// SetData fills it from a table row by column position, and Territory_Total_Manager answers
/// lookups over the loaded rows.
/// </summary>
public class Territory_Expansion : NrTableData
{
	public int m_i32Index;
	public int m_i32LimitLV;
	public string m_strBundlePath;
	public int m_i32Bundle_X;
	public int m_i32Bundle_Y;
	public int m_i32Bundle_Width;
	public int m_i32Bundle_Height;
	public int[] m_anCellIndex;
	public long[] m_alNeedItemUnique;
	public int[] m_anNeedItemNum;
	public long m_lTime;

	public Territory_Expansion()
	{
		m_i32Index = 0;
		m_i32LimitLV = 0;
		m_strBundlePath = string.Empty;

		m_anCellIndex = new int[5];
		m_i32Bundle_X = 0;
		m_i32Bundle_Y = 0;
		m_i32Bundle_Width = 0;
		m_i32Bundle_Height = 0;

		m_alNeedItemUnique = new long[4];
		m_anNeedItemNum = new int[4];

		// One loop clears arrays of two sizes. The i < 4 guard keeps it from writing a fifth slot
		// into the four-slot item arrays.
		for (int i = 0; i < 5; ++i)
		{
			m_anCellIndex[i] = 0;

			if (i < 4)
			{
				m_alNeedItemUnique[i] = 0;
				m_anNeedItemNum[i] = 0;
			}
		}

		m_lTime = 0;
}

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		int iIndex = 0;

		tsRow.GetColumn(iIndex++, out m_i32Index);
		tsRow.GetColumn(iIndex++, out m_i32LimitLV);
		// Column 2 is skipped, so the bundle path comes from column 3 and time from column 21.
		// Reordering these reads shifts every later field.
		++iIndex;
		tsRow.GetColumn(iIndex++, out m_strBundlePath);
		tsRow.GetColumn(iIndex++, out m_i32Bundle_X);
		tsRow.GetColumn(iIndex++, out m_i32Bundle_Y);
		tsRow.GetColumn(iIndex++, out m_i32Bundle_Width);
		tsRow.GetColumn(iIndex++, out m_i32Bundle_Height);
		tsRow.GetColumn(iIndex++, out m_anCellIndex[0]);
		tsRow.GetColumn(iIndex++, out m_anCellIndex[1]);
		tsRow.GetColumn(iIndex++, out m_anCellIndex[2]);
		tsRow.GetColumn(iIndex++, out m_anCellIndex[3]);
		tsRow.GetColumn(iIndex++, out m_anCellIndex[4]);
		tsRow.GetColumn(iIndex++, out m_alNeedItemUnique[0]);
		tsRow.GetColumn(iIndex++, out m_anNeedItemNum[0]);
		tsRow.GetColumn(iIndex++, out m_alNeedItemUnique[1]);
		tsRow.GetColumn(iIndex++, out m_anNeedItemNum[1]);
		tsRow.GetColumn(iIndex++, out m_alNeedItemUnique[2]);
		tsRow.GetColumn(iIndex++, out m_anNeedItemNum[2]);
		tsRow.GetColumn(iIndex++, out m_alNeedItemUnique[3]);
		tsRow.GetColumn(iIndex++, out m_anNeedItemNum[3]);
		tsRow.GetColumn(iIndex++, out m_lTime);
	}
}
