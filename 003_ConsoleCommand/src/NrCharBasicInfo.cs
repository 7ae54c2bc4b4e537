using UnityEngine;

/// <summary>
/// The basic facts of a character: IDs, name, weapon, country and facing.
/// </summary>
public class NrCharBasicInfo
{
	public long m_nCID;
	public long m_lGeneralID;
	public string m_szCharName = string.Empty;
	public byte m_WeaponType = 1;
	public byte m_nCountry;
	public Vector3 m_vDirection = Vector3.zero;

	public void Set(NrCharBasicInfo a_kInfo)
	{
		m_nCID = a_kInfo.m_nCID;
		m_lGeneralID = a_kInfo.m_lGeneralID;
		m_szCharName = a_kInfo.m_szCharName;
		m_WeaponType = a_kInfo.m_WeaponType;
		m_nCountry = a_kInfo.m_nCountry;
		m_vDirection = a_kInfo.m_vDirection;
	}
}
