using UnityEngine;

/// <summary>
/// The component that plays a TsAudio on its object's AudioSource: it hands the sound each
/// frame to it and tells it when the object is destroyed.
/// </summary>
public abstract class TsAudioAdapter : MonoBehaviour
{
	protected abstract TsAudio _GetAudioEx();

	/// <summary>Takes the sound if it is of the adapter's kind.</summary>
	public abstract bool _InitAudioEx(TsAudio audioEx);

	public TsAudio GetAudioEx()
	{
		return _GetAudioEx();
	}

	public void Play()
	{
		TsAudio audioEx = GetAudioEx();
		if (audioEx.RefAudioSource == null)
		{
			audioEx.RefAudioSource = GetComponent<AudioSource>();
			if (audioEx.RefAudioSource == null)
				audioEx.RefAudioSource = gameObject.AddComponent<AudioSource>();
		}
		audioEx.OnAdapted();
		audioEx.Play();
	}

	public void Stop()
	{
		GetAudioEx().Stop();
	}

	void Update()
	{
		GetAudioEx().OnUpdate();
	}

	void OnDestroy()
	{
		GetAudioEx().OnDestroyed();
	}
}
