using UnityEngine;

/// <summary>
/// Holds the audio container, read from the AudioContainer XML of Resources (under the data
/// folder), and the usual callback that plays a sound as soon as its clip is in.
/// </summary>
public class TsAudioManager
{
	public const string AUDIO_CONTAINER_RESOURCE = "AudioContainer";

	private static TsAudioManager s_Instance = null;

	public static TsAudioManager Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new TsAudioManager();
			return s_Instance;
		}
	}

	public static TsAudioContainer Container
	{
		get { return Instance.AudioContainer; }
	}

	/// <summary>Plays the downloaded sound at once (NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay).</summary>
	public static readonly TsBundle.PostProcPerItem EventAudioClipDownloaded = NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay;

	public readonly TsAudioContainer AudioContainer = new TsAudioContainer();

	private TsAudioManager()
	{
	}

	public void LoadAudioContainerXML()
	{
		TextAsset xml = Resources.Load(AUDIO_CONTAINER_RESOURCE) as TextAsset;
		if (xml == null)
		{
			TsLog.LogError("TsAudioManager: Resources/{0} not found", AUDIO_CONTAINER_RESOURCE);
			return;
		}
		AudioContainer.LoadXML(xml.text);
		TsLog.Log("TsAudioManager: {0} sound(s)", AudioContainer.Count);
	}
}
