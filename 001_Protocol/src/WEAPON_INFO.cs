/*
 * Holds one weapon-type row: an id, a text key, an English name, a type, and combat values for
 * move, sight, critical, multi-hit, hit and dodge. SetData resolves the display name once through
 * the text table. GetCode returns ENG_NAME lower-cased.
 */
using ValtaNix;
using System;

public class WEAPON_INFO : NrTableData
{
	public int WID;

	public int LANG_TYPE;

	public string LANG_IDX = string.Empty;

	public string name = string.Empty;

	public string ENG_NAME = string.Empty;

	public int TYPE;

	public int _MOVE;

	public int SIGHT;

	public int CRITICAL;

	public int MULTI_HIT;

	public int HIT;

	public int DODGE;

	public bool disabled;

	public WEAPON_INFO()
	{
		this.SetTypeIndex(NrTableData.eResourceType.eRT_WEAPON_INFO);
		this.Init();
	}

	public void Init()
	{
		this.WID = 0;
		this.LANG_TYPE = 0;
		this.LANG_IDX = string.Empty;
		this.name = string.Empty;
		this.ENG_NAME = string.Empty;
		this.TYPE = 0;
		this._MOVE = 0;
		this.SIGHT = 0;
		this.CRITICAL = 0;
		this.MULTI_HIT = 0;
		this.HIT = 0;
		this.DODGE = 0;
		this.disabled = false;
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		this.Init();
		tsRow.GetColumn(0, out this.WID);
		tsRow.GetColumn(1, out this.LANG_TYPE);
		tsRow.GetColumn(2, out this.LANG_IDX);
		tsRow.GetColumn(3, out this.ENG_NAME);
		tsRow.GetColumn(4, out this.TYPE);
		tsRow.GetColumn(5, out this._MOVE);
		tsRow.GetColumn(6, out this.SIGHT);
		tsRow.GetColumn(7, out this.CRITICAL);
		tsRow.GetColumn(8, out this.MULTI_HIT);
		tsRow.GetColumn(9, out this.HIT);
		tsRow.GetColumn(10, out this.DODGE);
		// The name is looked up while the row is parsed, so TableText must already hold this text
		// at that point. A later change in the text table does not update name.
		this.name = NrTSingleton<TableText>.Instance.GetText(this.LANG_TYPE, this.LANG_IDX);
	}

	public string GetCode()
	{
		// For an ENG_NAME of "Sword" this returns "sword".
		return this.ENG_NAME.ToLower();
	}
}
