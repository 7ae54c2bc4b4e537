/// <summary>A sound of the interface (clicks, windows).</summary>
public class TsAudioUI : TsAudio
{
	public TsAudioUI(EAudioType eAudioType) : base(eAudioType)
	{
	}
}
