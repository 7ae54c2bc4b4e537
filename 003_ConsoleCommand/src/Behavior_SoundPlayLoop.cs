using UnityEngine;

public class Behavior_SoundPlayLoop : Behavior_SoundPlay
{
	//반복 횟수
	public int LoopCount;
	private int m_iCurLoopCount;
	private GameObject goAudioSource;
	
	public override void Init ()
	{
		// Init is replaced here, so the base one-shot sound is not played.
		m_iCurLoopCount = 1;
	}
	//동작이 실행중 일때 호출된다.
	//이 메스드가 false 값을 리턴하면, 다음 동작을 실행하도록 한다.
	public override bool Excute ()
	{
		m_Excute = true;
		// A new sound is started only after the previous object has been destroyed, so one plays
		// at a time.
		if(goAudioSource == null && Sound != null)
		{
			if(LoopCount == 0)
			{
				// When LoopCount is 0 the clip loops with no end and this step never finishes.
				goAudioSource = EventTriggerHelper.SoundPlay(gameObject.name, Sound, true);
				return true;
			}
			else
			{
				goAudioSource = EventTriggerHelper.SoundPlay(gameObject.name, Sound, false);
				Destroy(goAudioSource, Sound.length);
				// The step finishes when the count is reached, so with LoopCount 2 it plays two
				// times before returning false.
				if(m_iCurLoopCount >= LoopCount)
				{
					return false;
				}else
				{
					m_iCurLoopCount++;
					return true;
				}
			}
		}else
		{
			return true;
		}
	}
	
	public override string GetComment ()
	{
		string msg = string.Empty;
		if(Sound != null)
		{
			msg = Sound.name;
		}
		if(LoopCount == 0)
		{
			return msg + "을(를) 반복 재생한다.";
		}
		else
		{
			return msg + "을(를) " + LoopCount.ToString() + "번 재생한다.";
		}
	}
}
