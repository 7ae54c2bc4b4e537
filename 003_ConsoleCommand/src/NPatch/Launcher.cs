/*
 * Launcher drives one patch run as a Unity coroutine and reports progress only through _status,
 * which callers poll each frame. It fills the FinalPatchList singleton from the downloaded list,
 * compares that list's Version with LocalVersion from PlayerPrefs, and writes the new version back
 * only after every needed file is installed. The run must be stepped to its end, since version,
 * status and files change between yields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NPatch
{
	/// <summary>
	/// Brings the local data folder up to the CDN's final patch list: reads the list, compares its
	/// version with the one the last patch left, checks which files are missing or differ in size,
	/// downloads them (the PREPATCH pack first, LANG files only of the chosen language) and writes
	/// them into the data folder. Run is stepped once a frame; _status tells how far it is and how
	/// it ended.
	/// </summary>
	public class Launcher : NrTSingleton<Launcher>
	{
		/// <summary>
		/// Status is replaced with a new object at each Run, so a reader should fetch _status again
		/// rather than keep an old reference.
		/// </summary>
		public class Status
		{
			public NPATCHSTAGE stage = NPATCHSTAGE.DEFAULT;
			public TASKTYPE task = TASKTYPE.NONE;
			public ERRORLEVEL error = ERRORLEVEL.NOERROR;
			public string fileName = string.Empty;
			public float fileProgress = 0f;
			public float totalProgress = 0f;
			public int fileCount = 0;
			public string totalStatus = string.Empty;
		}

		/// <summary>The version the last finished patch brought the data folder to.</summary>
		public const string PREFS_VERSION = "NPatch_Version";

		public Status _status = new Status();

		private Launcher()
		{
		}

		public static int LocalVersion
		{
			// The value is 0 before any patch has finished, so a list whose version is also 0
			// counts as already final.
			get { return PlayerPrefs.GetInt(PREFS_VERSION, 0); }
		}

		public IEnumerator Run(string cdnUrl, string localRoot, string langCode)
		{
			// A fresh Status keeps the error and progress of an earlier run from showing in this
			// one.
			_status = new Status();
			_status.stage = NPATCHSTAGE.READYTASK;
			_SetTotal(0f);

			if (string.IsNullOrEmpty(cdnUrl) || string.IsNullOrEmpty(localRoot))
			{
				_End(ERRORLEVEL.ERR_INPUTERROR);
				yield break;
			}

			WWW listWWW = new WWW(cdnUrl.TrimEnd('/') + "/" + FinalPatchList.FILE_NAME);
			while (!listWWW.isDone)
				yield return null;

			if (!string.IsNullOrEmpty(listWWW.error))
			{
				TsLog.LogWarning("NPatch.Launcher: no patch list at {0} ({1})", listWWW.url, listWWW.error);
				_End(ERRORLEVEL.ERR_LOADPATCHLIST);
				yield break;
			}
			if (!FinalPatchList.Instance.Parse(listWWW.text))
			{
				_End(ERRORLEVEL.ERR_URLFILE);
				yield break;
			}

			_status.stage = NPATCHSTAGE.CHECKTASK;
			_status.task = TASKTYPE.CHECKFILE;
			// The stored version only rises at the end of a full run, so an interrupted run checks
			// every file again next time.
			if (LocalVersion >= FinalPatchList.Instance.Version)
			{
				_SetTotal(1f);
				_End(ERRORLEVEL.ALREADYFINALVERSION);
				yield break;
			}

			List<FinalPatchList.PatchFile> needed = new List<FinalPatchList.PatchFile>();
			long totalSize = 0;
			foreach (FinalPatchList.PatchFile file in FinalPatchList.Instance.Files)
			{
				if (file.pack == PACKTYPE.LANG && !file.path.StartsWith(langCode + "/"))
					continue;

				FileInfo local = new FileInfo(Path.Combine(localRoot, file.path));
				// Only existence and byte length are compared, so a local file of the listed size
				// is kept whatever its content.
				if (local.Exists && local.Length == file.size)
					continue;

				// Each PREPATCH file is inserted at the front, so several of them run in reverse
				// list order, but all before the other files.
				if (file.pack == PACKTYPE.PREPATCH)
					needed.Insert(0, file);
				else
					needed.Add(file);
				totalSize += file.size;
			}
			_status.fileCount = needed.Count;
			// Yielding here lets the UI show fileCount before the first download starts.
			yield return null;

			long doneSize = 0;
			foreach (FinalPatchList.PatchFile file in needed)
			{
				_status.stage = (file.pack == PACKTYPE.PREPATCH) ? NPATCHSTAGE.STARTPRETASK : NPATCHSTAGE.RUNNINGTASK;
				_status.task = TASKTYPE.DOWNLOAD;
				_status.fileName = file.path;
				_status.fileProgress = 0f;

				WWW fileWWW = new WWW(cdnUrl.TrimEnd('/') + "/" + file.path);
				while (!fileWWW.isDone)
				{
					_status.fileProgress = fileWWW.progress;
					yield return null;
				}

				if (!string.IsNullOrEmpty(fileWWW.error))
				{
					_End(ERRORLEVEL.ERR_NETWORKEXCEPTION);
					yield break;
				}
				byte[] bytes = fileWWW.bytes;
				if (bytes.Length != file.size)
				{
					_End(ERRORLEVEL.ERR_FILEVERIFY);
					yield break;
				}

				_status.task = TASKTYPE.INSTALL;
				try
				{
					string target = Path.Combine(localRoot, file.path);
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.WriteAllBytes(target, bytes);
				}
				catch (IOException e)
				{
					TsLog.LogError("NPatch.Launcher: {0} not installed ({1})", file.path, e.Message);
					_End(ERRORLEVEL.ERR_INSTALLFAILED);
					yield break;
				}

				doneSize += file.size;
				_status.fileProgress = 1f;
				// For example, 30 of 120 bytes gives 0.25, shown as "Patch 25% Complete...". When
				// all needed files list size 0, progress is reported as 1.
				_SetTotal((totalSize > 0) ? (float)doneSize / totalSize : 1f);
				yield return null;
			}

			_status.stage = NPATCHSTAGE.ENDALLTASK;
			PlayerPrefs.SetInt(PREFS_VERSION, FinalPatchList.Instance.Version);
			PlayerPrefs.Save();
			_SetTotal(1f);
			_End(ERRORLEVEL.SUCCESS);
		}

		private void _SetTotal(float progress)
		{
			_status.totalProgress = progress;
			// The cast truncates, so 0.999 shows as 99%.
			_status.totalStatus = string.Format("Patch {0}% Complete...", (int)(progress * 100f));
		}

		/// <summary>
		/// Every failure path yields break right after this, so ENDNPATCH with an error is the last
		/// state the caller sees.
		/// </summary>
		private void _End(ERRORLEVEL error)
		{
			_status.error = error;
			_status.stage = NPATCHSTAGE.ENDNPATCH;
			_status.task = TASKTYPE.NONE;
		}
	}
}
