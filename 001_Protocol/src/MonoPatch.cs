/*
 * Builds asset bundle file names and loads table text into ValtaNix.NDataReader instances.
 * GetStrToTxt reads a lower-cased ".valdatec" file with file name encryption off.
 * Helper_TxtToGameData feeds that text, or text already in hand, to a reader the caller supplies,
 * with encryption on, and reports whether LoadFrom succeeded.
 */
using System;

using NewAStar;
using UnityEngine;



public class MonoPatch : MonoBehaviour
{
    /// <summary>
    /// assetbundle filename
    /// </summary>
    /// <param name="VALDATECFullName"></param>
    /// <returns></returns>
	static public string NDTFC(string VALDATECFullName)
	{
		string strpostfix = TsPlatform.GetPlatformPostfix();
        // The result is the name, then the platform postfix, then ".assetbundle", with no
        // separator added between them.
        string strResult = ARTUtils.StringBuilder.StringFormat("{0}{1}{2}", VALDATECFullName, strpostfix, ".assetbundle");
		return strResult;
	}

    /// <summary>
    ///  text 파일 가져오기
    /// </summary>
    /// <param name="strRootPath"></param>
    /// <param name="filepath">미리정한 client_table_version</param>
    /// <returns></returns>
	static public string GetStrToTxt(string strRootPath, string filepath)
    {
        // Lower-casing first means root "Data/" with "Item" reads "Data/item.valdatec". The root
        // keeps its case and must end with its own separator, since none is inserted.
        filepath = filepath.ToLower();
		string strFullVALDATECPath = ARTUtils.StringBuilder.StringFormat("{0}{1}.valdatec", strRootPath, filepath);
        string rstStr = string.Empty;

        ValtaNix.NDataReader _ndr = new ValtaNix.NDataReader();
        _ndr.UseFileNameEncryption = false;
        rstStr = _ndr.GetFileString(strFullVALDATECPath);

        return rstStr;
    }

    /// <summary>
    /// filepath 을 text 로 가져온다 
    /// </summary>
    /// <param name="rootPath"></param>
    /// <param name="filepath">미리정한 client_table_version</param>
    /// <param name="_ndr"></param>
    /// <returns></returns>
    static public bool Helper_TxtToGameData(string rootPath, string filepath, ref ValtaNix.NDataReader _ndr)
    {
        bool isResult = false;
        string strText = GetStrToTxt(rootPath, filepath);
        // An empty read counts as failure: false comes back and the caller's reader is left
        // untouched.
        if (strText == string.Empty)
        {
            return isResult;
        }

        _ndr.UseFileNameEncryption = true;
        if (_ndr.LoadFrom(strText) == true)
        {
            isResult = true;
        }

        return isResult;
    }
    static public bool Helper_TxtToGameData(string text, ref ValtaNix.NDataReader _ndr)
    {
        bool isResult = false;
        string strText = text;
        if (strText == string.Empty)
        {
            return isResult;
        }

        _ndr.UseFileNameEncryption = true;
        if (_ndr.LoadFrom(strText) == true)
        {
            isResult = true;
        }

        return isResult;
    }
}
