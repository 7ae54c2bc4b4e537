using UnityEngine;

/// <summary>
/// Animation control of one animated part of a battle unit: plays the animations the unit
/// orders, tells the unit (through the end function of its main part) when an ordered animation
/// has ended, and passes the damage frames of the animation events on (EventAnimation).
/// </summary>
public class CAnicontrol : EventAnimation
{
	private CPlayer m_kPlayer;
	private bool m_bDestination;
	private AnimateEndFunc m_fnAniEnd;
	private string m_strCurrentAni = string.Empty;
	private float m_fAniEndTime;
	private bool m_bWaitEnd;

	public void SetPlayer(CPlayer a_kPlayer)
	{
		m_kPlayer = a_kPlayer;
	}

	public CPlayer GetPlayer()
	{
		return m_kPlayer;
	}

	/// <summary>
	/// The unit's main part (the destination of its moves) reports the end of ordered animations.
	/// </summary>
	public void InitAniEndFunction(bool a_bDestination, AnimateEndFunc a_fnAniEnd)
	{
		m_bDestination = a_bDestination;
		m_fnAniEnd = a_fnAniEnd;
	}

	/// <summary>
	/// Only the main part carries the attack's events.
	/// </summary>
	public bool IsEnableActionFunc()
	{
		return m_bDestination;
	}

	public void InitActionFunction(ActionFunc a_fnAction)
	{
		InitActionFunc(a_fnAction);
	}

	/// <summary>
	/// The clip of an animation: the one so named, else one whose name ends with it (clips carry
	/// the model's prefix).
	/// </summary>
	private string FindClipName(string a_strAni)
	{
		Animation ani = GetComponent<Animation>();
		if (ani == null || string.IsNullOrEmpty(a_strAni))
			return null;
		if (ani[a_strAni] != null)
			return a_strAni;
		foreach (AnimationState state in ani)
		{
			if (state.name.EndsWith(a_strAni))
				return state.name;
		}
		return null;
	}

	/// <summary>
	/// Seconds the animation lasts, 0 when the part has no such clip.
	/// </summary>
	public float GetEndTime(string a_strAni)
	{
		string strClip = FindClipName(a_strAni);
		if (strClip == null)
			return 0f;
		return GetComponent<Animation>()[strClip].length;
	}

	public bool IsPlayingIdle()
	{
		Animation ani = GetComponent<Animation>();
		if (ani == null || !ani.isPlaying)
			return true;
		return m_strCurrentAni.StartsWith("idle");
	}

	/// <summary>
	/// Plays at once, with no end report.
	/// </summary>
	public void OrderDirect(string a_strAni)
	{
		string strClip = FindClipName(a_strAni);
		if (strClip == null)
			return;
		GetComponent<Animation>().Play(strClip);
		m_strCurrentAni = a_strAni;
		m_bWaitEnd = false;
	}

	/// <summary>
	/// Blends into the animation; its end is reported unless a_bSkipEndCall.
	/// </summary>
	public void AniCrosFade(string a_strAni, bool a_bSkipEndCall)
	{
		string strClip = FindClipName(a_strAni);
		if (strClip == null)
			return;
		Animation ani = GetComponent<Animation>();
		ani.CrossFade(strClip, NrCharAnimation.G_FCROSS_LENGTH);
		m_strCurrentAni = a_strAni;
		m_fAniEndTime = Time.time + ani[strClip].length;
		m_bWaitEnd = !a_bSkipEndCall && m_fnAniEnd != null;
	}

	private void Update()
	{
		if (m_bWaitEnd && Time.time >= m_fAniEndTime)
		{
			m_bWaitEnd = false;
			m_fnAniEnd();
		}
	}
}
