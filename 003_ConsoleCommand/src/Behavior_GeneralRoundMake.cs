/*
 * Spawns three named actors in a ring around character 1, 120 degrees apart at m_Distance, each
 * from its own configured character code. Init fills the parallel name and code arrays and calls
 * the four-argument MakeActor once per actor. Excute then keeps running until
 * EventTriggerMiniDirection reports all three as made.
 */
using UnityEngine;
using Protocol;

public class Behavior_GeneralRoundMake : EventTriggerItem_Behavior, IEventTrigger_ActorAction , IEventTrigger_ActorMake {

	public string	m_YooBi_Code	= string.Empty;
	public string	m_GawanWoo_Code	= string.Empty;
	public string	m_JangBi_Code 	= string.Empty;
	
	public float	m_Distance		= 5.0f;
	
	string[]		m_ActorName = new string[3];
	string[]		m_ActorCode = new string[3];
	/// <summary>
	/// Passed as the hide flag for every actor spawned here.
	/// </summary>
	bool			_Hide 		= true;

	public Behavior_GeneralRoundMake()
	{
	}

	public override void Init()
	{
		m_ActorCode[0] = m_YooBi_Code;
		m_ActorCode[1] = m_GawanWoo_Code;
		m_ActorCode[2] = m_JangBi_Code;
		
		m_ActorName[0] = MiniDirectionActor.YooBiName;
		m_ActorName[1] = MiniDirectionActor.GawanWooName;
		m_ActorName[2] = MiniDirectionActor.JangBiName;
		
		// Offsets of 0, 120 and 240 degrees from the character's facing spread the actors evenly.
		float Degree = 0.0f;
		
		for(int i = 0 ; i < 3 ; ++i)
		{
			MakeActor(m_ActorName[i],m_ActorCode[i],Degree,_Hide);		
			Degree += 120.0f;
		}
	}

	public override bool Excute()
	{
		m_Excute = true;

		for(int i = 0 ; i < 3 ; ++i)
		{
			// Any actor not yet made keeps the step running.
			if(NrTSingleton<EventTriggerMiniDirection>.Instance.IsMakeActor(m_ActorName[i]) == false)
				return true;
		}
		
		return false;
	}	

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("{0}인 {1} 캐릭터와, {2}인 {3} 캐릭터와, {4}인 {5}인 캐릭터를 군주를 중심으로 생성 시킨다.",MiniDirectionActor.YooBiName, m_YooBi_Code,MiniDirectionActor.GawanWooName, m_GawanWoo_Code,MiniDirectionActor.JangBiName , m_JangBi_Code);
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.OBJECT;
	}
	

	public override bool IsVaildValue()
	{
		// All three codes must be set.
		if(string.IsNullOrEmpty(m_YooBi_Code)==true || string.IsNullOrEmpty(m_GawanWoo_Code)==true ||  string.IsNullOrEmpty(m_JangBi_Code)==true)
			return false;
		
		return true;
	}

	#region InterFace 
	
	public void SetMakeActorCode(string ActorCode)
	{
	}

	public string[] GetMakeActorName()
	{
		string[] Names = new string[3];
		
		Names[0] = MiniDirectionActor.YooBiName;
		Names[1] = MiniDirectionActor.GawanWooName;
		Names[2] = MiniDirectionActor.JangBiName;
		
		return Names;
	}
	
	public void SetActorName(string ActorName)
	{
	}
	
	/// <summary>
	/// Respawns all three actors at offsets of 120, 240 and 360 degrees; the position, angle and
	/// hide arguments are not read.
	/// </summary>
	public void MakeActor( string ActorName , float x , float y , float Angle , bool Hide )
	{
		m_ActorCode[0] = m_YooBi_Code;
		m_ActorCode[1] = m_GawanWoo_Code;
		m_ActorCode[2] = m_JangBi_Code;
		
		m_ActorName[0] = MiniDirectionActor.YooBiName;
		m_ActorName[1] = MiniDirectionActor.GawanWooName;
		m_ActorName[2] = MiniDirectionActor.JangBiName;
		
		float Degree = 120.0f;
		
		for(int i = 0 ; i < 3 ; ++i)
		{
			MakeActor(m_ActorName[i],m_ActorCode[i],Degree,_Hide);		
			Degree += 120.0f;
		}		
		
	}
	
	public void MakeActor( string ActorName , string CharKind , float Degree , bool Hide )
	{
		NrCharBase Char = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
		
		if(Char==null)
			return ;		
		
		// The offset is measured from the character's yaw; the constant converts degrees to
		// radians.
		float fDgree = Char.GetCharObject().transform.localEulerAngles.y + Degree;
		float Radian = fDgree * 0.0174532924f;

		// Sine drives x and cosine drives z, so offset 0 lands along the facing; yaw 0, offset 120
		// and distance 5 give x + 4.33, z - 2.5.
		float x = Char.GetCharObject().transform.position.x + (m_Distance * Mathf.Sin(Radian));
		float y = Char.GetCharObject().transform.position.z + (m_Distance * Mathf.Cos(Radian));  
		
		// Every actor gets the character's yaw, truncated to short, as its facing.
		NrTSingleton<EventTriggerMiniDirection>.Instance.MakeActor(ActorName,CharKind,x,y,(short)Char.GetCharObject().transform.localEulerAngles.y,Hide);		
	}	
	
	public void SetPosition( float x , float y , float Angle )
	{
	}

	public void GetPosition(ref float x , ref float y , ref float Angle )
	{
	}

	public void MovePosition( float x , float y , float Angle , float time )
	{
	}
	#endregion
}
