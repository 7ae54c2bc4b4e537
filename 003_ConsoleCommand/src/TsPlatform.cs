using System;
using System.IO;
using UnityEngine;

/// <summary>
/// What the game needs to know of the device it runs on, and the device work it asks for
/// (Operator): files of the local data folder, ids, movies, memory.
/// </summary>
public static class TsPlatform
{
	public enum eHDMode
	{
		None = 0,
		LDPI,
		HD,
		HD_720,
		HD_1080,
	}

	public enum eBatteryMode
	{
		DISCONNECTED = 0,
		AC,
		USB,
	}

	public enum iPhoneGeneration
	{
		Unknown = 0,
		iPad3Gen,
	}

	public enum MarketType
	{
		GOOGLE = 0,
		MYCARD,
	}

	public static bool IsEditor
	{
		get { return Application.isEditor; }
	}

	public static bool IsAndroid
	{
		get { return Application.platform == RuntimePlatform.Android; }
	}

	public static bool IsIPhone
	{
		get { return Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	public static bool IsIPad()
	{
		return IsIPhone && SystemInfo.deviceModel.StartsWith("iPad");
	}

	/// <summary>The suffix of the bundle files made for this platform: "_and" on Android, "_ios" elsewhere.</summary>
	public static string GetPlatformPostfix()
	{
		return IsAndroid ? "_and" : "_ios";
	}

	/// <summary>A name ending in "_mobile" gets this platform's suffix in its place; other names are kept.</summary>
	public static string ConvertToMobileFileName(string name)
	{
		const string MOBILE = "_mobile";
		if (string.IsNullOrEmpty(name) || !name.EndsWith(MOBILE, StringComparison.OrdinalIgnoreCase))
			return name;
		return name.Substring(0, name.Length - MOBILE.Length) + GetPlatformPostfix();
	}

	/// <summary>Screen class, from the screen's shorter side.</summary>
	public static eHDMode HDMode
	{
		get
		{
			int side = Math.Min(Screen.width, Screen.height);
			if (side < 480) return eHDMode.LDPI;
			if (side < 720) return eHDMode.None;
			if (side < 1080) return eHDMode.HD_720;
			if (side < 1440) return eHDMode.HD_1080;
			return eHDMode.HD;
		}
	}

	/// <summary>Texts come from the language pack rather than from Resources.</summary>
	public static bool UseLangPack = false;

	/// <summary>The frame rate follows the battery (NmMainFrameWork.BatteryPlug/BatteryLevel).</summary>
	public static bool IsBatteryUsing = false;
	public static bool IsBatteryLog = false;
	public static eBatteryMode BatteryMode = eBatteryMode.DISCONNECTED;
	public static int SiBatteryLebel = 100;

	/// <summary>Appends the line to log.txt in the persistent data folder.</summary>
	public static void FileLog(string msg)
	{
		try
		{
			File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg + "\n");
		}
		catch (Exception e)
		{
			TsLog.LogWarning("TsPlatform.FileLog: {0}", e.Message);
		}
	}

	public static void RegisterPushToken(string senderID)
	{
		new NrPushManager().RegisterPushToken(senderID);
	}

	public static class iPhone
	{
		/// <summary>Read from the device model ("iPad3,1" is a third generation iPad).</summary>
		public static iPhoneGeneration generation
		{
			get { return SystemInfo.deviceModel.StartsWith("iPad3,") ? iPhoneGeneration.iPad3Gen : iPhoneGeneration.Unknown; }
		}
	}

	public static class AndroidOperator
	{
		/// <summary>The Java class of the game's activity.</summary>
		public const string ACTIVITY_IDENTIFIER = "com.unity3d.player.UnityPlayerActivity";

		/// <summary>The store the build sells through.</summary>
		public static MarketType Market = MarketType.GOOGLE;
	}

	public static readonly PlatformOperator Operator = new PlatformOperator();

	public class PlatformOperator
	{
		/// <summary>The local data folder that bundle paths are relative to.</summary>
		private static string _FullPath(string path)
		{
			return TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE) + path;
		}

		public bool ExistFileAtPath(string path)
		{
			return File.Exists(_FullPath(path));
		}

		/// <summary>
		/// Loads the main asset of the bundle file at the path (relative to the data folder) and
		/// keeps it in the resource cache under that path; null when the file is missing or holds
		/// no such asset.
		/// </summary>
		public T GetResourceAtFile<T>(string path) where T : UnityEngine.Object
		{
			string fullPath = _FullPath(path);

			T cached = Teldetec.Memory.ResourceCache.GetResource(path) as T;
			if (cached != null)
				return cached;

			if (!File.Exists(fullPath))
				return null;

			AssetBundle bundle = AssetBundle.LoadFromFile(fullPath);
			if (bundle == null)
				return null;

			T asset = bundle.mainAsset as T;
			bundle.Unload(false);
			if (asset != null)
				Teldetec.Memory.ResourceCache.AddCache(path, asset);
			return asset;
		}

		public Texture2D GetTextureAtFile(string path)
		{
			return GetResourceAtFile<Texture2D>(path);
		}

		/// <summary>Drops the asset loaded from the file at the path from the resource cache.</summary>
		public void RemoveResourceAtFile(string path)
		{
			Teldetec.Memory.ResourceCache.RemoveCache(path);
		}

		public void WriteAllBytes(string path, byte[] bytes)
		{
			File.WriteAllBytes(path, bytes);
		}

		public string GetMobileDeviceId()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		public string GetOSVersion()
		{
			return SystemInfo.operatingSystem;
		}

		/// <summary>The push token the device last handed over (NmMainFrameWork.OnReceivedFCMToken keeps it in fcm_token.txt).</summary>
		public string GetDeviceToken()
		{
			string path = Path.Combine(Application.persistentDataPath, "fcm_token.txt");
			return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
		}

		/// <summary>The signature the installed package was signed with; a build that is not signed has none.</summary>
		public string GetAppSignature()
		{
			return string.Empty;
		}

		public bool IsWifiConnect()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>Enough memory for the game: at least 512 MB.</summary>
		public bool CheckMobilePerfomance()
		{
			return SystemInfo.systemMemorySize >= 512;
		}

		public void CallMemoryOptimization()
		{
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		public void ShowToast(string msg)
		{
			TsLog.Log("[Toast] {0}", msg);
		}

		public void PlayMovieURL(string url, Color bgColor, bool bShowToast, float volume)
		{
			Handheld.PlayFullScreenMovie(url);
		}

		public void PlayMovieAtPath(string path)
		{
			Handheld.PlayFullScreenMovie(path);
		}
	}
}
