using UnityEngine;

/// <summary>Download callbacks of the audio container that play the sound once its clip is in.</summary>
public static class NrAudioClipDownloaded
{
	private static AudioSource s_SystemSource = null;

	/// <summary>Plays the clip from an object of its own where the listener is; it goes when the clip ends.</summary>
	public static void OnEventAudioClipDownloadedImmedatePlay(TsBundle.IDownloadedItem wItem, object obj)
	{
		TsAudio audio = _Prepare(wItem, obj);
		if (audio == null)
			return;
		audio.PlayClipAtPoint(Vector3.zero);
	}

	/// <summary>Plays the clip on the game's immortal object, so that a scene change does not cut it.</summary>
	public static void OnEventAudioClipDownloadedForSystem(TsBundle.IDownloadedItem wItem, object obj)
	{
		TsAudio audio = _Prepare(wItem, obj);
		if (audio == null)
			return;

		if (s_SystemSource == null)
			s_SystemSource = TsImmortal.gameObject.AddComponent<AudioSource>();
		audio.RefAudioSource = s_SystemSource;
		audio.PlayOneShot();
	}

	private static TsAudio _Prepare(TsBundle.IDownloadedItem wItem, object obj)
	{
		TsAudio.RequestData reqData = obj as TsAudio.RequestData;
		if (wItem.isCanceled || reqData == null)
			return null;

		AudioClip clip = wItem.mainAsset as AudioClip;
		if (clip == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
			return null;
		}

		TsAudio audio = TsAudioCreator.Create(reqData.baseData);
		audio.RefAudioClip = clip;
		wItem.unloadImmediate = true;
		return audio;
	}
}
