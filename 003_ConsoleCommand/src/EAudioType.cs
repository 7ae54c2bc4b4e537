/// <summary>The kinds of sound, each with its own volume, mute and download switches (TsAudio).</summary>
public enum EAudioType
{
	BGM = 0,
	AMBIENT,
	ENVIRONMENT,
	SFX,
	UI,
	VOICE,
	SYSTEM,
	GAME_DRAMA,
}
