using System.IO;
using UnityEngine;

namespace BUILD
{
	/// <summary>
	/// The build's version: the application version, and the build and source commit times
	/// stamped into the build settings (Resources/Fenbetix/buildsetting: build_time, commit_time).
	/// </summary>
	public static class TKVersion
	{
		public static readonly string mVersion = Application.version;
		public static readonly string mBuildingTime = _ReadSetting("build_time");
		public static readonly string mLastCommitTime = _ReadSetting("commit_time");

		private static string _ReadSetting(string key)
		{
			TextAsset settings = Resources.Load("Fenbetix/buildsetting") as TextAsset;
			if (settings == null)
				return string.Empty;

			using (StringReader reader = new StringReader(settings.text))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					int split = line.IndexOf('=');
					if (split > 0 && line.Substring(0, split).Trim() == key)
						return line.Substring(split + 1).Trim();
				}
			}
			return string.Empty;
		}
	}
}
