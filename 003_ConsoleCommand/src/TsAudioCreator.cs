using UnityEngine;

/// <summary>Makes the sound of an audio container entry, of the class its kind plays with.</summary>
public static class TsAudioCreator
{
	public static TsAudio Create(TsAudio.BaseData baseData, bool bLoop = false)
	{
		if (baseData == null)
			return null;

		TsAudio audio;
		switch (baseData.AudioType)
		{
			case EAudioType.BGM:
				audio = new TsAudioBGM(EAudioType.BGM);
				break;
			case EAudioType.UI:
				audio = new TsAudioUI(EAudioType.UI);
				break;
			default:
				audio = new TsAudioSFX(baseData.AudioType);
				break;
		}
		audio.baseData = baseData;
		audio.Loop = bLoop || baseData.Loop;
		return audio;
	}

	/// <summary>
	/// An object of the name (or "_Audio: KEY") holding a source and the adapter of the entry's
	/// kind, ready to play the clip; bLoop makes it loop, bUISound marks it a sound of the
	/// interface rather than of a place in the world.
	/// </summary>
	public static GameObject CreateGameObjectWithAudio(string name, TsAudio.BaseData baseData, AudioClip clip, bool bLoop, bool bUISound)
	{
		TsAudio audio = Create(baseData, bLoop);
		if (audio == null)
			return null;

		GameObject go = new GameObject(string.IsNullOrEmpty(name) ? "_Audio: " + baseData.Key : name);
		audio.RefAudioSource = go.AddComponent<AudioSource>();
		audio.RefAudioClip = clip;
		audio.IsUISound = bUISound;
		AddAdapter(go, audio);
		return go;
	}

	/// <summary>Puts the adapter of the sound's kind on the object and gives it the sound.</summary>
	internal static TsAudioAdapter AddAdapter(GameObject go, TsAudio audio)
	{
		TsAudioAdapter adapter;
		if (audio is TsAudioBGM)
			adapter = go.AddComponent<TsAudioAdapterBGM>();
		else if (audio is TsAudioUI)
			adapter = go.AddComponent<TsAudioAdapterUI>();
		else
			adapter = go.AddComponent<TsAudioAdapterSFX>();
		adapter._InitAudioEx(audio);
		audio.OnAdapted();
		return adapter;
	}
}
