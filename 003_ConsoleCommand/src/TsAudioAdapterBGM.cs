/*
 * Pairs the adapter with a TsAudioBGM, made on first need when none was serialized or set, and
 * fades it out after first setting its fade time.
 */
using System;
using UnityEngine;

/// <summary>Background music adapter.</summary>
public class TsAudioAdapterBGM : TsAudioAdapter
{
	[SerializeField]
	private TsAudioBGM _audioEx = null;

	protected override TsAudio _GetAudioEx()
	{
		if (_audioEx == null)
			_audioEx = new TsAudioBGM(EAudioType.BGM);
		return _audioEx;
	}

	public override bool _InitAudioEx(TsAudio audioEx)
	{
		TsAudioBGM bgm = audioEx as TsAudioBGM;
		// Anything but a TsAudioBGM is refused, and the current one is kept.
		if (bgm == null)
			return false;
		_audioEx = bgm;
		return true;
	}

	/// <summary>Fades the music out over fadeTime, then calls onEnd.</summary>
	public void FadeOut(float fadeTime, Action onEnd)
	{
		TsAudioBGM bgm = (TsAudioBGM)_GetAudioEx();
		bgm.FadeTime = fadeTime;
		bgm.FadeOut(onEnd);
	}
}
