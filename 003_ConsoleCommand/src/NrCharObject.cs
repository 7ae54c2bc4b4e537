/// <summary>
/// An object of the world shown as a character (gates, gathering spots).
/// </summary>
public class NrCharObject : NrCharBase
{
	public NrCharObject()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();
		m_eCharKindType = NrCharDefine.eCharKindType.OBJECT;
	}
}
