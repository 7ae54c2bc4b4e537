/// <summary>
/// A monster of the world.
/// </summary>
public class NrCharMonster : NrCharBase
{
	public NrCharMonster()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();
		m_eCharKindType = NrCharDefine.eCharKindType.MONSTER;
	}
}
