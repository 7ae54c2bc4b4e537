/*
 * Declares the weapon effect row type and its table loader: each "Item_Effect_Info" row is read
 * into a Weapon_EffectData and passed to Weapon_EffectManager's AddData. NkWeaponTypeTempData only
 * wraps a WEAPON_INFO created in its constructor.
 */
using static ValtaNix.NDataReader;

public class NkWeaponTypeTempData
{
	public WEAPON_INFO m_pkWEAPONTYPE_INFO;

	public NkWeaponTypeTempData()
	{
		m_pkWEAPONTYPE_INFO = new WEAPON_INFO();
	}
}

public class Weapon_EffectData : NrTableData
{
	public int EFFECT_IDX;
	public int WEAPONTYPE;
	public int ITEMRANK_MIN;
	public short ITEMRANK_MAX;
	public string WEAPON_EFFECT = string.Empty;

	public Weapon_EffectData()
	{
		Init();
	}

	public void Init()
	{
		EFFECT_IDX = 0;
		WEAPONTYPE = 0;
		ITEMRANK_MIN = 0;
		ITEMRANK_MAX = 0;
		WEAPON_EFFECT = string.Empty;
	}
	
	/// <summary>
	/// Columns 0 to 4 are read by fixed position, so the table's column order must match the field
	/// order here.
	/// </summary>
	public override void SetData(Row tsRow)
	{
		Init();

		tsRow.GetColumn(0, out EFFECT_IDX);
		tsRow.GetColumn(1, out WEAPONTYPE);
		tsRow.GetColumn(2, out ITEMRANK_MIN);
		tsRow.GetColumn(3, out ITEMRANK_MAX);
		tsRow.GetColumn(4, out WEAPON_EFFECT);
	}
}

public class NrTableWeaponEffectInfo : NrTableBase
{
	public NrTableWeaponEffectInfo( string strFilePath )
	: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "Item_Effect_Info";
	}

	public override void ParseRowData( Row tsRow )
	{
		Weapon_EffectData kClass = new Weapon_EffectData();
		kClass.SetData(tsRow);
		Weapon_EffectManager.Get_Instance().AddData( kClass );
	}
}
