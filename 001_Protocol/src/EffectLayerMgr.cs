/*
 * Tracks effect GameObjects for each UI form so they can be hidden by moving them to a hide layer
 * and shown again by restoring their saved layer. Records form a tree in mFormEffectDic: form id,
 * then form instance id, then effect id. An effect must be registered with AddFromSaveEffectInfo
 * before show, hide, visibility or layer calls can reach it; those calls do nothing for unknown
 * ids. G_ID.NONE is rejected by every method except SetFormEffectVisiable_OtherForm, so NONE is
 * never stored as a key.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectLayerMgr : MonoBehaviour_Singleton<EffectLayerMgr>
{
    /// <summary>
    /// Keyed by form id; each value owns all instances and effects of that form, so removing a key
    /// drops every record under it.
    /// </summary>
    Dictionary<G_ID, FormEffectInfo> mFormEffectDic = new Dictionary<G_ID, FormEffectInfo>();

	public EffectLayerMgr()
	{
	}

    /// <summary>
    /// Creates the form entry on first use, then passes the call down; a repeated effect id in the
    /// same instance keeps its first layer and object.
    /// </summary>
    public void AddFromSaveEffectInfo(G_ID _formId, int _formCreateId, long _effectCreateId, int _layer, GameObject _baseEffect)
    {
        if(_formId == G_ID.NONE)
        {
            return;
        }

        FormEffectInfo formEffectInfo = null;
        if(mFormEffectDic.TryGetValue(_formId, out formEffectInfo) == false)
        {
            formEffectInfo = new FormEffectInfo();
            formEffectInfo.Init(_formId);
            mFormEffectDic.Add(_formId, formEffectInfo);
        }
        formEffectInfo.AddFormSaveEffectInfo(_formCreateId, _effectCreateId, _layer, _baseEffect);
    }

    /// <summary>
    /// As with adding, a missing form entry is created before the removal is forwarded.
    /// </summary>
    public void RemoveFromSaveEffectInfo(G_ID _formId, int _formCreateId, int _effectCreateId)
    {
        if(_formId == G_ID.NONE)
        {
            return;
        }

        FormEffectInfo formEffectInfo = null;
        if(mFormEffectDic.TryGetValue(_formId, out formEffectInfo) == false)
        {
            formEffectInfo = new FormEffectInfo();
            formEffectInfo.Init(_formId);
            mFormEffectDic.Add(_formId, formEffectInfo);
        }
        formEffectInfo.RemoveSaveEffectInfo(_formCreateId, _effectCreateId);
    }

    public void AddFormEffectInfo(G_ID _formId, int _formCreateId)
    {
        if(_formId == G_ID.NONE)
        {
            return;
        }

        FormEffectInfo formEffectInfo = null;
        if(mFormEffectDic.TryGetValue(_formId, out formEffectInfo) == false)
        {
            formEffectInfo = new FormEffectInfo();
            formEffectInfo.Init(_formId);
            mFormEffectDic.Add(_formId, formEffectInfo);
        }
    }

    /// <summary>
    /// Drops the form and every instance and effect record under it; the GameObjects keep whatever
    /// layer they have at that moment.
    /// </summary>
    public void RemoveFormEffectInfo(G_ID _formId)
    {
        if(_formId == G_ID.NONE)
        {
            return;
        }

        FormEffectInfo formEffectInfo = null;
        if(mFormEffectDic.TryGetValue(_formId, out formEffectInfo))
        {
            mFormEffectDic.Remove(_formId);
        }
    }
    
    public void ShowFormEffect(G_ID _formId, int _formCreateId, long _effectCreateId)
    {
        if(_formId == G_ID.NONE)
        {
            return;
        }

        FormEffectInfo formEffectInfo = null;
        if(mFormEffectDic.TryGetValue(_formId, out formEffectInfo))
        {
            formEffectInfo.ShowEffect(_formCreateId, _effectCreateId);
        }
    }
    
    public void SetFormEffectVisiable(G_ID _formId, int _formCreateId, bool _isShow)
    {
        if(_formId == G_ID.NONE)
        {
            return;
        }

        FormEffectInfo formEffectInfo = null;
        if(mFormEffectDic.TryGetValue(_formId, out formEffectInfo))
        {
            formEffectInfo.SetAllEffectVisible(_formCreateId, _isShow);
        }
    }

    /// <summary>
    /// Other forms get -1, which FormEffectInfo.SetAllEffectVisible treats as every instance. The
    /// named form toggles all of its instances except _formCreateId. Example: with forms A and B
    /// and _formCreateId 3 in A, every effect of B changes, and so does every effect of A's
    /// instances other than 3.
    /// </summary>
    public void SetFormEffectVisiable_OtherForm(G_ID _formId, int _formCreateId, bool _isShow)
    {
        FormEffectInfo formEffectInfo = null;
        for(Dictionary<G_ID, FormEffectInfo>.ValueCollection.Enumerator iter = mFormEffectDic.Values.GetEnumerator(); iter.MoveNext(); )
        {
            formEffectInfo = iter.Current;
            if(formEffectInfo.formId != _formId)
            {
                SetFormEffectVisiable(formEffectInfo.formId, -1, _isShow);
            }
            else
            {
                formEffectInfo.SetAllEffectVisible_OtherForm(_formCreateId, _isShow);
            }
        }
    }

    public void HideFormEffect(G_ID _formId, int _formCreateId, long _effectCreateId)
    {
        if(_formId == G_ID.NONE)
        {
            return;
        }

        FormEffectInfo formEffectInfo = null;
        if(mFormEffectDic.TryGetValue(_formId, out formEffectInfo))
        {
            formEffectInfo.HideEffect(_formCreateId, _effectCreateId);
        }
    }

    /// <summary>
    /// With _isApply the new layer is set on the object at once, which also makes a hidden effect
    /// visible; otherwise the new layer is used on the next show.
    /// </summary>
    public void UpdateEffectLayer(G_ID _formId, int _formCreateId, long _effectCreateId, int _originLayer, bool _isApply = false)
    {
        if(_formId == G_ID.NONE)
        {
            return;
        }

        FormEffectInfo formEffectInfo = null;
        if(mFormEffectDic.TryGetValue(_formId, out formEffectInfo))
        {
            formEffectInfo.UpdateOriginLayer(_formCreateId, _effectCreateId, _originLayer, _isApply);
        }
    }
}
