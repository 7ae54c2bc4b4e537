/// <summary>
/// Steps of a replayed battle: not started, the start effect, playing, between turns, ended.
/// </summary>
public enum BATTLEMODE
{
	NONE = 0,
	START,
	BATTLE,
	TURNCHANGE,
	END,
}
