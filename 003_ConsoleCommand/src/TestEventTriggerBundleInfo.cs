/*
 * Tracks the download of one asset bundle, named by a key and URL. CreateBundle requests the
 * download. The callback always sets m_DownComplete, and sets m_LoadComplete only when the result
 * can be used as an asset bundle, so callers poll the two flags.
 */
using UnityEngine;
using TsBundle;


public class TestEventTriggerBundleInfo
{
    public string m_Key;
    public string m_URL;

    public bool m_DownComplete = false;
    public bool m_LoadComplete = false;

    public TestEventTriggerBundleInfo(string key, string url)
    {
        m_Key = key;
        m_URL = url;
    }

    /// <summary>
    /// Compares with ordinal string equality; a null key matches only a null m_Key.
    /// </summary>
    public bool IsKey(string key)
    {
        if (m_Key == key)
        {
            return true;
        }
        return false;
    }

    public void CreateBundle()
    {        
        WWWItem wItem = null;

        if (wItem == null)
        {
            wItem = Holder.TryGetOrCreateBundle(m_URL);
            wItem = Holder.TryGetOrCreateBundle(m_URL);
            wItem.SetItemType(ItemType.AssetBundle);
            wItem.SetCallback(new PostProcPerItem(_OnCompleteDownload), null);
            TsImmortal.bundleService.RequestDownloadCoroutine(wItem, DownGroup.Default, isProgressive: false);
        }
    }

    void _OnCompleteDownload(IDownloadedItem wItem, object obj)
    {
        if (wItem.canAccessAssetBundle)
        {
            m_LoadComplete = true;
        }
        m_DownComplete = true;
    }
}
