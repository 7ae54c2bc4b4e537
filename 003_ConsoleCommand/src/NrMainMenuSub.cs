/*
 * Holds one menu entry as public fields: display name, hot-key text, a long id, an enabled flag
 * that starts true, a territory-menu flag and a modifier-key type.
 */
using UnityEngine;

public class NrMainMenuSub
{
	public enum E_ACCELERATOR_TYPE
	{
		NONE,
		CTRL,
		SHIFT,
		ALT,
		MaxType
	}

	public E_ACCELERATOR_TYPE m_eAccelType;

	public string m_strName = string.Empty;

	public string m_strHotKey = string.Empty;

	public long m_gid;

	public bool m_bEnable = true;

	public bool m_bIsSelectTerritoryMenu;

	public string HotKey
	{
		get
		{
			return m_strHotKey;
		}
		set
		{
			m_strHotKey = string.Empty;
		}
	}
}
