/*
 * Holds the per-form and per-instance records behind EffectLayerMgr and performs the actual layer
 * changes. FormEffectInfo maps form instance ids to FormEachEffectInfo, which maps effect ids to
 * FormSaveEffectInfo; each call walks down this chain and stops quietly at any missing level. Only
 * FormSaveEffectInfo touches Unity objects: hiding assigns TsLayer.HIDE and showing assigns the
 * stored originLayer. Records are created lazily on add, and a duplicate id never overwrites an
 * existing record.
 */
using System.Collections.Generic;
using UnityDefine;
using UnityEngine;

public class FormEffectInfo
{
    public G_ID formId;
    /// <summary>
    /// Keyed by form instance id; an instance is added when the first effect is registered for it.
    /// </summary>
    public Dictionary<int, FormEachEffectInfo> eachEffectDic = new Dictionary<int, FormEachEffectInfo>();

    public FormEffectInfo()
    {
    }

    public void Init(G_ID _formId)
    {
        formId = _formId;
    }

    /// <summary>
    /// Does nothing when the instance already exists, so callers may call it without checking
    /// first.
    /// </summary>
    public void AddFormEachEffectInfo(int _formCreateId)
    {
        FormEachEffectInfo eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
        if(eachEffectInfo == null)
        {
            eachEffectInfo = new FormEachEffectInfo();
            eachEffectInfo.Init(_formCreateId, formId);
            eachEffectDic.Add(_formCreateId, eachEffectInfo);
        }
    }

    public void RemoveFormEachEffectInfo(int _formCreateId)
    {
        FormEachEffectInfo eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
        if(eachEffectInfo != null)
        {
            eachEffectDic.Remove(_formCreateId);
        }
    }

    public FormEachEffectInfo GetFromEachEffectInfo(int _formCreateId)
    {
        FormEachEffectInfo returnValue = null;
        if(eachEffectDic.TryGetValue(_formCreateId, out returnValue))
        {
            return returnValue;
        }
        return null;
    }

    /// <summary>
    /// Lazily creates the instance record and looks it up again, so eachEffectInfo is never null
    /// when the call is forwarded.
    /// </summary>
    public void AddFormSaveEffectInfo(int _formCreateId, long _effectCreateId, int _originLayer, GameObject _baseEffect)
    {
        FormEachEffectInfo eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
        if(eachEffectInfo == null)
        {
            AddFormEachEffectInfo(_formCreateId);
            eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
        }
        eachEffectInfo.AddFormSaveEffectInfo(_effectCreateId, _originLayer, _baseEffect);
    }

    public void RemoveSaveEffectInfo(int _formCreateId, long _effectCreateId)
    {
        FormEachEffectInfo eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
        if(eachEffectInfo != null)
        {
            eachEffectInfo.RemoveFormSaveEffectInfo(_effectCreateId);
        }
    }

    /// <summary>
    /// Only replaces the remembered layer of an existing effect; unknown instance or effect ids are
    /// ignored.
    /// </summary>
    public void UpdateOriginLayer(int _formCreateId, long _effectCreateId, int _originLayer, bool _isApply = false)
    {
        FormEachEffectInfo eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
        if(eachEffectInfo != null)
        {
            eachEffectInfo.SetOriginLayer(_effectCreateId, _originLayer, _isApply);
        }
    }

    public void ShowEffect(int _formCreateId, long _effectCreateId)
    {
        FormEachEffectInfo eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
        if(eachEffectInfo != null)
        {
            eachEffectInfo.ShowEffect(_effectCreateId);
        }
    }

    /// <summary>
    /// A negative instance id means every instance of this form, and EffectLayerMgr passes -1 for
    /// that. A non-negative id targets only that instance, if it is present.
    /// </summary>
    public void SetAllEffectVisible(int _formCreateId, bool _isShow)
    {
        if(_formCreateId < 0)
        {
            FormEachEffectInfo eachEffectInfo = null;
            for(Dictionary<int, FormEachEffectInfo>.ValueCollection.Enumerator iter = eachEffectDic.Values.GetEnumerator(); iter.MoveNext(); )
            {
                eachEffectInfo = iter.Current;
                eachEffectInfo.SetAllEffectVisible(_isShow);
            }
        }
        else
        {
            FormEachEffectInfo eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
            if(eachEffectInfo != null)
            {
                eachEffectInfo.SetAllEffectVisible(_isShow);
            }
        }
    }

    /// <summary>
    /// Works like the negative-id case with one exclusion: the instance matching _formCreateId is
    /// left unchanged. An id that matches no instance means every instance changes.
    /// </summary>
    public void SetAllEffectVisible_OtherForm(int _formCreateId, bool _isShow)
    {
        FormEachEffectInfo eachEffectInfo = null;
        for(Dictionary<int, FormEachEffectInfo>.ValueCollection.Enumerator iter = eachEffectDic.Values.GetEnumerator(); iter.MoveNext(); )
        {
            eachEffectInfo = iter.Current;
            if(eachEffectInfo.formCreatedId != _formCreateId)
            {
                eachEffectInfo.SetAllEffectVisible(_isShow);
            }
        }
    }

    public void HideEffect(int _formCreateId, long _effectCreateId)
    {
        FormEachEffectInfo eachEffectInfo = GetFromEachEffectInfo(_formCreateId);
        if(eachEffectInfo != null)
        {
            eachEffectInfo.HideEffect(_effectCreateId);
        }
    }
}

