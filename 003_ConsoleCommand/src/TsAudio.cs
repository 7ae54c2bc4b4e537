using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sound of the game: its entry of the audio container (baseData), the clip and the source
/// that plays it. The static part holds each kind's volume, mute and download switches and
/// applies them to every sound alive.
/// </summary>
public abstract class TsAudio
{
	/// <summary>An entry of the audio container: where its clip's bundles are and how it plays.</summary>
	public class BaseData
	{
		public string Domain = string.Empty;
		public string Category = string.Empty;
		public string Key = string.Empty;
		public EAudioType AudioType = EAudioType.SFX;
		public float Volume = 1f;
		public bool Loop = false;
	/// <summary>A sound of the interface, not of a place in the world: the listener's distance does not matter.</summary>
	public bool IsUISound = false;
		public List<string> BundlePaths = new List<string>();
		/// <summary>The game picks which of the bundles plays (RequestDownload_SelectiveAudioBundles).</summary>
		public bool IsManualDecideMode = false;

		public int BundleInfoCount
		{
			get { return BundlePaths.Count; }
		}
	}

	/// <summary>What a download callback of the audio container gets as its object.</summary>
	public class RequestData
	{
		public BaseData baseData;

		public RequestData(BaseData baseData)
		{
			this.baseData = baseData;
		}
	}

	public static readonly string AssetBundleStackName = "AudioBundleStack";

	/// <summary>Sounds asked for while their clip loads play once it is in.</summary>
	public static bool UseReservePlay = true;

	private static Dictionary<EAudioType, float> s_VolumeScaling = new Dictionary<EAudioType, float>();
	private static HashSet<EAudioType> s_MuteTypes = new HashSet<EAudioType>();
	private static HashSet<EAudioType> s_DisableDownloadTypes = new HashSet<EAudioType>();
	private static bool s_bMuteAll = false;
	private static bool s_bDisableDownloadAll = false;
	private static List<TsAudio> s_Alive = new List<TsAudio>();

	public BaseData baseData;
	public AudioClip RefAudioClip;
	public AudioSource RefAudioSource;
	public bool Loop = false;
	/// <summary>A sound of the interface, not of a place in the world: the listener's distance does not matter.</summary>
	public bool IsUISound = false;
	/// <summary>Called when the object that played the sound is destroyed.</summary>
	public Action callOnDestroy;
	/// <summary>A clip asked for by RequestDownload_SelectiveAudioBundles plays as soon as it is in.</summary>
	public bool PlayOnDownload = true;

	protected TsAudio(EAudioType eAudioType)
	{
		baseData = new BaseData();
		baseData.AudioType = eAudioType;
	}

	#region volume, mute, download switches
	public static void SetVolumeScaling(EAudioType eType, float scaling)
	{
		s_VolumeScaling[eType] = Mathf.Clamp01(scaling);
	}

	public static float GetVolumeOfAudio(EAudioType eType)
	{
		float scaling;
		return s_VolumeScaling.TryGetValue(eType, out scaling) ? scaling : 1f;
	}

	public static void SetMuteAudioType(EAudioType eType, bool bMute)
	{
		if (bMute)
			s_MuteTypes.Add(eType);
		else
			s_MuteTypes.Remove(eType);
		RefreshAllMuteAudio();
	}

	public static bool IsMuteAudioType(EAudioType eType)
	{
		return s_MuteTypes.Contains(eType);
	}

	/// <summary>Muted by its kind or by the mute of all sound.</summary>
	public static bool IsMuteAudio(EAudioType eType)
	{
		return s_bMuteAll || s_MuteTypes.Contains(eType);
	}

	public static void SetMuteAllAudio(bool bMute)
	{
		s_bMuteAll = bMute;
		RefreshAllMuteAudio();
	}

	public static void SetDisableDownloadAudio(EAudioType eType, bool bDisable)
	{
		if (bDisable)
			s_DisableDownloadTypes.Add(eType);
		else
			s_DisableDownloadTypes.Remove(eType);
	}

	public static void SetDisableDownloadAllAudio(bool bDisable)
	{
		s_bDisableDownloadAll = bDisable;
	}

