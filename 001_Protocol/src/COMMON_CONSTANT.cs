/*
 * Holds one constant row: column 0 is read into strConstant and column 1 into m_nConstant.
 */
using ICSharpCode.SharpZipLib.Zip;
using static ValtaNix.NDataReader;

public class COMMON_CONSTANT : NrTableData
{
    public int m_nConstant;
    public GAME.eCOMMON_CONSTANT m_eConstant = GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_MAX;    // Constant
    public string strConstant = string.Empty;

    public COMMON_CONSTANT()
    {
    }

    public void Init()
    {
        m_eConstant = GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_MAX;    // Constant          
        m_nConstant = 0;
    }

    public override void SetData(Row row)
    {
        // Init sets m_eConstant to its MAX value, which SetData never changes.
        Init();
        int nColumnIndex = 0;

        row.GetColumn(nColumnIndex++, out strConstant);          // Constant            
        row.GetColumn(nColumnIndex++, out m_nConstant);
    }
};
