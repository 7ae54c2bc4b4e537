/*
 * Keeps one CUniqueAsset per asset type, created on first use by either SetDirectoryPath or
 * Asset_Play, and forwards play and disable calls to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUniqueAsset_Manager : NrTSingleton<CUniqueAsset_Manager>
{
    public Dictionary<E_UNIQUEASSET, CUniqueAsset> m_dicUniqueAsset;

    private CUniqueAsset_Manager()
    {
        m_dicUniqueAsset = new Dictionary<E_UNIQUEASSET, CUniqueAsset>();
    }

    public void Clear()
    {
    }
    
    /// <summary>
    /// The path is read each time a download is requested. Setting it before the first Asset_Play
    /// makes the first download use it; later changes affect only downloads not yet requested.
    /// </summary>
    public void SetDirectoryPath(E_UNIQUEASSET e_AssetKey, string _path)
    {
        if (m_dicUniqueAsset.ContainsKey(e_AssetKey) == false)
        {
            CUniqueAsset _UniqueAsset = new CUniqueAsset(e_AssetKey);
            m_dicUniqueAsset.Add(e_AssetKey, _UniqueAsset);

            m_dicUniqueAsset[e_AssetKey].SetDirectoryPath(_path);
        }
        else
        {
            m_dicUniqueAsset[e_AssetKey].SetDirectoryPath(_path);
        }
    }

    public bool Asset_Play(E_UNIQUEASSET e_AssetKey, GameObject _gobAttachTarget, string Animation)
    {
        if (m_dicUniqueAsset.ContainsKey(e_AssetKey) == false)
        {
            CUniqueAsset _UniqueAsset = new CUniqueAsset(e_AssetKey);
            m_dicUniqueAsset.Add(e_AssetKey, _UniqueAsset);

            m_dicUniqueAsset[e_AssetKey].Asset_Play(_gobAttachTarget, Animation);
        }
        else
        {
            m_dicUniqueAsset[e_AssetKey].Asset_Play(_gobAttachTarget, Animation);
        }
        // Always returns true; a null target is rejected inside CUniqueAsset with a warning.
        return true;
    }

    public bool Asset_Disable(E_UNIQUEASSET e_AssetKey)
    {
        if (m_dicUniqueAsset.ContainsKey(e_AssetKey))
        {
            m_dicUniqueAsset[e_AssetKey].Asset_Disable();
        }
        // Unknown keys are ignored, and the method still returns true.
        return true;
    }
}
