/// <summary>
/// How a general list is sorted: by level or grade, highest or lowest first.
/// </summary>
public enum E_GENERAL_SORT_TYPE
{
	LEVEL_HIGH = 0,
	LEVEL_LOW = 1,
	GRADE_HIGH = 2,
	GRADE_LOW = 3,
}
