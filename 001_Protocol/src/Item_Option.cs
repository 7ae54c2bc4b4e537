/*
 * Defines the three option tables and their row types. Option info holds the text keys for an
 * option index. Option groups hold random option entries per quality level with a probability.
 * Option details hold buff uniques per function, item level and rank, plus a title key. Each
 * NrTable class clears only its own list in Item_Option_Manager when constructed, then parses
 * every row into a new object and hands it to the manager. This lets the three tables be reloaded
 * independently.
 */
using ValtaNix;

public class Item_Option_Info : NrTableData
{
	public int m_Index = 0;
	public string m_Option_Type = string.Empty;
	public string m_Value_Type = string.Empty;
	public int m_Lang_Type = 0;
	public string m_Lang_Idx = string.Empty;

	public Item_Option_Info() { Init(); }

	public void Init()
	{
		m_Index = 0;
		m_Option_Type = string.Empty;
		m_Value_Type = string.Empty;
		m_Lang_Type = 0;
		m_Lang_Idx = string.Empty;
	}

	public override void SetData( ValtaNix.NDataReader.Row tsRow )
	{
		Init();

		int nIndex = 0;
		// Columns are 0 index, 1 option type, 2 value type, 3 language type and 4 language index.
		// Item_Option_Manager.Get_OptionInfo uses the last two to pick the display text.
		tsRow.GetColumn( nIndex++, out m_Index );
		tsRow.GetColumn( nIndex++, out m_Option_Type );
		tsRow.GetColumn( nIndex++, out m_Value_Type );
		tsRow.GetColumn( nIndex++, out m_Lang_Type );
		tsRow.GetColumn( nIndex++, out m_Lang_Idx );
	}
}

public class NrTable_Item_Option_Info : NrTableBase
{
	public NrTable_Item_Option_Info(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Item/item_option_info";

		NrTSingleton< Item_Option_Manager >.Instance.Clear_OptionData();
	}

	public override void ParseRowData( ValtaNix.NDataReader.Row row )
	{
		Item_Option_Info item = new Item_Option_Info();
		item.SetData( row );

		NrTSingleton< Item_Option_Manager >.Instance.Set_OptionInfo( item );
	}
}


public class Item_Option_Group : NrTableData
{
	public int m_Index = 0;
	public int m_QualityLevel = 0;
	public int m_Prob = 0;
	public int m_Option_Index = 0;
	public string m_Random_Option_Type = string.Empty;
	public float m_Random_Option_Value = 0;

	public Item_Option_Group() { Init(); }

	public void Init()
	{
		m_Index = 0;
		m_QualityLevel = 0;
		m_Prob = 0;
		m_Option_Index = 0;
		m_Random_Option_Type = string.Empty;
		m_Random_Option_Value = 0;
	}

	public override void SetData( ValtaNix.NDataReader.Row tsRow )
	{
		Init();

		int nIndex = 0;
		// Columns 0 to 5 follow field order: index, quality level, probability, option index,
		// random option type and random option value.
		tsRow.GetColumn( nIndex++, out m_Index );
		tsRow.GetColumn( nIndex++, out m_QualityLevel );
		tsRow.GetColumn( nIndex++, out m_Prob );
		tsRow.GetColumn( nIndex++, out m_Option_Index );
		tsRow.GetColumn( nIndex++, out m_Random_Option_Type );
		tsRow.GetColumn( nIndex++, out m_Random_Option_Value );
		
	}
}

public class NrTable_Item_Option_Group : NrTableBase
{
	public NrTable_Item_Option_Group(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Item/item_option_group";

		NrTSingleton< Item_Option_Manager >.Instance.Clear_OptionGroupData();
	}

	public override void ParseRowData( ValtaNix.NDataReader.Row row )
	{
		Item_Option_Group item = new Item_Option_Group();
		item.SetData( row );

		NrTSingleton< Item_Option_Manager >.Instance.Set_OptionGroup( item );
	}
}


public class Item_Option_Detail : NrTableData
{
	public int m_function = 0;
	public int m_item_level = 0;
	/// <summary>
	/// Five entries, one per rank 1 to 5; Item_Option_Manager.GetBuffUnique reads rank[rank - 1].
	/// </summary>
	public int[] rank = new int[5];
	public string m_Option_Title_lang = string.Empty;

	public Item_Option_Detail() { Init(); }

	public void Init()
	{
		m_function = 0;
		m_item_level = 0;
		for( int i = 0; i < 5; ++i )
		{
			rank[i] = 0;
		}
		m_Option_Title_lang = string.Empty;
	}

	public override void SetData( ValtaNix.NDataReader.Row tsRow )
	{
		Init();

		int nIndex = 0;
		tsRow.GetColumn( nIndex++, out m_function );
		++nIndex; // p31_property  버림
		tsRow.GetColumn( nIndex++, out m_item_level );
		// Column 1 is skipped, so the item level comes from column 2, the ranks from columns 3 to
		// 7 and the title key from column 8.
		for( int i = 0; i < rank.Length; ++i )
			tsRow.GetColumn( nIndex++, out rank[i] );
		tsRow.GetColumn( nIndex++, out m_Option_Title_lang );
		
	}
}

public class NrTable_Item_Option_Detail : NrTableBase
{
	public NrTable_Item_Option_Detail(string a_strFilePath) : base(a_strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Item/item_option_detail";

		NrTSingleton< Item_Option_Manager >.Instance.Clear_OptionDetailData();
	}

	public override void ParseRowData( ValtaNix.NDataReader.Row row )
	{
		Item_Option_Detail item = new Item_Option_Detail();
		item.SetData( row );

		NrTSingleton< Item_Option_Manager >.Instance.Set_OptionDetail( item );
	}
}
