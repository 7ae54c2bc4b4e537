using System.Collections.Generic;

namespace TsBundle
{
	/// <summary>
	/// The bundle loader's settings: the root folder (or web address) of each protocol, which one is
	/// used (localWWW: the local data folder), the bundle file extension, the group names, and
	/// the switches the console sets.
	/// </summary>
	public static class Option
	{
		public const string extAsset = ".assetbundle";

		/// <summary>The group of the current stage's bundles; they are unloaded when the stage changes.</summary>
		public static readonly string currentStackName = "CurrentStageStack";
		/// <summary>Bundles kept whatever stage runs.</summary>
		public static readonly string IndependentFromStageStackName = "IndependentFromStageStack";

		/// <summary>The group an item goes to when its requester names none: the current stage's.</summary>
		public static string defaultStackName
		{
			get { return currentStackName; }
		}

		/// <summary>Bundles are read from the local data folder (FILE) rather than from the web (HTTP).</summary>
		public static bool localWWW = false;
		public static bool usePatchDir = false;
		public static bool VerifyLoadedBundle = false;
		public static bool EnablePreDownload = false;
		public static bool EnablePreDownloadHistory = false;

		private static bool s_bLoadFromCacheOrDownload = false;
		private static bool s_bPause = false;
		private static Dictionary<Protocol, string> s_RootPaths = new Dictionary<Protocol, string>();

		internal static bool IsPaused
		{
			get { return s_bPause; }
		}

		public static void SetPause(bool bPause)
		{
			s_bPause = bPause;
		}

		public static void SetLoadFromCacheOrDownload(bool bUse)
		{
			s_bLoadFromCacheOrDownload = bUse;
		}

		public static bool IsLoadFromCacheOrDownload()
		{
			return s_bLoadFromCacheOrDownload;
		}

		/// <summary>The root without its protocol, e.g. "/data/game/" for FILE or "cdn.example/data/" for HTTP.</summary>
		public static void SetProtocolRootPath(Protocol protocol, string rootPath)
		{
			s_RootPaths[_Resolve(protocol)] = rootPath;
		}

		/// <summary>The root with its protocol in front ("file://" or "http://"); empty while HTTP has none.</summary>
		public static string GetProtocolRootPath(Protocol protocol)
		{
			protocol = _Resolve(protocol);
			string rootPath = GetRootPathWithoutProtocol(protocol);
			if (string.IsNullOrEmpty(rootPath))
				return string.Empty;
			return ((protocol == Protocol.FILE) ? "file://" : "http://") + rootPath;
		}

		/// <summary>The root without its protocol; the local data folder (Application.dataPath) for FILE while none is set.</summary>
		public static string GetRootPathWithoutProtocol(Protocol protocol)
		{
			protocol = _Resolve(protocol);
			string rootPath;
			if (s_RootPaths.TryGetValue(protocol, out rootPath))
				return rootPath;
			return (protocol == Protocol.FILE) ? UnityEngine.Application.dataPath + "/" : string.Empty;
		}

		/// <summary>None stands for the protocol in use.</summary>
		private static Protocol _Resolve(Protocol protocol)
		{
			if (protocol != Protocol.None)
				return protocol;
			return localWWW ? Protocol.FILE : Protocol.HTTP;
		}
	}
}
