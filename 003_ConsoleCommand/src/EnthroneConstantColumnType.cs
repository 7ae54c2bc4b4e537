/// <summary>
/// The value columns of a throne constant row (NrTableEnthroneConstant.GetValue's valueIdx).
/// </summary>
public enum EnthroneConstantColumnType
{
	eVALUE_INDEX_0 = 0,
	eVALUE_INDEX_1 = 1,
	eVALUE_INDEX_2 = 2,
	eVALUE_INDEX_3 = 3,
}
