using UnityEngine;

/// <summary>The debug window of the build's version and the screen (Main shows it with Escape in debug mode).</summary>
public static class NrVersionController
{
	private static readonly Rect s_Window = new Rect(10f, 10f, 360f, 110f);

	public static void OnVersion()
	{
		GUI.Box(s_Window, "Version");
		GUI.Label(new Rect(20f, 35f, 340f, 20f), string.Format("Version: {0}", BUILD.TKVersion.mVersion));
		GUI.Label(new Rect(20f, 55f, 340f, 20f), string.Format("Build: {0}  Commit: {1}", BUILD.TKVersion.mBuildingTime, BUILD.TKVersion.mLastCommitTime));
		GUI.Label(new Rect(20f, 75f, 340f, 20f), string.Format("Screen: {0} x {1}", Screen.width, Screen.height));
	}
}