	internal static bool IsDisableDownloadAudio(EAudioType eType)
	{
		return s_bDisableDownloadAll || s_DisableDownloadTypes.Contains(eType);
	}

	public static void RefreshAllMuteAudio()
	{
		foreach (TsAudio audio in s_Alive)
			audio.ApplyMute();
	}

	public static void RefreshAllAudioVolumes()
	{
		foreach (TsAudio audio in s_Alive)
			audio.ApplyVolume();
	}
	#endregion

	public bool isPlaying
	{
		get { return RefAudioSource != null && RefAudioSource.isPlaying; }
	}

	/// <summary>The volume the sound plays at: its own times its kind's, nothing while muted.</summary>
	protected float PlayVolume
	{
		get { return IsMuteAudio(baseData.AudioType) ? 0f : baseData.Volume * GetVolumeOfAudio(baseData.AudioType); }
	}

	protected void ApplyMute()
	{
		ApplyVolume();
	}

	protected void ApplyVolume()
	{
		if (RefAudioSource != null)
			RefAudioSource.volume = PlayVolume;
	}

	/// <summary>Plays the clip on the source, at PlayVolume.</summary>
	public virtual void Play()
	{
		if (RefAudioSource == null || RefAudioClip == null)
			return;
		RefAudioSource.clip = RefAudioClip;
		RefAudioSource.loop = Loop;
		ApplyVolume();
		RefAudioSource.Play();
	}

	public void PlayOneShot()
	{
		if (RefAudioSource == null || RefAudioClip == null || IsMuteAudio(baseData.AudioType))
			return;
		RefAudioSource.volume = PlayVolume;
		RefAudioSource.PlayOneShot(RefAudioClip);
	}

	/// <summary>
	/// Plays the clip from an object of its own ("_PlayClipAtPoint= CLIP") at the position; the
	/// object goes when the clip ends (unless the sound loops), and then callOnDestroy runs.
	/// </summary>
	public void PlayClipAtPoint(Vector3 position)
	{
		string clipName = (RefAudioClip != null) ? RefAudioClip.name : baseData.Key;
		GameObject go = new GameObject(string.Format("_PlayClipAtPoint= {0}", clipName));
		go.transform.position = position;
		RefAudioSource = go.AddComponent<AudioSource>();
		TsAudioCreator.AddAdapter(go, this);
		Play();

		if (!Loop && RefAudioClip != null)
			UnityEngine.Object.Destroy(go, RefAudioClip.length);
	}

	public virtual void Stop()
	{
		if (RefAudioSource != null)
			RefAudioSource.Stop();
	}

	/// <summary>Loads the chosen bundles of the entry (when the game decides which play); false when none of the indexes is one of them.</summary>
	public bool RequestDownload_SelectiveAudioBundles(int[] indexes)
	{
		bool bRequested = false;
		foreach (int index in indexes)
		{
			if (index < 0 || index >= baseData.BundlePaths.Count)
				continue;

			TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(baseData.BundlePaths[index], AssetBundleStackName);
			item.SetItemType(TsBundle.ItemType.ASSETBUNDLE);
			item.SetCallback(_OnSelectiveDownloaded, null);
			TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME);
			bRequested = true;
		}
		return bRequested;
	}

	private void _OnSelectiveDownloaded(TsBundle.IDownloadedItem wItem, object obj)
	{
		AudioClip clip = wItem.mainAsset as AudioClip;
		if (clip == null)
			return;
		RefAudioClip = clip;
		if (PlayOnDownload)
			Play();
	}

	/// <summary>An adapter plays the sound: its volume and mute follow the switches from now on.</summary>
	internal void OnAdapted()
	{
		if (!s_Alive.Contains(this))
			s_Alive.Add(this);
	}

	/// <summary>The object playing the sound is gone.</summary>
	internal virtual void OnDestroyed()
	{
		RefAudioSource = null;
		s_Alive.Remove(this);
		if (callOnDestroy != null)
			callOnDestroy();
	}

	/// <summary>Called each frame by the adapter playing the sound.</summary>
	internal virtual void OnUpdate()
	{
	}
}
