/*
 * Loads card-choice rows into a singleton table keyed by index and looks up each entry's portrait
 * string. Each row handed to ParseRowData becomes a ChoiceItemData, filled by SetData, and is
 * stored under its n32Idx. GetInfo returns the stored entry or null, and Get_Portrait turns a miss
 * into an empty string.
 */
using System.Collections;

using ICSharpCode.SharpZipLib.Zip;
using static ValtaNix.NDataReader;


/// <summary>
/// data
/// </summary>
public class ChoiceItemData : NrTableData
{
	public int n32Idx;				// nIdx
	public long lUnique;			// lUnique
	public int n32ItemNum;			// n32ItemNum
    public string strPortrait;      // strPortrait

	public ChoiceItemData()
	{
		Init();
	}
	
	public void Init()
	{
		n32Idx					= 0;	// nIdx
		lUnique					= 0;	// lUnique
		n32ItemNum				= 0;	// n32ItemNum
        strPortrait             = string.Empty; // strPortrait
	}

	public override void SetData( Row tsRow )
	{
		Init();
		// Columns are read by position, so 0 is the index, 1 to 4 are skipped unread, and lUnique,
		// n32ItemNum and strPortrait come from columns 5, 6 and 7.
		short _column = 0;			

		tsRow.GetColumn( _column++, out n32Idx );		// nIdx

		_column++;			// n8Year
		_column++;			// n8Month
		_column++;			// n8Day
		_column++;			// n8Hour
	
		tsRow.GetColumn( _column++, out lUnique );		// lUnique
		tsRow.GetColumn( _column++, out n32ItemNum );	// n32ItemNum
        tsRow.GetColumn(_column++, out strPortrait);    // strPortrait
	}
}

/// <summary>
/// base manager
/// </summary>
public class BASE_CARD_CHOICE_Manager : NrTableBase
{
	// hashtable - index
	private Hashtable InfoHash = new Hashtable();

	private BASE_CARD_CHOICE_Manager( string strFilePath ) : base( strFilePath, false, false )
	{
		// xml tag name
		XMLTagName = "TEXT_Card_Choice_Dialog";
	}

    private static BASE_CARD_CHOICE_Manager Instance = null;

    public static BASE_CARD_CHOICE_Manager GetInstance()
    {
        // Built on the first call with the card-choice path; later calls return the same table.
        if (Instance == null)
        {
            Instance = new BASE_CARD_CHOICE_Manager(CDefinePath.CARDCHOICE_PATH);
        }

        return Instance;
    }

	public override void ParseRowData( Row tsRow )
	{
		ChoiceItemData Info = new ChoiceItemData();
		Info.SetData( tsRow );

		// On a repeated index the first row is kept and later rows are dropped without notice.
		if( !InfoHash.ContainsKey( Info.n32Idx ) )
			InfoHash.Add( Info.n32Idx, Info );
	}

	// get definition // 
	public ChoiceItemData GetInfo( int _Idx )
	{
		// A missing index is logged and yields null, so callers must check for it.
		if( !InfoHash.ContainsKey( _Idx ) )
		{
			TsLog.Log("InfoHash null");
			return null;
		}

		return (ChoiceItemData)InfoHash[_Idx];
	}

    public string Get_Portrait(int a_nIndex)
    {
        ChoiceItemData data = GetInfo(a_nIndex);

        if (data != null)
        {
            return data.strPortrait;
        }

        // Absent indices give an empty portrait rather than null.
        return string.Empty;
    }
}
