/*
 * Packs text files as two parallel lists, where index i of the name list and of the content list
 * belong to the same file, serialized by Unity. Files are added from disk or from memory and
 * looked up by lowercase name without extension. LoadFromDisk pulls a copy out of an asset bundle
 * that holds a TsPackDataAdapter.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Text;

/// @file   TsPackData.cs
/// @brief  데이터 관독 데이터 관리자
/// @history  
///         2014 11 17
///             - 압축 데이터 직렬화용 파일
///         2014 11 18
///             - 파일스트림 메모리누수 해결
///             - Readonly로 오픈


[Serializable]
public class TsPackData
{
    #region constructor

    public				TsPackData() {}

    /// <summary>
    /// Copies the strings into new lists, so later adds to either object do not affect the other.
    /// </summary>
    public				TsPackData(TsPackData kPackData)
    {
        m_kFileNameList		= new List<string>();
        m_kContextList		= new List<string>();

        foreach(string file in kPackData.m_kFileNameList)
        {
            m_kFileNameList.Add(file);
        }

        foreach(string context in kPackData.m_kContextList)
        {
            m_kContextList.Add(context);
        }
    }
    #endregion


    #region public

    /// < 텍스트 파일로 추가
    public bool AddTextFile( string strFileName )
    {
        // The file is read with the system default encoding unless a byte-order mark says
        // otherwise, and only its name without folders is stored.
        using ( StreamReader file = new StreamReader( strFileName, System.Text.Encoding.Default, true ) )
        {
            string szFileName	= Path.GetFileName( strFileName );
            string szContext	= file.ReadToEnd();
        
            m_kFileNameList.Add( szFileName );
            m_kContextList.Add( szContext );
        }

        return true;
    }


    /// < 메모리상에 파일내용을 읽어 파일 목록과 내용을 추가
    public bool AddTextFile( string strFileName, string strContext )
    {
        m_kFileNameList.Add( Path.GetFileName( strFileName ) );
        m_kContextList.Add( strContext );

        return true;
    }


    /// < 파일명으로 파일내용을 가져옴
    /// < 확장자 xml 만 자동으로 제거한다.
    public string GetContext(string strFileName)
    {
        for (int i = 0; i < m_kFileNameList.Count; ++i)
        {
            // The extension is stripped twice, so "Quest.xml.bytes" becomes "quest": a request for
            // "Quest" matches, while "Quest.xml" does not. The first match wins, and an unknown
            // name gives an empty string.
            var fileName = Path.GetFileNameWithoutExtension(m_kFileNameList[i].ToLower());
            fileName = Path.GetFileNameWithoutExtension(fileName);
            
            if (fileName.Equals(strFileName.ToLower()) == true)
            {
                return m_kContextList[i];
            }
        }
        
        return string.Empty;
    }
    

    public static TsPackData LoadFromDisk( string strFileName )
    {
        TsPackData		packData	= null;
        WWW				disk		= null;
        try
        {
	        disk			= new WWW ("file://" + strFileName);

	        // The download is polled every 10 ms on the calling thread, which stays blocked until
	        // the bundle is fully read.
	        while (disk.progress < 1.0f)
	        {
		        System.Threading.Thread.Sleep(10);
	        }
	        
	        var go = disk.assetBundle.mainAsset as GameObject;
	        if(null != go)
	        {
		        var clientPackDatesAdapter = go.GetComponent<TsPackDataAdapter>();
		        if(null != clientPackDatesAdapter)
		        {
			        TsLog.Log(strFileName);
			        // The adapter's data is copied before the finally block unloads the bundle
			        // together with all its loaded objects.
			        packData	= new TsPackData(clientPackDatesAdapter.PackData);
		        }
		        else
		        {
			        TsLog.Log("없어!!!!! ---- {0}", go.name);
		        }
	        }
        }
        catch ( Exception ex )
        {
	        // Any exception is logged, and the method then returns null.
	        TsLog.LogError(ex.ToString());
        }
        finally
        {
	        if( disk != null )
	        {
		        if( disk.assetBundle != null )
			        disk.assetBundle.Unload(true);
		        disk.Dispose();
	        }
        }

        return packData;
    }
    
    
    
    public override string ToString()
    {
        return String.Format("Packed Files : {0}(={1})", m_kFileNameList.Count, m_kContextList.Count);
    }
    #endregion

    #region member
    /// < 내부에서 사용하는 파일은 외부에 Expose하지 않는다.
    /// < context 관련  비교 연산은 소문자로 모두 비교한다.
    public List<string>                       m_kFileNameList         = new List<string>();
    public List<string>                       m_kContextList          = new List<string>();
    #endregion
}
