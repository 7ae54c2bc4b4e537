/// <summary>
/// Loaders for the character-kind tables, one class per XML tag. Each constructor passes the file
/// path to NrTableBase and sets XMLTagName. ParseRowData then runs per row: it builds a fresh row
/// object, lets that object read its own columns through SetData, and hands it to
/// NrBaseTableManager.SetData. When the store reports false, the same message goes to both TsLog
/// and NrLogView; only this first loader adds the row's CHARKIND to that message.
/// </summary>
public class NrTableCharKindInfo : NrTableBase 
{
	public NrTableCharKindInfo( string strFilePath ) : base( strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE )
	{
		// Selects the element name this loader handles; each class below sets a different one.
		XMLTagName = "CHARKIND_INFO";
	}
	
	public override void	ParseRowData( ValtaNix.NDataReader.Row tsRow )
	{
		// A new object per row, so stored rows never share an instance.
		CHARKIND_INFO tTableData = new CHARKIND_INFO() ;
        tTableData.SetData(tsRow);

		// False means the manager did not accept the row; the method still returns normally, so
		// the problem is only reported.
		bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData( tTableData );
		if( !bRes )
		{
			// Includes CHARKIND so the rejected row can be found in the file.
			string strMsg = string.Format("XML Parsing Error! - {0} CharKind:{1}", base.m_strFilePath, tTableData.CHARKIND );
			
			TsLog.LogError( strMsg );

			NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg );
		}
	}
}

public class NrTableCharKindAniInfo : NrTableBase
{
    public NrTableCharKindAniInfo(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Same flow as the loader above, for CHARKIND_ANIINFO rows.
        XMLTagName = "CHARKIND_ANIINFO";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        CHARKIND_ANIINFO tTableData = new CHARKIND_ANIINFO();
        tTableData.SetData(tsRow);

        bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(tTableData);
        if (!bRes)
        {
            // Unlike the character-kind loader, this message names only the file, not the row.
            string strMsg = string.Format("XML Parsing Error! - {0}", m_strFilePath);

            TsLog.LogError(strMsg);

            NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg);
        }
    }
}

public class NrTableCharKindAttackInfo : NrTableBase
{
    public NrTableCharKindAttackInfo(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Attack-info rows, with the same flow; only the row type and tag differ.
        XMLTagName = "CHARKIND_ATTACKINFO";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        CHARKIND_ATTACKINFO tTableData = new CHARKIND_ATTACKINFO();
        tTableData.SetData(tsRow);

        bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(tTableData);
        if (!bRes)
        {
            string strMsg = string.Format("XML Parsing Error! - {0}", m_strFilePath);

            TsLog.LogError(strMsg);

            NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg);
        }
    }
}

public class NrTableCharKindClassInfo : NrTableBase
{
    public NrTableCharKindClassInfo(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Class-info rows, read and stored the same way.
        XMLTagName = "CHARKIND_CLASSINFO";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        CHARKIND_CLASSINFO tTableData = new CHARKIND_CLASSINFO();
        tTableData.SetData(tsRow);

        bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(tTableData);
        if (!bRes)
        {
            string strMsg = string.Format("XML Parsing Error! - {0}", m_strFilePath);

            TsLog.LogError(strMsg);

            NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg);
        }
    }
}

public class NrTableCharKindStatInfo : NrTableBase
{
    public NrTableCharKindStatInfo(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Stat-info rows, read and stored the same way.
        XMLTagName = "CHARKIND_STATINFO";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        CHARKIND_STATINFO tTableData = new CHARKIND_STATINFO();
        tTableData.SetData(tsRow);

        bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(tTableData);
        if (!bRes)
        {
            string strMsg = string.Format("XML Parsing Error! - {0}", m_strFilePath);

            TsLog.LogError(strMsg);

            NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg);
        }
    }
}

public class NrTableCharKindMonsterInfo : NrTableBase
{
    public NrTableCharKindMonsterInfo(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Monster-info rows, read and stored the same way.
        XMLTagName = "CHARKIND_MONSTERINFO";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        CHARKIND_MONSTERINFO tTableData = new CHARKIND_MONSTERINFO();
        tTableData.SetData(tsRow);

        bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(tTableData);
        if (!bRes)
        {
            string strMsg = string.Format("XML Parsing Error! - {0}", m_strFilePath);

            TsLog.LogError(strMsg);

            NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg);
        }
    }
}

public class NrTableCharKindMonStatInfo : NrTableBase
{
    public NrTableCharKindMonStatInfo(string strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        // Monster-stat rows; a rejected row is reported by file path only.
        XMLTagName = "CHARKIND_MONSTATINFO";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        CHARKIND_MONSTATINFO tTableData = new CHARKIND_MONSTATINFO();
        tTableData.SetData(tsRow);

        bool bRes = NrTSingleton<NrBaseTableManager>.Instance.SetData(tTableData);
        if (!bRes)
        {
            string strMsg = string.Format("XML Parsing Error! - {0}", m_strFilePath);

            TsLog.LogError(strMsg);

            NrTSingleton<NrLogView>.Instance.AddMessage(true, strMsg);
        }
    }
}
