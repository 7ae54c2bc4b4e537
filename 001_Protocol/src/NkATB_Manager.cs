using System.Reflection;

/// <summary>
/// Reads the attribute text of the tables ("ACTIVE_ATTACK_BATTERY + PASSIVE_ATTACK_BATTERY") into
/// attribute bits, by the names of CharKindBit, eCHARKIND_ATB and DefineGlobal.CHARACTER_ATB in any case.
/// </summary>
public class NkATB_Manager : NrTSingleton<NkATB_Manager>
{
	private NkATBParse m_kCharATB = new NkATBParse();

	private NkATB_Manager()
	{
		foreach (FieldInfo kField in typeof(CharKindBit).GetFields(BindingFlags.Public | BindingFlags.Static))
			m_kCharATB.InsertCodeValue(kField.Name, (long)kField.GetValue(null));
		// The bits the callers name in the two enums (NPC, CA_RequestFollow) are read the same way.
		foreach (System.Type kType in new System.Type[] { typeof(eCHARKIND_ATB), typeof(DefineGlobal.CHARACTER_ATB) })
			foreach (object kValue in System.Enum.GetValues(kType))
				m_kCharATB.InsertCodeValue(kValue.ToString(), System.Convert.ToInt64(kValue));
	}

	/// <summary>
	/// The bits the text names; an unknown name adds nothing.
	/// </summary>
	public long ParseCharATB(string strATB)
	{
		return m_kCharATB.ParseCode(strATB);
	}
}
