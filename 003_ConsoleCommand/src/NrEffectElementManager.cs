using System.Collections.Generic;

/// <summary>
/// Keeps the effects of the effect table, each by its ID and by its base unit's name; the first
/// element stored under a key stays.
/// </summary>
public class NrEffectElementManager : NrTSingleton<NrEffectElementManager>
{
	private Dictionary<int, EffectElement> mIDHash = new Dictionary<int, EffectElement>();
	private Dictionary<string, EffectElement> mKeyHash = new Dictionary<string, EffectElement>();

	private NrEffectElementManager()
	{
	}

	public void Add(int Key, EffectElement Element)
	{
		if (Element != null && !mIDHash.ContainsKey(Key))
			mIDHash.Add(Key, Element);
	}

	public void Add(string Key, EffectElement Element)
	{
		if (Element != null && !string.IsNullOrEmpty(Key) && !mKeyHash.ContainsKey(Key))
			mKeyHash.Add(Key, Element);
	}

	public EffectElement Get(int Key)
	{
		EffectElement element = null;
		mIDHash.TryGetValue(Key, out element);
		return element;
	}

	public EffectElement Get(string Key)
	{
		EffectElement element = null;
		if (Key != null)
			mKeyHash.TryGetValue(Key, out element);
		return element;
	}
}
