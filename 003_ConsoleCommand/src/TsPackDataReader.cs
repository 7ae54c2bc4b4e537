using UnityEngine;

/// @file   TsPackDataReader.cs
/// @brief  데이터 관독 데이터 관리자
/// @history  
///         2014 11 17
///             - First


public class TsPackDataReader
{
    #region public

    /// <summary>
    /// Constructors keep nothing. GetPackedData always returns true with an empty string.
    /// </summary>
    public TsPackDataReader( ref TsPackData kPackData )
    {
    }

    public TsPackDataReader( string strFileName )
    {
    }


    public bool GetPackedData(string filename, out string strContext)
    {
        strContext	= string.Empty;

        return true;
    }
    #endregion
}	// public class
