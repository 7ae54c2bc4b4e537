using ValtaNix;

/// <summary>
/// One job a player can buy from the sellers: the sellers that offer it (SELLER_START_INDEX up
/// to SELLER_MAX_NUM of them; SELLER_COMMON_INDEX is the tab of all jobs), its name and grade
/// image, its price in gold and friendship, how many can hold it, its buff and how long it lasts,
/// what buying it asks (friendship, friendship grade, ranking), whether it is the tutorial's job
/// and whether buying it warns first.
/// </summary>
public class MGMG_InfoTable : NrTableData
{
	public const int SELLER_COMMON_INDEX = 0;
	public const int SELLER_START_INDEX = 1;
	public const int SELLER_MAX_NUM = 5;

	public short unique;
	public short[] sellers = new short[SELLER_MAX_NUM];
	public string jobNameKey = string.Empty;
	public string jobGradeTexture = string.Empty;
	public int cost;
	public int costFriendShip;
	public int jobNum;
	public int buffUnique;
	public int buffTime_Day;
	public int needFriendShip;
	public short needFriendShipGrade;
	public int needRanking;
	public bool forTutorial;
	public bool warning;

	/// <summary>
	/// Columns: unique, each seller (0 for none), name key, grade image, gold price, friendship
	/// price, holders, buff, buff days, friendship, friendship grade, ranking, tutorial, warning.
	/// </summary>
	public override void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, out unique);
		for (int k = 0; k < SELLER_MAX_NUM; k++)
			row.GetColumn(i++, out sellers[k]);
		row.GetColumn(i++, out jobNameKey);
		row.GetColumn(i++, out jobGradeTexture);
		row.GetColumn(i++, out cost);
		row.GetColumn(i++, out costFriendShip);
		row.GetColumn(i++, out jobNum);
		row.GetColumn(i++, out buffUnique);
		row.GetColumn(i++, out buffTime_Day);
		row.GetColumn(i++, out needFriendShip);
		row.GetColumn(i++, out needFriendShipGrade);
		row.GetColumn(i++, out needRanking);
		row.GetColumn(i++, out forTutorial);
		row.GetColumn(i++, out warning);
	}
}
