/// <summary>
/// Where the asset bundles come from: the root the bundle loader (TsBundle.Option) has for the
/// protocol in use, the local data folder or the web address NrGlobalReference set. IsLoad tells
/// whether that root is known, so that bundle-reading work (a game drama) can start.
/// </summary>
public class AssetBundleURLInfo : NrTSingleton<AssetBundleURLInfo>
{
	private AssetBundleURLInfo()
	{
	}

	public bool IsLoad
	{
		get { return !string.IsNullOrEmpty(TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.None)); }
	}
}
