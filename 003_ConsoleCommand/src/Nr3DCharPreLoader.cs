/// <summary>
/// Loads ahead the models of the characters the server says are in the dungeon section, into
/// the group of monster bundles (the player's models have a group of their own).
/// </summary>
public class Nr3DCharPreLoader : NrTSingleton<Nr3DCharPreLoader>
{
	public static readonly string MonarchBundleStackName = "MonarchBundleStack";
	public static readonly string MobBundleStackName = "MobBundleStack";

	private Nr3DCharPreLoader()
	{
	}

	public void RequestPreLoad(int[] charKindList)
	{
		foreach (int charKind in charKindList)
		{
			if (charKind <= 0)
				continue;

			CHARKIND_INFO info = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(charKind);
			if (info == null || string.IsNullOrEmpty(info.MONSTER_BUNDLE_PATH))
				continue;

			TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle("BUNDLE/" + info.MONSTER_BUNDLE_PATH + TsBundle.Option.extAsset, MobBundleStackName);
			item.SetItemType(TsBundle.ItemType.ASSETBUNDLE);
			TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.NORMAL);
		}
	}
}
