using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sounds by their names in the audio container (domain, category, key). ImmedatePlay plays a
/// sound once as soon as its clip is in; its flag counts the download in the download total, as
/// the container's isProgressive does. PlaySound plays a sound that lasts (a looping one goes on)
/// and answers an id; ReleaseSound stops that sound and lets its object go, and a sound released
/// before its clip is in never plays.
/// </summary>
public static class NrSound
{
	private static Dictionary<int, GameObject> s_Sounds = new Dictionary<int, GameObject>();
	private static int s_LastID = 0;

	public static void ImmedatePlay(string domain, string category, string key)
	{
		ImmedatePlay(domain, category, key, false);
	}

	public static void ImmedatePlay(string domain, string category, string key, bool isProgressive)
	{
		TsAudioManager.Container.RequestAudioClip(domain, category, key, isProgressive, TsAudioManager.EventAudioClipDownloaded);
	}

	public static int PlaySound(string domain, string category, string key)
	{
		int id = ++s_LastID;
		s_Sounds[id] = null;
		TsAudioManager.Container.RequestAudioClip(domain, category, key, (wItem, obj) => _OnDownloaded(id, wItem, obj));
		return id;
	}

	public static void ReleaseSound(int id)
	{
		GameObject go;
		if (!s_Sounds.TryGetValue(id, out go))
			return;

		s_Sounds.Remove(id);
		if (go != null)
			Object.Destroy(go);
	}

	private static void _OnDownloaded(int id, TsBundle.IDownloadedItem wItem, object obj)
	{
		TsAudio.RequestData reqData = obj as TsAudio.RequestData;
		AudioClip clip = wItem.mainAsset as AudioClip;
		if (!s_Sounds.ContainsKey(id) || wItem.isCanceled || reqData == null || clip == null)
			return;

		GameObject go = TsAudioCreator.CreateGameObjectWithAudio("_Sound: " + reqData.baseData.Key, reqData.baseData, clip, reqData.baseData.Loop, true);
		if (go == null)
			return;

		wItem.unloadImmediate = true;
		s_Sounds[id] = go;
		go.GetComponent<TsAudioAdapter>().Play();
	}
}
