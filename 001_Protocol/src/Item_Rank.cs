/*
 * Parses three enhancement tables into Item_Rank_Manager. Merge costs are stored per rank.
 * Per-level performance rates are keyed by quality level and item level. Per-reinforce-step info
 * carries base and random option rates, success rates and a silver cost. Unlike the option tables,
 * these constructors only set the XML tag and do not clear the manager before rows arrive.
 */
using ValtaNix;
using static ValtaNix.NDataReader;

public class Item_Merge_Cost : NrTableData
{
	public int ItemRank;
	public long ItemUnique;
	public int ItemNum;

	public Item_Merge_Cost()
	{
		Init();
	}

	public void Init()
	{
		ItemRank = 0;
		ItemUnique = 0;
		ItemNum = 0;
	}

	public override void SetData( Row tsRow )
	{
		Init();

		int nIndex = 0;

		// Columns are 0 rank, 1 unique of the material item and 2 its count.
		// GetMergeNeedItemUnique and GetMergeNeedItemNum later find rows by rank.
		tsRow.GetColumn( nIndex++, out ItemRank );
		tsRow.GetColumn( nIndex++, out ItemUnique );
		tsRow.GetColumn( nIndex++, out ItemNum );
	}
}

public class NrTable_Item_Merge_Cost : NrTableBase
{
	public NrTable_Item_Merge_Cost(string a_strFilePath) : base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Item/item_merge_cost";
	}

	public override void ParseRowData( ValtaNix.NDataReader.Row tsRow )
	{
		Item_Merge_Cost item = new Item_Merge_Cost();
		item.SetData( tsRow );

		Item_Rank_Manager.Get_Instance().Set_MergeDataValue( item );		
	}
}

public class Item_Rank : NrTableData
{
	public long   m_QualityLevel;     // 등급 번호  	
	public int m_Item_Level;        // 아이템 레벨.
	/// <summary>
	/// Indexed 0 to 4 by option slot; Item_Rank_Manager.GetOptionRate divides the chosen entry by
	/// 100.
	/// </summary>
	public float[] m_Performancerate = new float[5]; // 각 등급별 성능 향상치.
	public long   m_Cost_ItemUnique;  // 만약 숮이 아닌 아이템으로 강화 할시 해당 아이템 고유번호
	public int m_ItemNum;           // 만약 숮이 아닌 아이템으로 강화 할시 필요한 아이템 수.

	public Item_Rank()
	{
		Init();
	}

	public void Init()
	{
		m_QualityLevel = 0;
		m_Item_Level = 0;
		for ( int i = 0; i < 5; ++i )
		{
			m_Performancerate[i] = 0;
		}
		
		m_Cost_ItemUnique = 0;
		m_ItemNum = 0;
		
	}

	public override void SetData( ValtaNix.NDataReader.Row tsRow )
	{
		Init();
		int nIndex = 0;
		// Columns are 0 quality level, 1 item level, 2 to 6 the five performance rates, 7 cost
		// item unique and 8 cost item count.
		tsRow.GetColumn( nIndex++, out m_QualityLevel );
		tsRow.GetColumn( nIndex++, out m_Item_Level );
		tsRow.GetColumn( nIndex++, out m_Performancerate[0] );
		tsRow.GetColumn( nIndex++, out m_Performancerate[1] );
		tsRow.GetColumn( nIndex++, out m_Performancerate[2] );
		tsRow.GetColumn( nIndex++, out m_Performancerate[3] );
		tsRow.GetColumn( nIndex++, out m_Performancerate[4] );
		tsRow.GetColumn( nIndex++, out m_Cost_ItemUnique );
		tsRow.GetColumn( nIndex++, out m_ItemNum );
		
	}
}

public class NrTable_Item_Rank : NrTableBase
{
	public NrTable_Item_Rank(string a_strFilePath):base( a_strFilePath,false,DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Item/Item_Rank";
	}

	public override void ParseRowData( Row tsRow )
	{
		Item_Rank item = new Item_Rank();
		item.SetData( tsRow );

		// Stored by quality level and item level; Set_Value drops rows with an item level of 31 or
		// more.
		Item_Rank_Manager.Get_Instance().Set_Value( item.m_QualityLevel, item.m_Item_Level, item );
	}
}

public class Item_Rank_Info : NrTableData
{
	public long  QualityLevel;  // 등급 아이템 등급.
	public int Item_Rank; // 강화 번호
	public int Success_Rate;
	public int Big_Success_Rate;
	public int Rankdown_Rate;
	public int Cost_Silver;

	/// <summary>
	/// Four entries each, filled from columns 2 to 5 and 6 to 9. Get_Item_Reinforce_Rate picks one
	/// of them by option index.
	/// </summary>
	public int[] Base_Performancerate = new int[4];
	public int[] Rand_Performancerate = new int[4];
	public Item_Rank_Info()
	{
		Init();
	}

	public void Init()
	{
	}

	public override void SetData( ValtaNix.NDataReader.Row tsRow )
	{
		Init();
		int nIndex = 0;
		// Column order differs from field order: 0 quality level, 1 reinforce step, 2 to 9 the two
		// rate arrays, then success, big success and rank-down rates and silver cost in 10 to 13.
		tsRow.GetColumn( nIndex++, out QualityLevel );
		tsRow.GetColumn( nIndex++, out Item_Rank );
		tsRow.GetColumn( nIndex++, out Base_Performancerate[0] );
		tsRow.GetColumn( nIndex++, out Base_Performancerate[1] );
		tsRow.GetColumn( nIndex++, out Base_Performancerate[2] );
		tsRow.GetColumn( nIndex++, out Base_Performancerate[3] );
		tsRow.GetColumn( nIndex++, out Rand_Performancerate[0] );
		tsRow.GetColumn( nIndex++, out Rand_Performancerate[1] );
		tsRow.GetColumn( nIndex++, out Rand_Performancerate[2] );
		tsRow.GetColumn( nIndex++, out Rand_Performancerate[3] );
		tsRow.GetColumn( nIndex++, out Success_Rate );
		tsRow.GetColumn( nIndex++, out Big_Success_Rate );
		tsRow.GetColumn( nIndex++, out Rankdown_Rate );
		tsRow.GetColumn( nIndex++, out Cost_Silver );
		
	}
}

public class NrTable_Item_Rank_Info : NrTableBase
{
	public NrTable_Item_Rank_Info(string a_strFilePath):base( a_strFilePath,false,DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Item/item_rank_info";
	}

	public override void ParseRowData( Row tsRow )
	{
		Item_Rank_Info item = new Item_Rank_Info();
		item.SetData( tsRow );

		Item_Rank_Manager.Get_Instance().Set_RankInfo( item );
	}
}
