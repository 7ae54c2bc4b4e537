/*
 * Holds one gate limit row as three strings copied from columns 0 to 2: a portal id, a reference
 * name and an active code.
 */
using ValtaNix;

public class LIMITINFO_GATE : NrTableData
{
	public string PortalUnique = string.Empty;

	public string RefName = string.Empty;

	public string ActiveCode = string.Empty;

	public LIMITINFO_GATE()
	{
		this.Init();
	}

	public void Init()
	{
		this.PortalUnique = string.Empty;
		this.RefName = string.Empty;
		this.ActiveCode = string.Empty;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.PortalUnique);
		tsRow.GetColumn(1, out this.RefName);
		tsRow.GetColumn(2, out this.ActiveCode);
	}
}
