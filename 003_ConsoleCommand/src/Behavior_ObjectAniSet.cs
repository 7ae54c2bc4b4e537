/*
 * Once in Init, adds m_Ani to m_Object through EventTriggerHelper.AddAniClip. If that succeeds, it
 * makes the clip the default and cross-fades to it; Excute ends at once.
 */
using UnityEngine;

/// <summary>
/// Sets the object's animation clip and blends to it, looping or not as m_WrapMode says.
/// </summary>
public class Behavior_ObjectAniSet : EventTriggerItem_Behavior
{
	public GameObject m_Object = null;
	public AnimationClip m_Ani = null;
	public WrapMode m_WrapMode = WrapMode.Loop;
	public float m_FadeLength = 0.3f;

	public override void Init()
	{
		if (m_Ani == null || !EventTriggerHelper.AddAniClip(m_Object, m_Ani))
			return;

		Animation ani = m_Object.GetComponent<Animation>();
		// The wrap mode is written both on the clip asset, which every user of that clip shares,
		// and on this Animation's state for it.
		m_Ani.wrapMode = m_WrapMode;
		ani[m_Ani.name].wrapMode = m_WrapMode;
		ani.playAutomatically = false;
		ani.clip = m_Ani;
		// m_FadeLength is the blend time in seconds, 0.3 by default.
		ani.CrossFade(m_Ani.name, m_FadeLength);
	}

	public override bool Excute()
	{
		m_Excute = true;
		return false;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("{0}의 애니메이션을 {1}(으)로 바꾼다.", (m_Object != null) ? m_Object.name : string.Empty, (m_Ani != null) ? m_Ani.name : string.Empty);
	}

	public override float ExcuteTiemSecond()
	{
		return 0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}

	public override bool IsVaildValue()
	{
		return m_Object != null && m_Ani != null;
	}
}
