using ValtaNix;

/// <summary>
/// One goods of the exchange shop: what it gives (item, count, level), how its stock is limited
/// and the materials it takes (an item of 0 or below is an empty slot).
/// </summary>
public class DataExchangeShop : NrTableData
{
	public const int NEED_MATERIAL_NUM = 4;

	public long GoodsIndex;
	public long GoodsUnique;
	public int GoodsCount;
	public int GoodsLevel;
	public ExchangeShopManager.LimitedType LimitedType = ExchangeShopManager.LimitedType.None;
	public long[] NeedMaterialUniques = new long[NEED_MATERIAL_NUM];
	public int[] NeedMaterialCounts = new int[NEED_MATERIAL_NUM];

	/// <summary>
	/// Columns: goods index, item, count, level, stock limit (ExchangeShopManager.LimitedType),
	/// then item and count of each material.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		int i = 0;
		int nLimitedType;
		row.GetColumn(i++, out GoodsIndex);
		row.GetColumn(i++, out GoodsUnique);
		row.GetColumn(i++, out GoodsCount);
		row.GetColumn(i++, out GoodsLevel);
		row.GetColumn(i++, out nLimitedType);
		LimitedType = (ExchangeShopManager.LimitedType)nLimitedType;
		for (int k = 0; k < NEED_MATERIAL_NUM; k++)
		{
			row.GetColumn(i++, out NeedMaterialUniques[k]);
			row.GetColumn(i++, out NeedMaterialCounts[k]);
		}
	}
}
