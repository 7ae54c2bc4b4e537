/*
 * Holds one effect prefab that is fetched from a bundle. The constructor queues the download at
 * once and passes the entity itself as the callback state. When the callback receives a GameObject
 * main asset, it stores it for GetGameObject to return. Until then, GetGameObject returns null, so
 * callers must handle a missing asset.
 */
using UnityEngine;

public class CAssetEntity
{
    private string m_FullPath = string.Empty;
    private GameObject m_gobAsset;
    private E_COMMONASSET m_eAssetType;

    public CAssetEntity(E_COMMONASSET _eAssetType, string _FullPath)
    {
        m_eAssetType = _eAssetType;
        m_FullPath = _FullPath;

        // The download starts during construction, so a new entity exists but holds no GameObject
        // until the callback has run.
        RequestDownload(_OnDownloaded, m_FullPath, this);
    }

    public GameObject GetGameObject()
    {
        return m_gobAsset;
    }

    public void RequestDownload(TsBundle.PostProcPerItem callbackDelegate, string FullPath, object obj)
    {
        // The bundle key is the given path with the bundle extension appended, and it is placed in
        // the UI bundle stack.
        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(FullPath + TsBundle.Option.extAsset, UIMgr.UI_BundleStackName);
        wItem.SetItemType(TsBundle.ItemType.Effect);
        wItem.SetCallback(callbackDelegate, obj);
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
    }

    private void _OnDownloaded(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (null == obj)
        {
            TsLog.LogWarning("DevComment2011/9/7/ : obj");
            return;
        }

        CAssetEntity generalInfo = obj as CAssetEntity;
        if (null == generalInfo)
        {
            TsLog.LogWarning("DevComment2011/9/7/ : null == _UniqueAsset");
        }

        if (null == wItem.mainAsset)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
            return;
        }

        if (wItem.mainAsset is GameObject)
        {
            m_gobAsset = wItem.mainAsset as GameObject;
            // The bundle is unloaded only after the prefab reference has been stored in
            // m_gobAsset.
            wItem.SafeBundleUnload(false);
        }
    }

    private void TypeSet()
    {
        switch (m_eAssetType)
        {
            case E_COMMONASSET.COMMON_FLAG:
                {

                }
                break;
        }
    }
}
