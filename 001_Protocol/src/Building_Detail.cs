// 건물 세부사항에 실제 적용되는 값들의 묶음
public class Building_Detail : NrTableData
{
	public int m_i32BDIndex;
	public int m_nLevel;
	public long m_lBuild_Time;
	public short m_nMake_Type;
	public long m_lMake_Index;
	public int m_nMake_Count;
	public int m_nMake_MAXCount;
	public long m_BattlePoint;

	/// <summary>
	/// The need-item arrays pair up by slot: m_lNeed_ItemUnique[i] names an item and
	/// m_nNeed_ItemCNT[i] its count. The two condition arrays pair the same way, giving a required
	/// building kind index and its level.
	/// </summary>
	public long[] m_lNeed_ItemUnique;
	public int[] m_nNeed_ItemCNT;
	public int[] m_i32Build_Condition_BDIndex;
	public int[] m_i32Build_Condition_BDLevel;

	public string m_strImage_Path;
	public string m_str128Image_Path;
	public string m_str512Image_Path;
	public string m_strWorkImage_Path;

	public string m_Detail_Explain_TextKey;

	public Building_Detail()
	{
		m_i32BDIndex = 0;
		m_nLevel = 0;
		m_lBuild_Time = 0;
		m_nMake_Type = 0;
		m_lMake_Index = 0;
		m_nMake_Count = 0;
		m_nMake_MAXCount = 0;
		m_BattlePoint = 0;

		// SetData writes straight into elements 0 to 3 with out, so these arrays need four slots.
		// Sizing them smaller makes SetData throw IndexOutOfRangeException.
		m_lNeed_ItemUnique = new long[4];
		m_nNeed_ItemCNT = new int[4];
		m_i32Build_Condition_BDIndex = new int[4];
		m_i32Build_Condition_BDLevel = new int[4];

		for (int i = 0; i < 4; ++i)
		{
			m_lNeed_ItemUnique[i] = 0;
			m_nNeed_ItemCNT[i] = 0;
			m_i32Build_Condition_BDIndex[i] = 0;
			m_i32Build_Condition_BDLevel[i] = 0;
		}

		m_strImage_Path = string.Empty;
		m_str128Image_Path = string.Empty;
		m_str512Image_Path = string.Empty;
		m_strWorkImage_Path = string.Empty;

		m_Detail_Explain_TextKey = string.Empty;
	}

	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		// Columns are read strictly by position, so these reads must follow the table layout.
		// Column 0 is the kind index and column 1 is skipped. Then come level and build time, four
		// item pairs (4–11), four condition pairs (12–19) and the make fields (20–23). The image
		// path, battle point, the 128 and 512 image paths, the work image path and the text key
		// follow, the last in column 29.
		int iIndex = 0;

		tsRow.GetColumn(iIndex++, out m_i32BDIndex);
		++iIndex;
		tsRow.GetColumn(iIndex++, out m_nLevel);
		tsRow.GetColumn(iIndex++, out m_lBuild_Time);
		tsRow.GetColumn(iIndex++, out m_lNeed_ItemUnique[0]);
		tsRow.GetColumn(iIndex++, out m_nNeed_ItemCNT[0]);
		tsRow.GetColumn(iIndex++, out m_lNeed_ItemUnique[1]);
		tsRow.GetColumn(iIndex++, out m_nNeed_ItemCNT[1]);
		tsRow.GetColumn(iIndex++, out m_lNeed_ItemUnique[2]);
		tsRow.GetColumn(iIndex++, out m_nNeed_ItemCNT[2]);
		tsRow.GetColumn(iIndex++, out m_lNeed_ItemUnique[3]);
		tsRow.GetColumn(iIndex++, out m_nNeed_ItemCNT[3]);
		tsRow.GetColumn(iIndex++, out m_i32Build_Condition_BDIndex[0]);
		tsRow.GetColumn(iIndex++, out m_i32Build_Condition_BDLevel[0]);
		tsRow.GetColumn(iIndex++, out m_i32Build_Condition_BDIndex[1]);
		tsRow.GetColumn(iIndex++, out m_i32Build_Condition_BDLevel[1]);
		tsRow.GetColumn(iIndex++, out m_i32Build_Condition_BDIndex[2]);
		tsRow.GetColumn(iIndex++, out m_i32Build_Condition_BDLevel[2]);
		tsRow.GetColumn(iIndex++, out m_i32Build_Condition_BDIndex[3]);
		tsRow.GetColumn(iIndex++, out m_i32Build_Condition_BDLevel[3]);
		tsRow.GetColumn(iIndex++, out m_nMake_Type);
		tsRow.GetColumn(iIndex++, out m_lMake_Index);
		tsRow.GetColumn(iIndex++, out m_nMake_Count);
		tsRow.GetColumn(iIndex++, out m_nMake_MAXCount);
		tsRow.GetColumn(iIndex++, out m_strImage_Path);
		// In the table, battle point sits between the first image path and the sized image paths,
		// which differs from the field declaration order.
		tsRow.GetColumn(iIndex++, out m_BattlePoint);
		tsRow.GetColumn(iIndex++, out m_str128Image_Path);
		tsRow.GetColumn(iIndex++, out m_str512Image_Path);
		tsRow.GetColumn(iIndex++, out m_strWorkImage_Path);
		tsRow.GetColumn(iIndex++, out m_Detail_Explain_TextKey);
	}
}
