using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The background musics asked for, newest on top: only the top one plays. Releasing it lets
/// the one under it play again. The music objects live under the game's immortal object, so
/// that scene changes do not cut them.
/// </summary>
public class BGM_Register : NrTSingleton<BGM_Register>
{
	private class Entry
	{
		public long id;
		public string key;
		public bool loop;
		public bool fade;
		public GameObject go;
	}

	private List<Entry> m_Entries = new List<Entry>();
	private long m_lastID = 0;

	private BGM_Register()
	{
	}

	/// <summary>Plays the music over the current one (fading that one out with bFade); returns the id to release it with.</summary>
	public long RegisterBGM(string domain, string category, string key, bool loop = true, bool bFade = true)
	{
		Entry entry = new Entry();
		entry.id = ++m_lastID;
		entry.key = key;
		entry.loop = loop;
		entry.fade = bFade;
		m_Entries.Add(entry);

		_Refresh();
		TsAudioManager.Container.RequestAudioClip(domain, category, key, _OnDownloaded);
		return entry.id;
	}

	public void ReleaseBGM(long id)
	{
		int index = m_Entries.FindIndex(e => e.id == id);
		if (index < 0)
			return;

		_Destroy(m_Entries[index]);
		m_Entries.RemoveAt(index);
		_Refresh();
	}

	public void Clear()
	{
		foreach (Entry entry in m_Entries)
			_Destroy(entry);
		m_Entries.Clear();
	}

	private void _OnDownloaded(TsBundle.IDownloadedItem wItem, object obj)
	{
		TsAudio.RequestData reqData = obj as TsAudio.RequestData;
		AudioClip clip = wItem.mainAsset as AudioClip;
		if (reqData == null || clip == null)
			return;

		// The request's object is the container's RequestData; the entry is the newest one of the key.
		Entry entry = m_Entries.FindLast(e => e.key == reqData.baseData.Key && e.go == null);
		if (entry == null)
			return;

		entry.go = TsAudioCreator.CreateGameObjectWithAudio("_BGM: " + entry.key, reqData.baseData, clip, entry.loop, true);
		entry.go.transform.parent = TsImmortal.gameObject.transform;
		wItem.unloadImmediate = true;
		_Refresh();
	}

	/// <summary>The top music plays; the others are stopped (faded out if they asked for it).</summary>
	private void _Refresh()
	{
		for (int i = 0; i < m_Entries.Count; ++i)
		{
			Entry entry = m_Entries[i];
			if (entry.go == null)
				continue;

			TsAudioAdapterBGM adapter = entry.go.GetComponent<TsAudioAdapterBGM>();
			TsAudio audio = adapter.GetAudioEx();
			bool bTop = (i == m_Entries.Count - 1);
			if (bTop && !audio.isPlaying)
				adapter.Play();
			else if (!bTop && audio.isPlaying)
			{
				if (entry.fade)
					adapter.FadeOut(((TsAudioBGM)audio).FadeTime, null);
				else
					audio.Stop();
			}
		}
	}

	private static void _Destroy(Entry entry)
	{
		if (entry.go != null)
			Object.Destroy(entry.go);
		entry.go = null;
	}
}
