using UnityEngine;

public class Behavior_SoundPlay : EventTriggerItem_Behavior
{
	//재생시킬 음향
	public AudioClip Sound;
	//재생 음향의 AudioSource
	[HideInInspector]
	private AudioSource _PlayAudioSource;
	
	public AudioSource PlayAudioSource
	{
		get
		{
			return _PlayAudioSource;
		}
	}

	public override void Init ()
	{
		if(Sound != null)
		{
			// The sound object is destroyed after one clip length, so PlayAudioSource becomes a
			// destroyed reference once the clip ends.
			GameObject obj = EventTriggerHelper.SoundPlay(gameObject.name, Sound, false);
			Destroy(obj, Sound.length);
			_PlayAudioSource = obj.GetComponent<AudioSource>();
		}
	}
	//동작이 실행중 일때 호출된다.
	//이 메스드가 false 값을 리턴하면, 다음 동작을 실행하도록 한다.
	public override bool Excute ()
	{
		m_Excute = true;
		// Finishes on the first call, so the next step starts while the sound is still playing.
		return false;
	}

	public override bool IsPopNext ()
	{
		return true;
	}
	
	public override string GetComment ()
	{
		string msg = string.Empty;
		if(Sound != null)
		{
			msg = Sound.name;
		}
		return msg + "을(를) 재생한다.";
	}
	//실행되는 시간을 보낸다.
	public override float ExcuteTiemSecond ()
	{
		if(Sound != null)
		{
			// Reports the clip length even though Excute does not wait for it.
			return Sound.length;
		}
		return 0;
	}

	public override _BEHAVIORTYPE GetBehaviorType()
	{
		return _BEHAVIORTYPE.SOUND;
	}
}
