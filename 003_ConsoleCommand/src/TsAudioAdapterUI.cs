/*
 * Audio adapter for UI sounds: it creates a UI-type TsAudioUI on first request when none is set,
 * and accepts a replacement only if its base data is of the UI audio type.
 */
using UnityEngine;

[AddComponentMenu("Audio/Teldetec/TsAudioAdapter - UI")]
/// <summary>
///  Ui Audio Adapter
/// </summary> 
public class TsAudioAdapterUI : TsAudioAdapter
{
	[SerializeField]
	private TsAudioUI	_audioEx	= null;
	
	protected override TsAudio _GetAudioEx()
	{
		if (_audioEx == null) {
			_audioEx = new TsAudioUI (EAudioType.UI);
		}
		return _audioEx;
	}
	
	public override bool _InitAudioEx( TsAudio audioEx)
	{
		if (audioEx == null || audioEx.baseData.AudioType != EAudioType.UI) {
			return false;
		}
		
		_audioEx = (TsAudioUI)audioEx;
		
		return true;
	}
	
}
