/*
 * Holds one map limit row keyed by dungeon and section. NrTableLimitInfo_Map passes the rows whose
 * ActiveCode is zero to the dungeon-section manager.
 */
using ValtaNix;
using System;

public class LIMITINFO_MAP : NrTableData
{
	public int Index;

	public short DungeonID;

	public byte SectionID;

	public string RefName = string.Empty;

	public byte ActiveCode;

	public LIMITINFO_MAP()
	{
		this.Init();
	}

	public void Init()
	{
		this.Index = 0;
		this.DungeonID = 0;
		this.SectionID = 0;
		this.RefName = string.Empty;
		this.ActiveCode = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		// Reading starts at column 0 with DungeonID, and Index stays at zero.
		tsRow.GetColumn(0, out this.DungeonID);
		tsRow.GetColumn(1, out this.SectionID);
		tsRow.GetColumn(2, out this.RefName);
		tsRow.GetColumn(3, out this.ActiveCode);
	}
}
