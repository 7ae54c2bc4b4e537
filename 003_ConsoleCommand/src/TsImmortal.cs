using UnityEngine;

/// <summary>
/// The game object that lives for the whole run (kept across scene loads by its TsImmortalMono),
/// and the bundle service that runs on it.
/// </summary>
public static class TsImmortal
{
	private static GameObject s_gameObject = null;
	private static TsBundle.BundleService s_bundleService = null;

	public static GameObject gameObject
	{
		get
		{
			if (s_gameObject == null)
			{
				s_gameObject = new GameObject("@TsImmortal");
				s_gameObject.AddComponent<TsImmortalMono>();
			}
			return s_gameObject;
		}
	}

	public static TsBundle.BundleService bundleService
	{
		get
		{
			GameObject go = gameObject;
			if (s_bundleService == null || s_bundleService.gameObject != go)
				s_bundleService = go.AddComponent<TsBundle.BundleService>();
			return s_bundleService;
		}
	}
}
