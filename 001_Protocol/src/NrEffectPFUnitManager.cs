/*
 * Registry of effect templates keyed by string, with a second map from each template's unit ID to
 * its key. Add keeps the first entry for a repeated key or ID. GetBase and GetRes work on clones,
 * so changes to the result do not reach the stored template. GetEffectUnitByID scans linearly and
 * returns the stored object itself.
 */
using System.Collections.Generic;

public class NrEffectPFUnitManager : NrTSingleton<NrEffectPFUnitManager>
{
	private Dictionary<string, EffectPFUnit> mHash = new Dictionary<string, EffectPFUnit>();
	private Dictionary<int, string> effectIdxKey = new Dictionary<int, string>();

	private NrEffectPFUnitManager()
	{
	}

	public bool Initialize()
	{
		return true;
	}

	public void Clear()
	{
		mHash.Clear();
		effectIdxKey.Clear();
	}

	public void Add(string Key, EffectPFUnit Ef)
	{
		if (!mHash.ContainsKey(Key))
		{
			mHash.Add(Key, Ef);
		}
		// The ID map is checked separately from the key map. A repeated key can still register a
		// new ID, which then points to a key holding a different unit.
		if (!effectIdxKey.ContainsKey(Ef.m_iEffectUnitID))
		{
			effectIdxKey.Add(Ef.m_iEffectUnitID, Key);
		}
	}

	public EffectPFUnit GetBase(string Key)
	{
		if (mHash.ContainsKey(Key))
		{
			EffectPFUnit unit = mHash[Key];
			return unit.Clone();
		}
		return null;
	}

	public int GetHashCount()
	{
		return mHash.Count;
	}

	public EffectPFUnit GetEffectUnitByID(int iEffectUnitID)
	{
		foreach (EffectPFUnit unit in mHash.Values)
		{
			if (unit.GetEffectUnitID() == iEffectUnitID)
			{
				return unit;
			}
		}
		return null;
	}

	public string GetRes(string a_strKey)
	{
		EffectPFUnit unit = GetBase(a_strKey);
		if (unit != null)
		{
			return unit.Res;
		}
		return string.Empty;
	}

	public string GetEffectPath(string a_strKey)
	{
		// Example: a key whose Res is "fx/hit" yields "bundle/fx/hit", and an unknown key yields
		// "bundle/".
		return string.Format("bundle/{0}", GetRes(a_strKey));
	}

	public string GetEffectKey(int idx)
	{
		if (effectIdxKey.ContainsKey(idx))
		{
			return effectIdxKey[idx];
		}
		return string.Empty;
	}
}
