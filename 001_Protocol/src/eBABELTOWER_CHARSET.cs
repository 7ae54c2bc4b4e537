/// <summary>
/// BabelTower Monster의 MS들의 배치 변경 패턴
/// </summary>
public enum eBABELTOWER_CHARSET
{
	/// <summary>
	/// Implicit values 0 to 6. Appending keeps them, inserting renumbers.
	/// </summary>
	eBABELTOWER_CHARSET_NONE,			// none.
	eBABELTOWER_CHARSET_INSERT,			// 삽입.
	eBABELTOWER_CHARSET_DELETE,			// 삭제.
	eBABELTOWER_CHARSET_CHANGE,			// 변경.
	eBABELTOWER_CHARSET_CHANGE_DELETE,	// 변경과 삭제.
	eBABELTOWER_CHARSET_REFLASH,		// 초기화.
	eBABELTOWER_CHARSET_FIRST			// 첫 배치.
}
