using System.Collections;

namespace StageHelper
{
	/// <summary>
	/// The gate of the characters' model loads: a stage shuts it while it changes scene and opens
	/// it once the map is in. A model load reports itself with BeginLoad/EndLoad, and WaitUntilDone
	/// waits until none is left.
	/// </summary>
	public static class CharLoadTask
	{
		private static bool s_bEnableLoad = true;
		private static int s_iLoading = 0;

		public static bool IsEnableLoad
		{
			get { return s_bEnableLoad; }
		}

		public static void SetEnableLoad(bool bEnable)
		{
			s_bEnableLoad = bEnable;
		}

		public static void BeginLoad()
		{
			++s_iLoading;
		}

		public static void EndLoad()
		{
			if (s_iLoading > 0)
				--s_iLoading;
		}

		public static IEnumerator WaitUntilDone()
		{
			yield return true;
			while (s_iLoading > 0)
				yield return true;
		}
	}
}
