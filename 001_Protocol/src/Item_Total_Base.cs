using ValtaNix;
using static ValtaNix.NDataReader;

/// <summary>
/// Fields shared by every item category; m_lUnique is the key used in lookups.
/// </summary>
public class Item_Total_Base
{
	public long  m_lUnique;                      //- 아이템 아이디 (unique key)
	public int m_nLangType;                   //- 아이템 Language 구분자
	public string  m_strLangIndex = string.Empty;          // string_table.txt 의 index
	public string m_strEnglishName = string.Empty;                                  // 영어 명칭
	public string m_strMaterialCode = string.Empty;

	public byte m_byShowMakeList;
	public byte m_bySell;
	public int m_nTT_LangType;
	public string  m_strTT_LangIndex = string.Empty;
	public short m_shIconIndex_mobile;
	public string  m_strIconFile_mobie = string.Empty;                   // 아이템 아이콘 소속 

	public Item_Total_Base()
	{

	}
}
