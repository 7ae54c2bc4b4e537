using System.Text;

/// <summary>The files fetched for web pages: the items of TsBundle's web file group.</summary>
public static class WebFileCache
{
	public static string GetDebugString()
	{
		StringBuilder sb = new StringBuilder();
		foreach (TsBundle.WWWItem item in TsBundle.Holder.GetGroup(TsBundle.Helper.WebFileBundleStackName))
			sb.Append(item).Append("\n");
		return sb.ToString();
	}
}
