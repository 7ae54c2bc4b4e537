/*
 * Plays one effect asset type on a target object. Asset_Play records the target and animation and
 * destroys earlier instances. It then either instantiates the cached prefab at once or downloads
 * the prefab and instantiates it in the callback. Each instance sits at the target's origin with
 * its named animation looping, and it is tracked in m_listActiveGob so Asset_Disable can destroy
 * it. The bundle file name is the enum value's name in lower case, under a directory that can be
 * changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CUniqueAsset
{
    private string m_strUniqueAssetfileDirectoryPath = "EffectUnit/";

	private GameObject m_gobAsset;
    private GameObject m_parentObj;
	private string m_CurrentAnimation;
    private E_UNIQUEASSET m_eAssetType;

    private List<GameObject> m_listActiveGob;

	public CUniqueAsset(E_UNIQUEASSET e_UniqueAsset) 
    {
        m_strUniqueAssetfileDirectoryPath = "EffectUnit/";
        m_eAssetType = e_UniqueAsset;
        m_listActiveGob = new List<GameObject>();
	}

    public void SetDirectoryPath(string _path)
    {
        m_strUniqueAssetfileDirectoryPath = _path;
    }

    public void RequestDownload(TsBundle.PostProcPerItem callbackDelegate, object obj)
    {
        // For example, FISHERMAN_001 with the default directory gives
        // BUNDLE/EffectUnit/fisherman_001 plus the bundle extension.
        string fileName = m_eAssetType.ToString().ToLower();
        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle("BUNDLE/" + m_strUniqueAssetfileDirectoryPath + fileName + TsBundle.Option.extAsset);
        wItem.SetItemType(TsBundle.ItemType.Effect);
        wItem.SetCallback(callbackDelegate, obj);
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
    }

    public void Set_Parent(GameObject _parent)
    {
        m_parentObj = _parent;
    }

    public void Asset_Play(GameObject _Target, string _Animation)
    {
        if(null == _Target)
        {
            TsLog.LogWarning("DevComment2011/11/25/ TargetInfo is Null");
            return;
        }

        m_parentObj = _Target;
        m_CurrentAnimation = _Animation;

        // Earlier instances are destroyed first, so only the newest play stays visible.
        Asset_Disable();

        if (m_gobAsset)
        {
            // With the prefab cached, the instance appears now. Otherwise it appears when the
            // download callback runs, using the target and animation stored above.
            ActivateAsset(this);
        }
        else
        {
            RequestDownload(_OnDownloaded, this);
        }
    }

    public void Asset_Disable()
    {
        foreach (GameObject gameobj in m_listActiveGob)
        {
            Object.Destroy(gameobj);
        }
    }

    void ActivateAsset(CUniqueAsset _UniqueAsset)
    {
        if (null == _UniqueAsset) return;
        if (null == _UniqueAsset.m_parentObj) return;
        // A missing state, target or prefab skips instantiation without a warning.
        if (null == _UniqueAsset.m_gobAsset) return;

        GameObject gobject = (GameObject)Object.Instantiate(_UniqueAsset.m_gobAsset, Vector3.zero, Quaternion.identity);

        gobject.transform.parent = _UniqueAsset.m_parentObj.transform;
        gobject.transform.localPosition = Vector3.zero;

        if (_UniqueAsset.m_eAssetType == E_UNIQUEASSET.FISHERMAN_001)
            gobject.transform.localRotation = Quaternion.AngleAxis(0, new Vector3(0, 1, 0));

        TsAnimationEventConnector aeconnector = gobject.GetComponent<TsAnimationEventConnector>();
        // Ensures the instance carries an animation event connector, adding one when the prefab
        // lacks it.
        if(null == aeconnector) aeconnector = gobject.AddComponent<TsAnimationEventConnector>();

        // The named clip's state is looked up on the instance's Animation component and, when
        // found, set to loop and played.
        AnimationState animationState = gobject.GetComponent<Animation>()[_UniqueAsset.m_CurrentAnimation];
        if (null == animationState)
            TsLog.LogWarning("DevComment2011/11/28/ : ActivateAsset::animationState is Null");
        else
        {
            animationState.wrapMode = WrapMode.Loop;
            gobject.GetComponent<Animation>().Play(_UniqueAsset.m_CurrentAnimation);
        }

        // The instance is tracked even if no animation played, so Asset_Disable still destroys it.
        m_listActiveGob.Add(gobject);
    }

    private void _OnDownloaded(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (null == obj)
        {
            TsLog.LogWarning("DevComment2011/9/7/ : obj");
            return;
        }

        CUniqueAsset _UniqueAsset = obj as CUniqueAsset;
        if (null == _UniqueAsset)
        {
            TsLog.LogWarning("DevComment2011/9/7/ : null == _UniqueAsset");
        }

        if (null == wItem.mainAsset)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }

        if (wItem.mainAsset is GameObject)
        {
            _UniqueAsset.m_gobAsset = wItem.mainAsset as GameObject;
            // The prefab is stored on the object passed as callback state, which is this instance
            // when the call comes from Asset_Play.
            wItem.unloadImmediate = true;
        }

        ActivateAsset(_UniqueAsset);
    }
}
