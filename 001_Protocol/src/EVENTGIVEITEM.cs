/*
 * Maps one event item-grant row onto fields. The constructor tags the record with its resource
 * type, and SetData copies columns 0 to 2, 11, 12 and 14.
 */
using ValtaNix;

public class EVENTGIVEITEM : NrTableData
{
	public int iEventUnique;

	public int iItemUnique;

	public int iItemNum;

	public byte iType;

	public int iTitleTextKey;

	public byte iStep;

	public EVENTGIVEITEM()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_EVENTGIVEITEM);
		this.Init();
	}

	public void Init()
	{
		this.iEventUnique = 0;
		this.iItemUnique = 0;
		this.iItemNum = 0;
		this.iType = 0;
		this.iTitleTextKey = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.iEventUnique);
		tsRow.GetColumn(1, out this.iItemUnique);
		tsRow.GetColumn(2, out this.iItemNum);
		// Columns 3 to 10 and column 13 are not read, so the type byte comes from column 11.
		tsRow.GetColumn(11, out this.iType);
		tsRow.GetColumn(12, out this.iTitleTextKey);
		tsRow.GetColumn(14, out this.iStep);
	}
}
