/*
 * Applies character portrait textures and background images to UI effect objects, and records
 * work-support entries by character kind. UIEffectMgr takes a portrait bundle from ResourceCache
 * or loads it asynchronously, and MaterialChange then sets the texture on every renderer of the
 * given UIEffectTexture list. A background texture goes through _OnBGLoad into BGFormSet, which
 * matches the form's lifetime to the effect's remaining time. UserSupportHistory is a lazily
 * created singleton over one static dictionary. It is searched by building cell position and
 * territory ID, and adding an entry tells the building at that cell to show a support effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Memory;
using UnityForms;
using USER;

public class UIEffectMgr : NrTSingleton<UIEffectMgr>
{
    public UIEffectMgr()
    {
    } //UIEffectMgr

    /// <summary>
    /// Loads the background form and gives it the texture. With a parent effect, the lifetime is
    /// what is left of the parent's destroy time: destroy time 5, set at 100, now 102 gives 5 - 2 =
    /// 3. Without a parent, no lifetime is set.
    /// </summary>
    private static void BGFormSet(BaseEffect _parent, Texture2D _tex)
    {
        DLG_UIEffect_Background bg  = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.UI_EFFECT_BACKGROUND) as DLG_UIEffect_Background;
        bg.SetBGTexture(_tex);
        
        if (_parent != null )
            bg.SetLifeTime( _parent.GetDestroyTime() - ( Time.realtimeSinceStartup - _parent.fUIEffectSetTime ));
    }
    
    /// <summary>
    /// Each dictionary entry maps the name of a child object under _gob to a character kind written
    /// as a decimal string, and Convert.ToInt32 throws if the value is not a number. The child's
    /// MeshRenderer gets that kind's big card portrait when one exists.
    /// </summary>
    public static void UIEffectLoaded(GameObject _gob, BaseEffect _bef, Dictionary<string, string> _listmatdata)
    {
        foreach (string key in _listmatdata.Keys)
        {
            if (true == _listmatdata.ContainsKey(key))
            {
                int charkind = Convert.ToInt32(_listmatdata[key]);

                GameObject mat = NrUtil.GetChild(_gob.transform, key).gameObject;
                if (null != mat)
                {
                    Texture2D tex = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(charkind, eCHAR_IMG_TYPE.card_get_big);
                    if (null != tex)
                    {
                        MeshRenderer meshrender = mat.transform.GetComponent<MeshRenderer>();
                        if (null != meshrender)
                            meshrender.material.mainTexture = tex;
                    }
                }
            }
            else
            {
                TsLog.LogWarning("XYZComment2013/5/22/UIEffectMgr/UIEffectLoaded/ _listmatdata is not contains : {0}", key);  
            }              
        }
    }

    /// <summary>
    /// Does nothing for an empty list or an unknown character kind. The bundle path is built from
    /// the kind's PortraitFile512 name plus a _mobile suffix, passed through the platform file-name
    /// conversion.
    /// </summary>
    private static void _ReqGeneralImage(List<UIEffectTexture> _listuet, int charkind)
    {
        if (_listuet.Count > 0)
        {
            CHARKIND_INFO Kindinfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(charkind);
            if (Kindinfo != null )
            {
                string path = string.Empty;
                string imgName = TsPlatform.ConvertToMobileFileName(string.Format("{0}_mobile", Kindinfo.PortraitFile512));

                path = string.Format("BUNDLE/Portrait/64/{0}.assetbundle", imgName);

                // A cached texture is applied at once; otherwise the list travels as the callback
                // state to _OnImageProcess.
                Texture2D objTex = ResourceCache.GetResource(path) as Texture2D;

                if (null == objTex )
                {
                    ResourceCache.LoadAsyncFromWWW( path, _OnImageProcess , _listuet, UIMgr.UI_BundleStackName);
                }
                else
                {
                    MaterialChange(_listuet, objTex);
                }
            }
        }
    }

    /// <summary>
    /// Returns quietly on a null or cancelled download, on a state object that is not a texture
    /// list, or on an asset that is not a Texture2D. Only a missing main asset is logged.
    /// </summary>
    private static void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (null == wItem)
            return;

        if (wItem.isCanceled == true)
            return;
        List<UIEffectTexture> uet = obj as List<UIEffectTexture>;

        if (null == uet)
            return;

        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);

            return;
        }
        Texture2D tex = wItem.mainAsset as Texture2D;

        if (null == tex)
            return;

        MaterialChange(uet, tex);

        // Marked for immediate unload after the texture has been assigned to the materials.
        wItem.unloadImmediate = true;        //해제

        return;
    }

    /// <summary>
    /// Callback for a background download whose state is the owning BaseEffect. A state that is not
    /// a BaseEffect becomes null, and BGFormSet then leaves the form's lifetime unset.
    /// </summary>
    private static void _OnBGLoad(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (null == wItem)
            return;

        if (wItem.isCanceled == true)
            return;

        BaseEffect bef = obj as BaseEffect;

        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
            return;
        }
        Texture2D tex = wItem.mainAsset as Texture2D;

        if (null == tex)
            return;

        BGFormSet(bef, tex);

        wItem.unloadImmediate = true;
        return;
    }

    /// <summary>
    /// Sets the texture on the MeshRenderer and the SkinnedMeshRenderer of each item, whichever
    /// exist. Reading Renderer.material in Unity gives that renderer its own material instance, so
    /// other objects sharing the material keep their texture.
    /// </summary>
    private static void MaterialChange(List<UIEffectTexture> _list_uet, Texture2D Texture)
    {
        foreach (UIEffectTexture _uet in _list_uet)
        {
            MeshRenderer meshrender = _uet.transform.GetComponent<MeshRenderer>();
            
            if (null != meshrender)
            {
                meshrender.material.mainTexture = Texture;
            }

            SkinnedMeshRenderer skinrenderer = _uet.transform.GetComponent<SkinnedMeshRenderer>();
            
            if (null != skinrenderer)
            {
                skinrenderer.material.mainTexture = Texture;
            }

        }
    }
}

namespace USER
{
    /// <summary>
    /// The private constructor and GetInstance give one lazily created instance, and the dictionary
    /// is static, so all lookups share it.
    /// </summary>
    public class UserSupportHistory
    {
        private UserSupportHistory()
        { }

        private static UserSupportHistory m_Instance = null;
        private static Dictionary<int, Protocol.Plugin.Define.WORKS_SUPPORT> m_dList = new Dictionary<int, Protocol.Plugin.Define.WORKS_SUPPORT>();

        public static UserSupportHistory GetInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new UserSupportHistory();
            }
            return m_Instance;
        }

        public Protocol.Plugin.Define.WORKS_SUPPORT GetIdx(int nIdx)
        {
            if( false == m_dList.ContainsKey(nIdx) )
            {
                return null;
            }
            return (Protocol.Plugin.Define.WORKS_SUPPORT)m_dList[nIdx];
        }

        public bool IsContainsKey(int _key)
        {
            return m_dList.ContainsKey(_key);
        }

        /// <summary>
        /// True when some entry sits at cell nPos in the local character's territory
        /// (MyCharInfo.TID). The overload below takes the territory ID explicitly.
        /// </summary>
        public bool IsContainsCellPos(int nPos)
        {
            foreach(int key in m_dList.Keys )
            {
                if (m_dList[key].BuildCellPos == nPos)
                {
                    if( m_dList[key].TerritoryID == NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID )
                    {
                        return true;                        
                    }                    
                }
            }
            return false;
        }

        public bool IsContainsCellPos(int nPos, long lTid)
        {
            foreach(int key in m_dList.Keys )
            {
                if (m_dList[key].BuildCellPos == nPos)
                {
                    if( m_dList[key].TerritoryID == lTid )
                    {
                        return true;                        
                    }                    
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry, in dictionary enumeration order, at cell nPos in the local
        /// character's territory, or null. A key of -1 marks that no entry matched.
        /// </summary>
        public Protocol.Plugin.Define.WORKS_SUPPORT GetBuildPos(int nPos)
        {            
            int key = -1;
            foreach(int k in m_dList.Keys )
            {
                if (m_dList[k].BuildCellPos == nPos)
                {
                    if( m_dList[k].TerritoryID == NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID )
                    {
                        key = k;
                        break;
                    }                    
                }
            }            
            if(key == -1)
            {
                return null;
            }

            return (Protocol.Plugin.Define.WORKS_SUPPORT)m_dList[key];
        }

        public Protocol.Plugin.Define.WORKS_SUPPORT GetBuildPos(int nPos, long lTid)
        {            
            int key = -1;
            foreach(int k in m_dList.Keys )
            {
                if (m_dList[k].BuildCellPos == nPos)
                {
                    if( m_dList[k].TerritoryID == lTid )
                    {
                        key = k;
                        break;
                    }                    
                }
            }            
            if(key == -1)
            {
                return null;
            }

            return (Protocol.Plugin.Define.WORKS_SUPPORT)m_dList[key];
        }        

        //============================================================================================
        public void RemoveWork(int nGenCharKind)
        {
            // Removes only the first entry with this character kind. The break leaves the loop
            // right after Remove, before the enumerator moves on over the changed dictionary.
            foreach(int key in m_dList.Keys )
            {
                if (nGenCharKind == m_dList[key].GenCharKind)
                {
                    m_dList.Remove(key);
                    break;
                }
            }
        }        

        /// <summary>
        /// Updates in place the first entry that matches both territory and character kind, which
        /// works because the stored WORKS_SUPPORT is a reference type. Each non-matching entry
        /// passed before it is logged.
        /// </summary>
        public void ChangeCompleteTime(long tid, int charkind, long completetime)
        {
            foreach(int key in m_dList.Keys)
            {
                if (m_dList[key].TerritoryID == tid && m_dList[key].GenCharKind == charkind)
                {
                    m_dList[key].CompleteTime = completetime;
                    break;
                }
                else
                {
                    TsLog.Log("---- UserSupportHistory.ChangeCompleteTime() : key = {0}, Tid = {1}, GenCharKind = {2}",
                        key, m_dList[key].TerritoryID, m_dList[key].GenCharKind);
                }
            }
        }        

        public void Clear()
        {
            m_dList.Clear();
        }

        /// <summary>
        /// Keys the entry by its GenCharKind, so RemoveWork and ChangeCompleteTime can find it by
        /// character kind.
        /// </summary>
        public void Add(Protocol.Plugin.Define.WORKS_SUPPORT workSupport)
        {
            Add(workSupport.GenCharKind, workSupport );
        }
        public void Add(int nIdx, Protocol.Plugin.Define.WORKS_SUPPORT workSupport)
        {
            // A duplicate key keeps the existing entry, but the building at the new entry's cell
            // still gets its support effect below.
            if (m_dList.ContainsKey(nIdx) == false)
            {
                m_dList.Add(nIdx, workSupport);
            }

            string msg = string.Empty;
            string strItem = string.Empty;

            string wordFormat = string.Empty;       
            Building_Info binfo = NrTable_Building_Info_Manager.GetInstance().GetIdx(workSupport.ObjectUnique);
            if (binfo != null)            
            {                
                wordFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "130");
                strItem = Item_Total_Manager.Get_Instance().GetItemNameByItemID(binfo.RET_ITEM0_IDX);   
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref msg, wordFormat, "targetname", strItem);
            }

            Building_Condition bldcond = BuildingManager.GetInstance().GetBuilding(workSupport.BuildCellPos);
            if( bldcond != null )
            {
                bldcond.SetSupportEffect(workSupport.GenCharKind);
            }
        }

        /// <summary>
        /// Only EXTRACTION commands yield a time, the building's RETURN_RESOURCE_TIME.
        /// RESOURCE_PRODUCE and any other type return 0.
        /// </summary>
        public long GetCompleteTime(Protocol.Plugin.Define.WORKS_SUPPORT worksSupport)
        {
            long time = 0;
            
            switch( (Protocol.Plugin.Define.eCOMMAND_TYPE)worksSupport.CommandType )
            {
            case Protocol.Plugin.Define.eCOMMAND_TYPE.EXTRACTION :
                {
                    time = GetCompleteTimeExtraction(worksSupport);
                }
                break;
            case Protocol.Plugin.Define.eCOMMAND_TYPE.RESOURCE_PRODUCE :
                break;
            }
            return time;
        }        
        
        public long GetCompleteTimeExtraction(Protocol.Plugin.Define.WORKS_SUPPORT worksSupport)
        {
            long time = 0;
            // A missing building info gives 0.
            Building_Info binfo = NrTable_Building_Info_Manager.GetInstance().GetInfo(worksSupport.ObjectUnique);
            
            if (binfo != null)
            {                
                time = binfo.RETURN_RESOURCE_TIME;
            }
            return time;
        }        
    }
}
