using System;
using UnityEngine;

/// <summary>
/// Background music. The one played last is CurrentBGM; its place (PlayTime) can be saved, and
/// a later play of the same clip counts on from there. It fades out over FadeTime, and loops
/// either by the source's own loop or with a pause of LoopIntervalTime between plays.
/// </summary>
public class TsAudioBGM : TsAudio
{
	public static TsAudioBGM CurrentBGM { get; private set; }

	private static AudioClip s_SavedClip = null;
	private static float s_fSavedTime = 0f;

	public float FadeTime = 1f;
	public float LoopIntervalTime = 0f;
	public bool UseUnityLoop = true;

	private float m_fStartedAt = 0f;
	private float m_fFadeStart = -1f;
	private float m_fFadeFrom = 1f;
	private Action m_OnFadeEnd = null;
	private float m_fStoppedAt = -1f;

	public TsAudioBGM(EAudioType eAudioType) : base(eAudioType)
	{
		Loop = true;
	}

	/// <summary>Seconds into the clip the music is (wrapped round the clip when it loops).</summary>
	public float PlayTime
	{
		get
		{
			float time = Time.time - m_fStartedAt;
			if (Loop && RefAudioClip != null && RefAudioClip.length > 0f)
				time %= RefAudioClip.length;
			return time;
		}
	}

	/// <summary>Keeps the current music's clip and place, for a later play of the same clip.</summary>
	public static void SaveCurrentBGMPlayTime()
	{
		if (CurrentBGM == null)
			return;
		s_SavedClip = CurrentBGM.RefAudioClip;
		s_fSavedTime = CurrentBGM.PlayTime;
	}

	public override void Play()
	{
		m_fFadeStart = -1f;
		m_fStoppedAt = -1f;
		bool bLoop = Loop;
		Loop = Loop && UseUnityLoop;
		base.Play();
		Loop = bLoop;

		m_fStartedAt = Time.time;
		if (RefAudioClip != null && RefAudioClip == s_SavedClip)
			m_fStartedAt -= s_fSavedTime;
		CurrentBGM = this;
	}

	public override void Stop()
	{
		base.Stop();
		m_fStoppedAt = -1f;
		if (CurrentBGM == this)
			CurrentBGM = null;
	}

	public void FadeOut()
	{
		FadeOut(null);
	}

	/// <summary>Lowers the volume to nothing over FadeTime, then stops and calls onEnd.</summary>
	public void FadeOut(Action onEnd)
	{
		m_OnFadeEnd = onEnd;
		if (RefAudioSource == null || FadeTime <= 0f)
		{
			_EndFade();
			return;
		}
		m_fFadeStart = Time.time;
		m_fFadeFrom = RefAudioSource.volume;
	}

	private void _EndFade()
	{
		m_fFadeStart = -1f;
		Stop();
		Action onEnd = m_OnFadeEnd;
		m_OnFadeEnd = null;
		if (onEnd != null)
			onEnd();
	}

	internal override void OnUpdate()
	{
		if (RefAudioSource == null)
			return;

		if (m_fFadeStart >= 0f)
		{
			float t = (Time.time - m_fFadeStart) / FadeTime;
			if (t >= 1f)
				_EndFade();
			else
				RefAudioSource.volume = m_fFadeFrom * (1f - t);
			return;
		}

		// A loop of our own: the next play starts LoopIntervalTime after the clip has ended.
		if (Loop && !UseUnityLoop && CurrentBGM == this && !RefAudioSource.isPlaying)
		{
			if (m_fStoppedAt < 0f)
				m_fStoppedAt = Time.time;
			else if (Time.time - m_fStoppedAt >= LoopIntervalTime)
				Play();
		}
	}

	internal override void OnDestroyed()
	{
		if (CurrentBGM == this)
			CurrentBGM = null;
		base.OnDestroyed();
	}
}
