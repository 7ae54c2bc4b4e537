/// <summary>
/// The rows of the classification table, by their id: each lists the values that belong to the
/// class (NrTableClassification.IsInValue).
/// </summary>
public enum eClassification
{
	FOUNDSOLDIER_MANAGEMENT = 1,
}
