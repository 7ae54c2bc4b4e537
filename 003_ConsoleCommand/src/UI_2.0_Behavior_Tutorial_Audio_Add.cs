/*
 * A tutorial behavior that requests one audio clip, named by its domain, category and audio keys,
 * to be played as soon as it has downloaded.
 */
using UnityEngine;

public class Behavior_Tutorial_Audio_Add : EventTriggerItem_Behavior
{
    public	string						domainKey = string.Empty;
    public	string						categoryKey = string.Empty;
    public	string						audioKey = string.Empty;

	/// <summary>
	/// Stops a second request if Excute runs again on the same instance; Init doesn't reset it.
	/// </summary>
	bool		m_bPlay = false;

	public override void	Init	()
	{	}
	
	public override bool	Excute	()
	{
		// Any empty key skips the request and returns false. Once all keys are set, Excute returns
		// true, whether this call made the request or an earlier one did.
		if(		string.IsNullOrEmpty(domainKey) 
			|| 	string.IsNullOrEmpty(categoryKey)
			||	string.IsNullOrEmpty(audioKey)	)
		{
			return	false;
		}

		if(m_bPlay == false)
		{
			TsAudioManager.Container.RequestAudioClip(domainKey, categoryKey, audioKey, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			m_bPlay = true;
		}
        return true; 
	}

	public override bool	IsPopNext		()
	{
		return true;
	}

	public override string	GetComment		()	
    {
		return string.Format(string.Format("{0}#{1}#{2} 사운드 출력", domainKey, categoryKey, audioKey) );
	}

	public override float ExcuteTiemSecond()
	{
		return	0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return	 _BEHAVIORTYPE.ETC;
	}

	public override	 bool IsVaildValue()
	{
		return true;
	}
}
