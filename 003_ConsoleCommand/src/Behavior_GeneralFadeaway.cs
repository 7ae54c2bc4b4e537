/*
 * Plays an emission effect on the general and fades the general away, then fades the three named
 * actors in when the effect's particle 1 fires. Init spawns the effect and hooks LoadEffect to its
 * load. LoadEffect registers ActorAction on particle 1 and times the fades. Excute keeps running
 * until ActorAction has fired and no actor, the general included, is still fading.
 */
using UnityEngine;
using Protocol;

public class Behavior_GeneralFadeaway : EventTriggerItem_Behavior {

	const string _Effect = "event_emission";
	string[]	m_Actors = new string[3];

	float 		_FadeTime = 3.2f;
	BaseEffect	_MakeEffect = null;
	bool bFadeAction = false;

	public Behavior_GeneralFadeaway()
	{
	}

	public override void InitExcute()
	{
		m_Excute = false;
		_MakeEffect = null;

		bFadeAction = false;
	}

	public override void Init()
	{
		m_Actors[0] = MiniDirectionActor.YooBiName;
		m_Actors[1] = MiniDirectionActor.GawanWooName;
		m_Actors[2] = MiniDirectionActor.JangBiName;

		_MakeEffect = NrTSingleton<EventTriggerMiniDirection>.Instance.EffectActor(MiniDirectionActor.GeneralName,_Effect,0.0f);

		if(_MakeEffect!=null)
		{
			_MakeEffect.LoadInstant = LoadEffect;
		}	
	}

	void LoadEffect()
	{
		TsEffectTimeControl TimeControl = _MakeEffect.GetTimeControl();

		if(TimeControl!=null)
		{
			TimeControl.SetParticleFunc(1, ActorAction, null);
			// The fade length runs from particle 1's start to the effect's end, e.g. 4.0 - 1.5 =
			// 2.5 seconds; 3.2 stays if there is no time control.
			_FadeTime = TimeControl.fEffectMaxTime - TimeControl.listParticleEffect[1].fStartTime;
			NrTSingleton<EventTriggerMiniDirection>.Instance.FadeActor(MiniDirectionActor.GeneralName,0.8f,0.0f,TimeControl.fEffectMaxTime);
		}
	}

	void ActorAction()
	{
		bFadeAction = true;

		for(int i = 0 ; i < 3 ; ++i)
		{
			NrTSingleton<EventTriggerMiniDirection>.Instance.FadeActor(m_Actors[i],0.5f,1.0f,_FadeTime);
		}
	}

	public override bool Excute()
	{
		m_Excute = true;

		return !IsPopNext();
	}	
		
	public override bool IsPopNext()
	{
		// Nothing counts as finished before ActorAction has started the three fades.
		if(bFadeAction == false)
			return false;
			
		if(NrTSingleton<EventTriggerMiniDirection>.Instance.IsFadeActor(MiniDirectionActor.GeneralName) == true)
			return false;
			
		for(int i = 0 ; i < 3 ; ++i)
		{
			if(NrTSingleton<EventTriggerMiniDirection>.Instance.IsFadeActor(m_Actors[i]) == true)
				return false;			
		}
		
		return true;
	}

	public override string GetComment()
	{
		return string.Format("군주가 사라지면서 {0}, {1}, {2}를 보이게 한다.",MiniDirectionActor.YooBiName,MiniDirectionActor.GawanWooName,MiniDirectionActor.JangBiName);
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
		return true;
	}
}
