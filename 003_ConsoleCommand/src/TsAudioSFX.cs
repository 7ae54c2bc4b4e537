/// <summary>A sound of the world (effects, voices, ambience).</summary>
public class TsAudioSFX : TsAudio
{
	/// <summary>Sounds far from the listener are not played.</summary>
	public static bool UseDistanceCulling = true;

	public TsAudioSFX(EAudioType eAudioType) : base(eAudioType)
	{
	}
}
