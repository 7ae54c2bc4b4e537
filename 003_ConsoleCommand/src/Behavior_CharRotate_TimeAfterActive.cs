/*
 * Delays Behavior_ObjectRotate's turn and carries it out by adding a CharacterRotate component.
 * Once the wait ends, that component is added to m_Object and set up with m_Dest's transform and
 * m_Time_Second, and the walk clip is started. The behavior finishes only when m_Time_Second has
 * elapsed and the added component no longer exists. At that point it crossfades the looped arrival
 * clip and returns false.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Behavior_CharRotate_TimeAfterActive : Behavior_ObjectRotate
												 , EventTriggerItem_TimeAfterActive {
	public float m_WaitTime_Second;
	float fStartTime 	= 0;
	
	/// <summary>
	/// The component added to do the turn; Unity's null comparison becomes true once it has been
	/// destroyed.
	/// </summary>
	private CharacterRotate Rotate;

	protected  bool m_bExcute 				= false;	// 다음 기능으로 이동여부 체크 변수
	protected  float m_fWaitStartTime;

	public float m_fWaitTime_Second {
		get{ return m_WaitTime_Second;  }
		set{ m_WaitTime_Second = value;}
	}

	public override void Init()
	{
		m_fWaitStartTime = Time.time;
		// Resetting the flag lets the same instance restart the wait when Init is called again.
		m_bExcute = false;
	}

	public override bool Excute()
	{
		if(!m_bExcute)
		{
			if(Math.Abs(m_fWaitStartTime - Time.time) >= m_WaitTime_Second)
			{

				fStartTime = Time.time;
				
				// A new CharacterRotate is added each time the wait completes; base.Init is not
				// called on this path.
				Rotate = m_Object.AddComponent<CharacterRotate>();
				Rotate.Set(m_Dest.transform, m_Time_Second);
				
				if(m_WalkAni != null)
				{
					if(EventTriggerHelper.AddAniClip(m_Object,m_WalkAni))
					{
						m_WalkAni.wrapMode = WrapMode.Loop;
						m_Object.GetComponent<Animation>()[m_WalkAni.name].wrapMode = WrapMode.Loop;
						m_Object.GetComponent<Animation>().playAutomatically	= false;
						m_Object.GetComponent<Animation>().clip 				= m_WalkAni;
						m_Object.GetComponent<Animation>().CrossFade(m_WalkAni.name,m_FadeLength);
					}
				}
				
				// Cleared even when it was not set, so the walk clip is played at most once.
				m_WalkAni = null;
				
				m_bExcute = true;
			}
		}
		else
		{
			m_Excute = true;
			
			if (Math.Abs(fStartTime - Time.time) >= m_Time_Second)
			{
				// Time alone is not enough: if the CharacterRotate still exists, Excute keeps
				// returning true.
				if (Rotate == null)
				{
					if(m_ArrivalAni != null)
					{
						if(EventTriggerHelper.AddAniClip(m_Object,m_ArrivalAni))
						{
							m_ArrivalAni.wrapMode = WrapMode.Loop;
							m_Object.GetComponent<Animation>()[m_ArrivalAni.name].wrapMode = WrapMode.Loop;
							m_Object.GetComponent<Animation>().playAutomatically	= false;
							m_Object.GetComponent<Animation>().clip 				= m_ArrivalAni;
							m_Object.GetComponent<Animation>().CrossFade(m_ArrivalAni.name,m_FadeLength);
						}
					}
					
					m_ArrivalAni = null;
					
					return false;
				}
			}
		}
		
		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}
	
	public override string GetComment()
	{
		string strObjName = string.Empty;
		if(m_Object != null)
			strObjName = m_Object.name;
		
		string strDestName = string.Empty;
		if(m_Dest != null)
			strDestName = m_Dest.name;
		
		// The description uses the base fields for the object, the target and the duration.
		return m_WaitTime_Second + "초 후 " + strObjName + "이(가) " + strDestName + "처럼 " + m_Time_Second.ToString() + "초 동안 Y축을 기준으로 회전한다.";
	}

}
