using UnityForms;
using Protocol.Plugin.Define;

/// <summary>
/// The resource area's general placement window (opened as CASTLEDEFENSE_DLG): it keeps the
/// player's own militaries and the alliance's militaries that the territory answers hand it, the
/// lists it places generals from.
/// </summary>
public class DLG_Basecamp : EzForm
{
	private TERRITORY_MYMILITARYINFO[] m_kMyMilitary = new TERRITORY_MYMILITARYINFO[0];
	private TERRITORY_ALLIANCEMILITARYINFO[] m_kAllianceMilitary = new TERRITORY_ALLIANCEMILITARYINFO[0];

	/// <summary>
	/// The first a_nCount records of the list are the player's militaries.
	/// </summary>
	public void SetMyMilitary(int a_nCount, TERRITORY_MYMILITARYINFO[] a_kList)
	{
		m_kMyMilitary = new TERRITORY_MYMILITARYINFO[a_nCount];
		System.Array.Copy(a_kList, m_kMyMilitary, a_nCount);
	}

	public void SetAllianceMilitary(int a_nCount, TERRITORY_ALLIANCEMILITARYINFO[] a_kList)
	{
		m_kAllianceMilitary = new TERRITORY_ALLIANCEMILITARYINFO[a_nCount];
		System.Array.Copy(a_kList, m_kAllianceMilitary, a_nCount);
	}

}
