/*
 * Loads FONT_COLOR rows from a table file, turns each row into a FONT_COLOR, hands it to the
 * shared CTextParser, and logs an error with the file path when the parser rejects it.
 */
using System;
using ValtaNix;

public class NrFontColorTable : NrTableBase
{
    public NrFontColorTable(String strFilePath)
        : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "FONT_COLOR";
    }
    public override void ParseRowData(NDataReader.Row tsRow)
    {
        FONT_COLOR kFontColor = new FONT_COLOR(tsRow);

        bool isOK = NrTSingleton<CTextParser>.Instance.SetData(kFontColor);
        if (isOK == false)
        {
            TsLog.LogError("Error! Parsing - " + m_strFilePath);
        }
    }
}
