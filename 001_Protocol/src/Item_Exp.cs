/*
 * Parses rows of the item_exp table into Item_Exp_Manager, storing each row under its quality
 * level and level. Each row gives, for one quality level and level, the grade plus the accumulated
 * and required experience. The table constructor empties the manager first, so a reload starts
 * from nothing.
 */
using ValtaNix;
using static ValtaNix.NDataReader;

public class Item_Exp : NrTableData
{
	public long m_QualityLevel;   // 아이템 등급
	public int m_Grade;           // 아이템 레벨 -- 강화레벨
	public int m_Level;           // 등급 제한.
	public long m_Exp;        //해당 lv에 도달한 경험치.
	public long m_NeedExp;    //현재 lv에 도달하기 위해 필요한 경험치

	public Item_Exp()
	{
		Init();
	}

	public void Init()
	{
		m_QualityLevel = 0;
		m_Grade = 0;
		m_Level = 0;
		m_Exp = 0;
	}

	public override void SetData( ValtaNix.NDataReader.Row tsRow )
	{
		Init();
		// Columns are 0 quality level, 1 grade, 2 level, 3 accumulated exp and 4 need exp.
		int nIndex = 0;
		tsRow.GetColumn( nIndex++, out m_QualityLevel );
		tsRow.GetColumn( nIndex++, out m_Grade );
		tsRow.GetColumn( nIndex++, out m_Level );
		tsRow.GetColumn( nIndex++, out m_Exp );
		tsRow.GetColumn( nIndex++, out m_NeedExp );
	}
}

public class NrTable_Item_Exp : NrTableBase
{
	public NrTable_Item_Exp(string a_strFilePath)
		: base(a_strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "Item/item_exp";

		NrTSingleton< Item_Exp_Manager >.Instance.Clear_DataValue();
	}

	public override void ParseRowData( ValtaNix.NDataReader.Row row )
	{
		Item_Exp item = new Item_Exp();
		item.SetData( row );

		NrTSingleton< Item_Exp_Manager >.Instance.Set_Value( item.m_QualityLevel, item.m_Level, item );
	}
}
