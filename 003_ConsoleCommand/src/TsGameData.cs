using System;

/// <summary>
/// Game data carried inside a prefab (by its TsGameDataAdapter): serialized text blocks, such as
/// a table text or a bundle list, read after the prefab's bundle is loaded.
/// </summary>
[Serializable]
public class TsGameData
{
	public string[] serializeGameDatas = new string[0];
}
