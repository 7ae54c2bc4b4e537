/// <summary>
/// Holds one animation-info record; SetData resets every field through Init, then reads columns 0
/// to 4 of a data row into index, name, type, hero type and path, in that order.
/// </summary>
public class MODEL_ANI_INFO : NrTableData
{
	public int ANIINDEX;
	public string ANINAME = string.Empty;
	public int ANITYPE;
	public int HEROTYPE;
	public string PATH = string.Empty;

	public MODEL_ANI_INFO()
	{
		Init();
	}
	
	public void Init()
	{
		ANIINDEX = 0;
		ANINAME = string.Empty;
		ANITYPE = 0;
		HEROTYPE = 0;
		PATH = string.Empty;
	}
	
	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();

		tsRow.GetColumn(0, out ANIINDEX);
		tsRow.GetColumn(1, out ANINAME);
		tsRow.GetColumn(2, out ANITYPE);
		tsRow.GetColumn(3, out HEROTYPE);
		tsRow.GetColumn(4, out PATH);
	}
}