public class FormEachEffectInfo
{
    public int formCreatedId;
    public G_ID formId;
    /// <summary>
    /// Keyed by effect id; the first registration for an id wins.
    /// </summary>
    public Dictionary<long, FormSaveEffectInfo> saveEffectDic = new Dictionary<long, FormSaveEffectInfo>();

    public FormEachEffectInfo()
    {
    }

    public void Init(int _formCreateId, G_ID _formId)
    {
        formCreatedId = _formCreateId;
        formId = _formId;
    }

    /// <summary>
    /// The record takes this instance's formId, not a value from the caller.
    /// </summary>
    public void AddFormSaveEffectInfo(long _effectCreateId, int _originLayer, GameObject _baseEffect)
    {
        FormSaveEffectInfo saveEffectInfo = GetSaveEffectInfo(_effectCreateId);
        if(saveEffectInfo == null)
        {
            saveEffectInfo = new FormSaveEffectInfo();
            saveEffectInfo.Init(_effectCreateId, formId, _originLayer, _baseEffect);
            saveEffectDic.Add(_effectCreateId, saveEffectInfo);
        }
    }

    /// <summary>
    /// Returns whether a record was removed; the GameObject keeps whatever layer it has now.
    /// </summary>
    public bool RemoveFormSaveEffectInfo(long _effectCreateId)
    {
        FormSaveEffectInfo saveEffectInfo = GetSaveEffectInfo(_effectCreateId);
        if(saveEffectInfo == null)
        {
            return false;
        }
        saveEffectDic.Remove(_effectCreateId);
        return true;
    }

    public void SetOriginLayer(long _effectCreateId, int _originLayer, bool _isApply = false)
    {
        FormSaveEffectInfo saveEffectInfo = GetSaveEffectInfo(_effectCreateId);
        if(saveEffectInfo != null)
        {
            saveEffectInfo.SetOriginLayer(_originLayer, _isApply);
        }
    }

    /// <summary>
    /// The int id is widened to long for the lookup, so it reaches the same records as the
    /// long-based methods.
    /// </summary>
    public void SetLayer(int _effectCreateId, int _layer)
    {
        FormSaveEffectInfo saveEffectInfo = GetSaveEffectInfo(_effectCreateId);
        if(saveEffectInfo != null)
        {
            saveEffectInfo.SetLayer(_layer);
        }
    }

    public FormSaveEffectInfo GetSaveEffectInfo(long _effectCreateId)
    {
        FormSaveEffectInfo returnValue = null;
        if(saveEffectDic.TryGetValue(_effectCreateId, out returnValue))
        {
            return returnValue;
        }
        return null;
    }

    public void ShowEffect(long _effectCreateId)
    {
        FormSaveEffectInfo saveEffectInfo = GetSaveEffectInfo(_effectCreateId);
        if(saveEffectInfo != null)
        {
            saveEffectInfo.ShowEffect();
        }
    }

    /// <summary>
    /// Runs on each effect: true restores each effect's own originLayer, false moves each one to
    /// the hide layer.
    /// </summary>
    public void SetAllEffectVisible(bool _isShow)
    {
        FormSaveEffectInfo saveEffectInfo = null;
        for(Dictionary<long, FormSaveEffectInfo>.ValueCollection.Enumerator iter = saveEffectDic.Values.GetEnumerator(); iter.MoveNext(); )
        {
            saveEffectInfo = iter.Current;
            if(_isShow)
            {
                saveEffectInfo.ShowEffect();
            }
            else
            {
                saveEffectInfo.HideEffect();
            }
        }
    }

    public void HideEffect(long _effectCreateId)
    {
        FormSaveEffectInfo saveEffectInfo = GetSaveEffectInfo(_effectCreateId);
        if(saveEffectInfo != null)
        {
            saveEffectInfo.HideEffect();
        }
    }
}

/// <summary>
/// Remembers one effect object and the layer it should return to when shown.
/// </summary>
public class FormSaveEffectInfo
{
    public long effectCreatedId;
    public G_ID formId;
    /// <summary>
    /// The layer that ShowEffect restores; HideEffect leaves it unchanged, so hiding and then
    /// showing returns the object to this value.
    /// </summary>
    public int originLayer;
    public GameObject baseEffect;

    public FormSaveEffectInfo()
    {
    }

    public void Init(long _effectCreateId, G_ID _formId, int _originLayer, GameObject _baseEffect)
    {
        effectCreatedId = _effectCreateId;
        formId = _formId;

        originLayer = _originLayer;
        baseEffect = _baseEffect;
    }

    /// <summary>
    /// Updating the value alone does not move the object; _isApply shows the effect at once with
    /// the new layer.
    /// </summary>
    public void SetOriginLayer(int _originLayer, bool _isApply = false)
    {
        originLayer = _originLayer;
        if(_isApply)
        {
            ShowEffect();
        }
    }

    /// <summary>
    /// Unity's overloaded null check also treats a destroyed object as null, so a destroyed effect
    /// is skipped. Only the immediate parent's own GameObject gets the layer; the rest is passed to
    /// GameUtility.ChangeChildLayer with the effect's transform.
    /// </summary>
    public void SetLayer(int _layer)
    {
        if(baseEffect != null)
        {
            if(baseEffect.transform.parent != null)
            {
                baseEffect.transform.parent.gameObject.layer = _layer;
            }

            GameUtility.ChangeChildLayer(baseEffect.transform, _layer);
        }
    }

    public void HideEffect()
    {
        SetLayer((int)TsLayer.HIDE);
    }

    public void ShowEffect()
    {
        SetLayer(originLayer);
    }
}
