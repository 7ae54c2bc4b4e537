/*
 * Lazy singleton that downloads the registered pack bundles through TsBundle and keeps their
 * TsPackData by lowercase bundle name. Callers use GetInstance, start RequestDownload, wait for
 * IsLoaded, then call Contains and GetContext with a package name and a file name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

/// @file   TsPackDataManager.cs
/// @brief  전체 대사 데이터 관리자
/// @history  
///         2014 11 17
///             - First
///         2014 11 18
///             - 순차 로딩으로 인한 루프 로직 수정
///             - 그리고 전체 Count 가 아니라 Loaded Count 로 변경

/// @note  
///         ! TsBundle 서비스는 Main Thread 사용에서만 작동합니다.


/// < 전체 대사 데이터 관리자
public class TsPackDataManager
{
    private bool _bIsLoad;


    private static TsPackDataManager	Instance		= null;

    #region < Set Properties >
    /// <summary>
    /// Counts registered package names, not loaded ones.
    /// </summary>
    public int PackgFileCount
    {
        get
        {
            return _PackgeFileList.Count;
        }
    }
    

    public bool IsLoaded
    {
        get
        {
            return _bIsLoad;
        }
    }
    #endregion


#region public

    public static TsPackDataManager GetInstance()
    {
        // The first call also registers the two package names and sets usePackage to false in
        // NrGlobalReference.
        if( Instance == null )
        {
            Instance	= new TsPackDataManager();
            Instance.Regist();
            NrGlobalReference.Instance.usePackage	= false;
        }

        return Instance;
    }


    /// < Context File List
    public void Regist()
    {
        _PackgeFileList.Add("customserialize");
        _PackgeFileList.Add("serialize");
    }


    /// < pack file download
    public TsBundle.WWWProgress RequestDownload()
    {
        var wiList = new List<TsBundle.WWWItem>();

        foreach (string name in _PackgeFileList)
        {
            // Each path joins the XML bundle folder, the package name and the asset extension
            // without separators.
            string assetPath = string.Format("{0}{1}{2}", CDefinePath.XMLBundlePath(), name, TsBundle.Option.extAsset);
            var wiPack = TsBundle.Holder.TryGetOrCreateBundle(assetPath, TsBundle.Option.defaultStackName);
            wiPack.SetItemType(TsBundle.ItemType.NORMAL);
            wiPack.SetCallback(null, null);
            wiList.Add(wiPack);
        }


        // _OnDownloaded is passed as the completion callback and fills _PackDataList.
        return TsImmortal.bundleService.RequestDownloadCoroutine(wiList, TsBundle.DownGroup.FIRST, true, this._OnDownloaded, null);
    }


    public bool Contains( string strPackgeName, string strFileName )
    {
        TsPackData    packData = null;
        // Keys are stored lowercased, so the package name must be passed in lowercase. File names
        // are compared case-insensitively, with the extension included.
        if (_PackDataList.TryGetValue( strPackgeName, out packData ) == true)
        {
            foreach ( string strFile in packData.m_kFileNameList )
            {
                if(strFile.ToLower().Equals(strFileName.ToLower()))
                {
                    return true;
                }
            }
        }

        return false;
    }


    public string GetContext( string strPackgeName, string strFileName )
    {
        TsPackData    packData = null;
        if ( _PackDataList.TryGetValue( strPackgeName, out packData ) == true )
        {
            // Unlike Contains, this matches the file name without its extension, as
            // TsPackData.GetContext does.
            return packData.GetContext( strFileName );
        }

        return string.Empty;
    }

#endregion
    
    
#region private

    /// < download completed
    void _OnDownloaded(List<TsBundle.WWWItem> wiList, object obj)
    {
        foreach (TsBundle.WWWItem wItem in wiList)
        {
            // Items without a main asset are skipped with a warning, and IsLoaded still becomes
            // true after the loop.
            if (wItem.mainAsset == null)
            {
                TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
                continue;
            }

            var go = wItem.mainAsset as GameObject;
            var ad = go.GetComponent<TsPackDataAdapter>();
            if (ad != null)
            {
                var	packData	= ad.PackData;
                // Dictionary.Add throws if two bundles share a lowercase name.
                _PackDataList.Add( go.name.ToLower(), packData );
            }

            // The pack data is kept by reference, not copied, and the item is marked to unload
            // immediately.
            wItem.unloadImmediate = true;
        }

        _bIsLoad = true;
    }


    void __CheckGetAll()
    {
    }

#endregion
    

    /// < non-public
    /// < Variables
    List<string>                                _PackgeFileList     = new List<string>();
    Dictionary<string, TsPackData>	            _PackDataList       = new Dictionary<string, TsPackData>();
}
