using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace TsBundle
{
	/// <summary>
	/// Reads the bundles of a pre-download list (a text file beside the data folder, one bundle
	/// path a line, as UsingAssetRecorder writes it) ahead of use into the group kept across
	/// stages, one after another with Delay seconds between them, halting while Pause is set.
	/// A bundle counts as cached once it has been read.
	/// </summary>
	public static class PreDownloader
	{
		public delegate void DownlaodToComplete(string listFileName, float cachedRate);
		public delegate void CachingReport(string listFileName, float cachedRate, StringBuilder reportLogText);

		public static bool Pause = false;
		public static float Delay = 0f;

		/// <summary>Per requested list: how many of its bundles have been read and how many it has.</summary>
		private static Dictionary<string, int[]> s_Progress = new Dictionary<string, int[]>();

		public static string GetListFilePath(string listFileName)
		{
			return string.Format("{0}/../{1}.txt", Application.dataPath, listFileName);
		}

		/// <summary>Starts reading the list's bundles; false when the list can't be read.</summary>
		public static bool Request(string listFileName, DownlaodToComplete callback)
		{
			List<string> paths = _ReadList(listFileName);
			if (paths == null)
				return false;

			int[] progress = new int[] { 0, paths.Count };
			s_Progress[listFileName] = progress;
			TsImmortal.bundleService.StartCoroutine(_Download(listFileName, paths, progress, callback));
			return true;
		}

		/// <summary>The share (0..1) of the list read by its request; -1 for a list never requested.</summary>
		public static float GetProgress(string listFileName)
		{
			int[] progress;
			if (!s_Progress.TryGetValue(listFileName, out progress))
				return -1f;
			return (progress[1] == 0) ? 1f : (float)progress[0] / progress[1];
		}

		/// <summary>Reports the cached share of the list; bListAll puts every bundle in the text, marked cached or not.</summary>
		public static void IsCached(string listFileName, bool bListAll, CachingReport report)
		{
			_Report(listFileName, bListAll, true, report);
		}

		/// <summary>Reports the cached share of the list and the bundles of it not cached yet.</summary>
		public static void ReportNoCached(string listFileName, CachingReport report)
		{
			_Report(listFileName, true, false, report);
		}

		private static void _Report(string listFileName, bool bListFiles, bool bListCached, CachingReport report)
		{
			List<string> paths = _ReadList(listFileName);
			if (paths == null)
				paths = new List<string>();

			StringBuilder fileListText = new StringBuilder();
			int cached = 0;
			foreach (string path in paths)
			{
				bool isCached = _IsCached(path);
				if (isCached)
					++cached;
				if (bListFiles && (bListCached || !isCached))
					fileListText.AppendFormat("{0} {1}\r\n", isCached ? "O" : "X", path);
			}

			if (report != null)
				report(listFileName, _Rate(cached, paths.Count), fileListText);
		}

		private static IEnumerator _Download(string listFileName, List<string> paths, int[] progress, DownlaodToComplete callback)
		{
			foreach (string path in paths)
			{
				while (Pause)
					yield return null;

				WWWItem item = Holder.TryGetOrCreateBundle(path, Option.IndependentFromStageStackName);
				if (!item.isSuccess)
				{
					item.SetCallback(null, null);
					TsImmortal.bundleService.RequestDownloadCoroutine(item, DownGroup.NORMAL);
					while (!item.isCompleteAsyncOp)
						yield return null;
				}
				++progress[0];

				if (Delay > 0f)
					yield return new WaitForSeconds(Delay);
			}

			if (callback != null)
			{
				int cached = 0;
				foreach (string path in paths)
				{
					if (_IsCached(path))
						++cached;
				}
				callback(listFileName, _Rate(cached, paths.Count));
			}
		}

		private static bool _IsCached(string path)
		{
			WWWItem item = Holder.Find(path);
			return item != null && item.isSuccess;
		}

		private static float _Rate(int cached, int count)
		{
			return (count == 0) ? 1f : (float)cached / count;
		}

		private static List<string> _ReadList(string listFileName)
		{
			string filePath = GetListFilePath(listFileName);
			if (!File.Exists(filePath))
			{
				TsLog.LogWarning("[PreDownload] no list \"{0}\"", filePath);
				return null;
			}

			List<string> paths = new List<string>();
			foreach (string line in File.ReadAllLines(filePath))
			{
				string path = line.Trim();
				if (path.Length > 0)
					paths.Add(path);
			}
			return paths;
		}
	}
}
