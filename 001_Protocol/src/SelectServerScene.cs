/// <summary>
/// The platform a loading tip or loading page row is shown on (the platform column of
/// LOADING_TEXT and Loading_Page). The loading managers keep the rows of these two.
/// </summary>
public enum SelectServerScene
{
	PLATFORM_SERVER = 0,
	PLATFORM_PC = 1,
}
