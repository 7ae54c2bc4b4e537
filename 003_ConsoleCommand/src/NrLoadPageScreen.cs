using Teldetec.Framework.Stage;

/// <summary>
/// The loading screen's state while a stage loads: whether it shows, the main step reached, and
/// the progress of the loading items (each task adds its items before it starts and advances the
/// progress as it finishes them).
/// </summary>
public static class NrLoadPageScreen
{
	/// <summary>The first load after login; cleared once the first territory is shown.</summary>
	public static bool isFirstLoading = true;

	/// <summary>Login goes straight into the last avatar played.</summary>
	public static bool LoginLatestAvatar = false;

	private static bool s_bShow = false;
	private static bool s_bCaptureShot = false;
	private static int s_iMainStep = 0;
	private static int s_iItemCnt = 0;
	private static float s_fItemDone = 0f;
	private static float s_fLogicProgress = 0f;
	private static Scene.Type s_eFromScene = Scene.Type.None;
	private static Scene.Type s_eToScene = Scene.Type.None;

	public static bool IsShow()
	{
		return s_bShow;
	}

	public static void ShowHideLoadingImg(bool bShow)
	{
		s_bShow = bShow;
	}

	/// <summary>A new load from one scene to the next: the step and item counts start over.</summary>
	public static void DecideLoadingType(Scene.Type fromScene, Scene.Type toScene)
	{
		s_eFromScene = fromScene;
		s_eToScene = toScene;
		s_iMainStep = 0;
		s_iItemCnt = 0;
		s_fItemDone = 0f;
		TsLog.Log("NrLoadPageScreen {0} -> {1} (first loading {2})", fromScene, toScene, isFirstLoading);
	}

	/// <summary>The screen of the scene being left is kept as the loading picture.</summary>
	public static void PrepareCaptureShot()
	{
		s_bCaptureShot = true;
	}

	public static void StepUpMain(int step)
	{
		s_iMainStep += step;
	}

	public static void AddLoadingItemCnt(int count)
	{
		s_iItemCnt += count;
	}

	public static void IncreaseProgress(float done)
	{
		s_fItemDone += done;
		if (s_fItemDone > s_iItemCnt)
			s_fItemDone = s_iItemCnt;
		s_fLogicProgress = (s_iItemCnt > 0) ? s_fItemDone / s_iItemCnt : 1f;
	}

	/// <summary>Sets the progress (0 to 1) of the current load; 0 starts the count of items over.</summary>
	public static void SetLogicProgress(float progress)
	{
		if (progress <= 0f)
		{
			s_iItemCnt = 0;
			s_fItemDone = 0f;
		}
		s_fLogicProgress = progress;
	}
}
