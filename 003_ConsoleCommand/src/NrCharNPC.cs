using UnityEngine;

/// <summary>
/// An NPC of the world: talks and offers quests.
/// </summary>
public class NrCharNPC : NrCharBase
{
	public NrCharNPC()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();
		m_eCharKindType = NrCharDefine.eCharKindType.NPC;
	}

	/// <summary>
	/// True once the NPC's model is up and standing where it was put (not still moving there).
	/// </summary>
	public bool IsGround()
	{
		return IsReady3DModel() && !RenderChar.IsMoveToTarget();
	}
}
