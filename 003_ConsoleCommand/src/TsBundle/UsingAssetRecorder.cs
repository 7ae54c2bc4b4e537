using System.Collections.Generic;
using System.IO;

namespace TsBundle
{
	/// <summary>
	/// Records the bundles read while it runs (the console's "do predownload.record"), each once in
	/// the order first read, and on Stop writes them as a pre-download list (one path a line) that
	/// PreDownloader reads back.
	/// </summary>
	public static class UsingAssetRecorder
	{
		private static string s_ListFileName = null;
		private static List<string> s_Paths = new List<string>();

		public static void Start(string listFileName)
		{
			s_ListFileName = listFileName;
			s_Paths.Clear();
		}

		public static void Stop()
		{
			if (s_ListFileName == null)
				return;

			File.WriteAllLines(PreDownloader.GetListFilePath(s_ListFileName), s_Paths.ToArray());
			TsLog.Log("[PreDownload] {0} bundles recorded to \"{1}\"", s_Paths.Count, s_ListFileName);

			s_ListFileName = null;
			s_Paths.Clear();
		}

		internal static void Record(string assetPath)
		{
			if (s_ListFileName != null && !s_Paths.Contains(assetPath))
				s_Paths.Add(assetPath);
		}
	}
}
