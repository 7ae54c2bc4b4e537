/// <summary>
/// INrCharInfo read from a character: its name, weapon and ID. The weapon sound is the kind's
/// weapon sound type; the terrain material is the ground the character stands on.
/// </summary>
public class NrCharInfoLogic : INrCharInfo
{
	private NrCharBase m_kChar;

	public NrCharInfoLogic(NrCharBase a_kChar)
	{
		m_kChar = a_kChar;
	}

	public string GetCharName()
	{
		return (m_kChar != null) ? m_kChar.Get_Name() : string.Empty;
	}

	public string GetWeapon()
	{
		if (m_kChar == null)
			return string.Empty;
		return ((E_WEAPON_TYPE)m_kChar.GetWeaponType()).ToString();
	}

	public string GetSoundWeapon()
	{
		if (m_kChar == null || m_kChar.GetCharKindInfo() == null)
			return string.Empty;
		return m_kChar.GetCharKindInfo().SOUND_WEAPON_TYPE;
	}

	/// <summary>
	/// The cell attribute under the character names the ground (e.g. water, grass).
	/// </summary>
	public string GetTerrainMaterial()
	{
		if (m_kChar == null)
			return string.Empty;
		return m_kChar.m_kCharMove.GetCellATBOfCurrentPos().ToString();
	}

	public int Get_Char_ID()
	{
		return (m_kChar != null) ? m_kChar.GetID() : 0;
	}
}
