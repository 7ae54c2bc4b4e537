/*
 * Pairs the adapter with a TsAudioSFX, made on first need when the field is empty and replaced
 * only by another TsAudioSFX through _InitAudioEx.
 */
using UnityEngine;

/// <summary>The adapter of the world's sounds (effects, voices, ambience).</summary>
public class TsAudioAdapterSFX : TsAudioAdapter
{
	[SerializeField]
	private TsAudioSFX _audioEx = null;

	protected override TsAudio _GetAudioEx()
	{
		if (_audioEx == null)
			_audioEx = new TsAudioSFX(EAudioType.SFX);
		return _audioEx;
	}

	public override bool _InitAudioEx(TsAudio audioEx)
	{
		TsAudioSFX sfx = audioEx as TsAudioSFX;
		if (sfx == null)
			return false;
		_audioEx = sfx;
		return true;
	}
}
