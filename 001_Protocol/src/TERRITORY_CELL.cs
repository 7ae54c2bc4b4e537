/*
 * Holds one territory's ID, language fields, 32 cell positions and a model path read from a data
 * row. The coordinate arrays stay null until SetData runs, because only Init allocates them.
 */
using System;

public class TERRITORY_CELL
{
	public const int CELL_COUNT = 32;
	
	public long m_TerritoryID;
	public int m_LANG_TYPE;
	public string m_LANG_IDX = string.Empty;
	public float[] m_Cell_X;
	public float[] m_Cell_Y;
	public float[] m_Cell_Z;
	public string m_ModelPath = string.Empty;
	
	public TERRITORY_CELL()
	{
	}
	
	private void Init()
	{
		m_TerritoryID = 0;
		m_LANG_TYPE = 0;
		m_LANG_IDX = string.Empty;
		m_Cell_X = new float[CELL_COUNT];
		m_Cell_Y = new float[CELL_COUNT];
		m_Cell_Z = new float[CELL_COUNT];
		m_ModelPath = string.Empty;
	}
	
	public void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();

		tsRow.GetColumn(0, out m_TerritoryID);
		tsRow.GetColumn(1, out m_LANG_TYPE);
		tsRow.GetColumn(2, out m_LANG_IDX);

		// Column 3 is skipped. Cell i reads X, Y and Z from columns 4+3i to 6+3i, so the last cell
		// ends at column 99 and the model path is column 100.
		int Index = 4;
		for (int i = 0; i < CELL_COUNT; ++i)
		{
			tsRow.GetColumn(Index++, out m_Cell_X[i]);
			tsRow.GetColumn(Index++, out m_Cell_Y[i]);
			tsRow.GetColumn(Index++, out m_Cell_Z[i]);
		}
		tsRow.GetColumn(Index, out m_ModelPath);
	}

	public int GetCellCnt()
	{
		return CELL_COUNT;
	}
}
