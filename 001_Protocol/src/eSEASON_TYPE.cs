/// <summary>
/// The seasons, numbered as SeasonManager counts them (from 1).
/// </summary>
public enum eSEASON_TYPE
{
	SEASON_SPRING = 1,
	SEASON_SUMMER = 2,
	SEASON_AUTUMN = 3,
	SEASON_WINTER = 4,
}
