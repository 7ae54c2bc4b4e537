/*
 * Holds one NPC limit row: character code, reference name, model path, an attribute string and an
 * active byte, read from columns 0 to 4.
 */
using ValtaNix;
using System;

public class LIMITINFO_NPC : NrTableData
{
	public string CharCode = string.Empty;

	public string RefName = string.Empty;

	public string Model_Path = string.Empty;

	public string ATB = string.Empty;

	public byte ActiveCode;

	public LIMITINFO_NPC()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_LIMITINFO_NPC);
		this.Init();
	}

	public void Init()
	{
		this.CharCode = string.Empty;
		this.RefName = string.Empty;
		this.Model_Path = string.Empty;
		this.ATB = string.Empty;
		this.ActiveCode = 0;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		string value = string.Empty;
		tsRow.GetColumn(0, out this.CharCode);
		tsRow.GetColumn(1, out this.RefName);
		tsRow.GetColumn(2, out this.Model_Path);
		tsRow.GetColumn(3, out value);
		tsRow.GetColumn(4, out this.ActiveCode);
		// The attribute column is read into a local and stored lower-cased, so "Fire" becomes
		// "fire". Any comparison against ATB must use lower-case text.
		this.ATB = value.ToLower();
	}
}
