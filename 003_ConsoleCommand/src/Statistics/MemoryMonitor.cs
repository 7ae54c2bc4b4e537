using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Statistics
{
	/// <summary>
	/// Checks the memory in use every cycleTime minutes while it runs (the console's mem.monitor).
	/// When the average growth of the last ten checks passes growUpAllowedSize (MB) it shows a
	/// warning: the memory in use and the objects loaded since the last check. The cycle is kept
	/// for the next start of the game; a running monitor keeps the one it started with.
	/// </summary>
	public static class MemoryMonitor
	{
		public class Runner : MonoBehaviour
		{
			public IEnumerator Check(float cycleSeconds)
			{
				while (true)
				{
					yield return new WaitForSeconds(cycleSeconds);
					_Check();
				}
			}
		}

		private const string PREFS_CYCLE = "MemMonitor_CycleTime";
		private const int GROWTH_COUNT = 10;
		private const float MB = 1024f * 1024f;

		public static int growUpAllowedSize = 100;

		private static Runner s_Runner = null;
		private static float s_LastMB = -1f;
		private static List<float> s_Growths = new List<float>();
		private static string s_LastWarning = null;

		/// <summary>Minutes between two checks.</summary>
		public static int cycleTime
		{
			get { return PlayerPrefs.GetInt(PREFS_CYCLE, 5); }
			set
			{
				PlayerPrefs.SetInt(PREFS_CYCLE, value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>False when it runs already.</summary>
		public static bool Start()
		{
			if (s_Runner != null)
				return false;

			GameObject go = new GameObject("MemoryMonitor");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_Runner = go.AddComponent<Runner>();
			s_LastMB = -1f;
			s_Growths.Clear();
			s_Runner.StartCoroutine(s_Runner.Check(cycleTime * 60f));
			return true;
		}

		/// <summary>False when it does not run.</summary>
		public static bool Stop()
		{
			if (s_Runner == null)
				return false;

			UnityEngine.Object.Destroy(s_Runner.gameObject);
			s_Runner = null;
			return true;
		}

		/// <summary>Shows the latest warning again for the given seconds (on the console, where the stand-in draws).</summary>
		public static void Show(float seconds)
		{
			if (s_LastWarning == null)
			{
				Teldetec.Console.Print("[MemoryMonitor] no warning yet");
				return;
			}
			Teldetec.Console.Print("[MemoryMonitor] ({0} s)\n{1}", seconds, s_LastWarning);
		}

		private static void _Check()
		{
			float usedMB = GC.GetTotalMemory(false) / MB;
			string newly = MemoryCollection.Collect(MemoryCollection.Mode.NewlyLeakOnly);

			if (s_LastMB >= 0f)
			{
				s_Growths.Add(usedMB - s_LastMB);
				if (s_Growths.Count > GROWTH_COUNT)
					s_Growths.RemoveAt(0);
			}
			s_LastMB = usedMB;

			float sum = 0f;
			foreach (float growth in s_Growths)
				sum += growth;
			float average = (s_Growths.Count > 0) ? sum / s_Growths.Count : 0f;

			if (average > growUpAllowedSize)
			{
				s_LastWarning = string.Format("memory {0:F1} MB, average growth {1:F1} MB (allowed {2} MB)\n{3}", usedMB, average, growUpAllowedSize, newly);
				TsLog.LogWarning("[MemoryMonitor] {0}", s_LastWarning);
				Show(180f);
			}
		}
	}
}
