using UnityEngine;

/// <summary>
/// The engine's download cache, with the occupied size last seen kept in PlayerPrefs.
/// </summary>
public static class TsCaching
{
	private const string LAST_SPACE_OCCUPIED_KEY = "TsCaching_LastSpaceOccupied";

	/// <summary>Downloads go only to the game's own cache, not the engine's.</summary>
	public static bool useCustomCacheOnly = false;

	/// <summary>Loads wait until the engine's cache reports ready.</summary>
	public static bool EnableCacheReady = false;

	public static long spaceFree
	{
		get { return Caching.spaceFree; }
	}

	public static long spaceOccupied
	{
		get { return Caching.spaceOccupied; }
	}

	public static bool CleanCache()
	{
		return Caching.CleanCache();
	}

	public static void SaveLastSpaceOccupied()
	{
		SaveLastSpaceOccupied(spaceOccupied);
	}

	public static void SaveLastSpaceOccupied(long occupied)
	{
		PlayerPrefs.SetString(LAST_SPACE_OCCUPIED_KEY, occupied.ToString());
		PlayerPrefs.Save();
	}

	public static long GetLastSpaceOccupied()
	{
		long occupied;
		return long.TryParse(PlayerPrefs.GetString(LAST_SPACE_OCCUPIED_KEY, "0"), out occupied) ? occupied : 0L;
	}
}
