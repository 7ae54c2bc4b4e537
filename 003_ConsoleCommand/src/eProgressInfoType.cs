/// <summary>
/// Kinds of progress being shown. None is the zero default, followed by eight activities.
/// </summary>
public enum eProgressInfoType
{
	None,
	ReqPresentStable,
	MakeItem,
	MakeSiegeItem,
	MakeFood,
	MilitaryAction,
	Territory,
	Territory_Support,
	Territory_Trick,
}
