/// <summary>The check of the engine's version against the one the game was made for (the console can switch it off).</summary>
public static class VersionChecking
{
	public static bool Ignore = false;
}
