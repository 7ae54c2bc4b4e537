using UnityEngine;

/// <summary>
/// String 데이터 제공하기 위한 Holder
/// </summary>
public class NrHolderStrings : ScriptableObject
{
	/// <summary>
	/// Null until set. Arrays are stored by reference, not copied.
	/// </summary>
	public string[] m_kContent = null;

	public NrHolderStrings()
	{
	}

	public NrHolderStrings(string[] arg)
	{
		m_kContent = arg;
	}

	/// <summary>
	/// AssetBundle에서 받은 값을 설정하기 위한 함수
	/// </summary>
	public void AttachContent(string[] arg)
	{
		m_kContent = arg;
	}

	public string[] GetContent()
	{
		return m_kContent;
	}
}
