/// <summary>
/// Buff functions (BUFF_KIND.Functions) the building detail window sums through CharBuffManager.
/// SOLDER_TRAINING is the barracks capacity rate Common_Building_Manager sums as 18600 and
/// MEDI_RICE the medical supply rate DLG_Medicalcorps sums as 19000; the others have values of
/// their own, in the same steps of 200, none of them read elsewhere.
/// </summary>
public enum eCHAR_BUFF_TYPE
{
	SOLDER_TRAINING = 18600,
	MEDI_RICE = 19000,
	WAREHOUSE_INC = 20000,
	WORK_SUPPLY_WAREHOUSE = 20400,
	WORK_PRICE_DIVINE = 20800,
	WALL_HP_INC = 21000,
}
