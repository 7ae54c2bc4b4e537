/*
 * Holds one item limit row: a 64-bit item id, a reference name and three byte flags for active
 * state, selling and make-list display, read from columns 0 to 4.
 */
using ValtaNix;

public class LIMITINFO_ITEM : NrTableData
{
	public long ItemUnique;

	public string RefName = string.Empty;

	public byte ActiveCode;

	public byte m_bySell;

	public byte ShowMakeList;

	public LIMITINFO_ITEM()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_LIMITINFO_ITEM);
		this.Init();
	}

	public void Init()
	{
		this.ItemUnique = 0L;
		this.RefName = string.Empty;
		this.ActiveCode = 0;
		this.ShowMakeList = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.ItemUnique);
		tsRow.GetColumn(1, out this.RefName);
		tsRow.GetColumn(2, out this.ActiveCode);
		tsRow.GetColumn(3, out this.m_bySell);
		tsRow.GetColumn(4, out this.ShowMakeList);
	}
}
