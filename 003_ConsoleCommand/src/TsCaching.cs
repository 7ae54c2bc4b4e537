using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The download cache (the files under Application.temporaryCachePath): the space its files
/// take and the space left on its drive, with the occupied size last seen kept in PlayerPrefs.
/// </summary>
public static class TsCaching
{
	private const string LAST_SPACE_OCCUPIED_KEY = "TsCaching_LastSpaceOccupied";

	/// <summary>Downloads go only to the game's own cache, not the engine's.</summary>
	public static bool useCustomCacheOnly = false;

	/// <summary>Loads wait until the cache reports ready.</summary>
	public static bool EnableCacheReady = false;

	public static long spaceFree
	{
		get
		{
			string root = Path.GetPathRoot(Path.GetFullPath(Application.temporaryCachePath));
			return new DriveInfo(root).AvailableFreeSpace;
		}
	}

	public static long spaceOccupied
	{
		get
		{
			long size = 0;
			foreach (string file in Directory.GetFiles(Application.temporaryCachePath, "*", SearchOption.AllDirectories))
				size += new FileInfo(file).Length;
			return size;
		}
	}

	/// <summary>Deletes every file and folder of the cache.</summary>
	public static bool CleanCache()
	{
		try
		{
			DirectoryInfo cache = new DirectoryInfo(Application.temporaryCachePath);
			foreach (FileInfo file in cache.GetFiles())
				file.Delete();
			foreach (DirectoryInfo dir in cache.GetDirectories())
				dir.Delete(true);
			return true;
		}
		catch (IOException e)
		{
			TsLog.LogWarning("TsCaching.CleanCache: {0}", e.Message);
			return false;
		}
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
