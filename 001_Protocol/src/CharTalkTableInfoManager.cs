using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// The generals' lines, by the country whose table named them, the general's kind and the kind
/// of line.
/// </summary>
public class CharTalkTableInfoManager : NrTSingleton<CharTalkTableInfoManager>
{
	private Dictionary<string, CharTalkTable> m_kTalks = new Dictionary<string, CharTalkTable>();

	private CharTalkTableInfoManager()
	{
	}

	public void AddCharTalk(eCOUNTRY eCountry, CharTalkTable kTalk)
	{
		if (kTalk != null)
			m_kTalks[MakeKey(eCountry, kTalk.CharKind, kTalk.TalkType)] = kTalk;
	}

	public CharTalkTable GetCharTalk(int nCharKind, eCOUNTRY eCountry, CharTalkTable.eTalkType eType)
	{
		CharTalkTable kTalk;
		return m_kTalks.TryGetValue(MakeKey(eCountry, nCharKind, eType), out kTalk) ? kTalk : null;
	}

	/// <summary>
	/// Plays the general's voice for the line, then calls onDestroy; with no such line (or no
	/// voice in it) onDestroy is called at once.
	/// </summary>
	public void PlayGeneralVoice(int nCharKind, eCOUNTRY eCountry, CharTalkTable.eTalkType eType, System.Action onDestroy)
	{
		CharTalkTable kTalk = GetCharTalk(nCharKind, eCountry, eType);
		if (kTalk == null || string.IsNullOrEmpty(kTalk.VoiceKey))
		{
			if (onDestroy != null)
				onDestroy();
			return;
		}

		TsBundle.PostProcPerItem callback = delegate(TsBundle.IDownloadedItem wItem, object obj)
		{
			NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay(wItem, obj);
			if (onDestroy != null)
				onDestroy();
		};

		if (!TsAudioManager.Container.RequestAudioClip("VOICE", "GENERAL", kTalk.VoiceKey, callback) && onDestroy != null)
			onDestroy();
	}

	private static string MakeKey(eCOUNTRY eCountry, int nCharKind, CharTalkTable.eTalkType eType)
	{
		return string.Format("{0}_{1}_{2}", (int)eCountry, nCharKind, (int)eType);
	}
}
