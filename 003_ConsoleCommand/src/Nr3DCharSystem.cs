using System.Collections.Generic;

/// <summary>
/// Makes the drawn part of the characters and keeps one per character ID.
/// </summary>
public class Nr3DCharSystem : NrTSingleton<Nr3DCharSystem>
{
	private Dictionary<int, Nr3DCharBase> m_k3DChars = new Dictionary<int, Nr3DCharBase>();

	private Nr3DCharSystem()
	{
	}

	/// <summary>
	/// A new model of the type for the character; one it had before is released.
	/// </summary>
	public T Create3DChar<T>(int a_nCharID, string a_strName) where T : Nr3DCharBase, new()
	{
		Nr3DCharBase old;
		if (m_k3DChars.TryGetValue(a_nCharID, out old) && old != null)
			old.Release();
		T k3DChar = new T();
		k3DChar.Init(a_nCharID, a_strName);
		m_k3DChars[a_nCharID] = k3DChar;
		return k3DChar;
	}

	public Nr3DCharBase Get3DChar(int a_nCharID)
	{
		Nr3DCharBase k3DChar;
		return m_k3DChars.TryGetValue(a_nCharID, out k3DChar) ? k3DChar : null;
	}
}
