using UnityEngine;

/// <summary>
/// Component on a character's model that lets a click or hover on the model find the character:
/// it holds the character's info interface.
/// </summary>
public class NrCharInfoAdaptor : MonoBehaviour
{
	private INrCharInfo m_kCharInfo;

	public INrCharInfo CharInfo
	{
		get { return m_kCharInfo; }
	}

	public void SetCharInfoInterface(INrCharInfo a_kCharInfo)
	{
		m_kCharInfo = a_kCharInfo;
	}
}
