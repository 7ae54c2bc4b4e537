/*
 * Loads common assets ahead of time. Prepare starts the flag effect download once, and
 * GetGameobject returns the loaded prefab by key.
 */
using System.Collections.Generic;

using UnityEngine;

using Protocol;

public class CPredownloadedManager : NrTSingleton<CPredownloadedManager>
{
    private Dictionary<E_COMMONASSET, CAssetEntity> m_dicAsset;
    private bool m_isDownloaded;

    private CPredownloadedManager()
    {
        m_dicAsset = new Dictionary<E_COMMONASSET, CAssetEntity>();
    }

    public void Clear()
    {
    }

    void StartPredown()
    {
        // The flag stops a second Prepare from adding the same key again, which Dictionary.Add
        // would reject with an exception.
        if (!m_isDownloaded)
        {
            CAssetEntity _UniqueAsset = new CAssetEntity(E_COMMONASSET.COMMON_FLAG, "BUNDLE/EffectUnit/user_flag");
            m_dicAsset.Add(E_COMMONASSET.COMMON_FLAG, _UniqueAsset);

            m_isDownloaded = true;
        }
    }

    public void Prepare()
    {
        StartPredown();
    }

    public GameObject GetGameobject(E_COMMONASSET e_AssetKey)
    {
        GameObject gobject = null;

        // Returns null for keys that were never prepared, and also, through GetGameObject, for
        // assets whose download has not finished.
        if(m_dicAsset.ContainsKey(e_AssetKey) == false)
        {          
            TsLog.LogWarning("DevComment2012/5/10/ : Is Not Downloaded Asset {0}", e_AssetKey);
            return gobject;
        }

        gobject = m_dicAsset[e_AssetKey].GetGameObject();
        return gobject;
    }
}
