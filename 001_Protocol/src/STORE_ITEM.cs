/*
 * Describes one store product row. SetData resets every field through Init, then reads 28 columns
 * in a fixed order. Set copies the fields of another STORE_ITEM into this one. The price comes
 * both as a long and as a float, and six string fields hold IDs read from columns 21–26.
 */
using System;

public class STORE_ITEM : NrTableData
{
	public long m_Idx;
	public int m_nGroup;
	public bool m_isRecommend;
	public string m_strIconPath = string.Empty;
	public string m_strTextKey = string.Empty;
	public string m_strTextNote = string.Empty;
	public int m_nMoneyType;
	/// <summary>
	/// The long price is read from column 7 and the float price from column 8; both are kept.
	/// </summary>
	public long m_nPrice;
	public float m_fPrice;
	public long m_nItemUnique;
	public long m_nItemNum;
    public long m_nBounusItemNum;
    public long m_nGetMoney;
    public int m_nSaleNum;
	/// <summary>
	/// m_nGift is a byte read from column 14.
	/// </summary>
	public byte m_nGift;
    public string m_strItemTextKey = string.Empty;
    public string m_strItemTooltip = string.Empty;
    public string m_strSolKind = string.Empty;
    public byte m_isEvent = 0;
    public int m_nVipExp = 0;
    public string m_strCostumeIndex = string.Empty;
	public string m_strGoogleID = string.Empty;
	public string m_strTstoreID = string.Empty;
	public string m_strBandGoogleID = string.Empty;
	public string m_strBandNStoreID = string.Empty;
	public string m_strKakaoGoogleID = string.Empty;
	public string m_strKorNStoreID = string.Empty;
	public string m_Explain = string.Empty;

	public STORE_ITEM()
    {
        Init();
    }

    public void Init()
    {
        m_Idx = 0;
        m_nGroup = 0;
        m_isRecommend = false;
        m_nItemUnique = 0;
        m_strIconPath = string.Empty;
        m_strTextKey = string.Empty;
        m_strTextNote = string.Empty;
		m_nMoneyType = 0;
        m_nPrice = 0;
        m_fPrice = 0f;
        m_nItemUnique = 0;
        m_nItemNum = 0;
        m_nBounusItemNum = 0;
        m_nGetMoney = 0;
        m_nSaleNum = 0;
		m_nGift = 0;
        m_strItemTextKey = string.Empty;
        m_strItemTooltip = string.Empty;
        m_strSolKind = string.Empty;
        m_isEvent = 0;
        m_nVipExp = 0;
        m_strCostumeIndex = string.Empty;
		m_strGoogleID = string.Empty;
		m_strTstoreID = string.Empty;
		m_strBandGoogleID = string.Empty;
		m_strBandNStoreID = string.Empty;
		m_strKakaoGoogleID = string.Empty;
		m_strKorNStoreID = string.Empty;
		m_Explain = string.Empty;
    }

	public override void SetData(ValtaNix.NDataReader.Row row)
    {
		// Init runs first, so a reused instance starts from defaults before any column is read.
		Init();

		// Column order differs from field order in one place: m_strCostumeIndex is column 18,
		// ahead of m_isEvent at 19 and m_nVipExp at 20. A change to the table or to this list must
		// keep the two in step.
		int Index = 0;
		row.GetColumn(Index++, out m_Idx);
		row.GetColumn(Index++, out m_nGroup);
		row.GetColumn(Index++, out m_isRecommend);
		row.GetColumn(Index++, out m_strIconPath);
		row.GetColumn(Index++, out m_strTextKey);
		row.GetColumn(Index++, out m_strTextNote);
		// Columns 6–14 cover money type, the long price, the float price, item unique, item count,
		// bonus count, money gained, sale count and the gift byte.
		row.GetColumn(Index++, out m_nMoneyType);
		row.GetColumn(Index++, out m_nPrice);
		row.GetColumn(Index++, out m_fPrice);
		row.GetColumn(Index++, out m_nItemUnique);
		row.GetColumn(Index++, out m_nItemNum);
		row.GetColumn(Index++, out m_nBounusItemNum);
		row.GetColumn(Index++, out m_nGetMoney);
		row.GetColumn(Index++, out m_nSaleNum);
		row.GetColumn(Index++, out m_nGift);
		// Columns 15–17 are the item text key, the tooltip and m_strSolKind.
		row.GetColumn(Index++, out m_strItemTextKey);
		row.GetColumn(Index++, out m_strItemTooltip);
		row.GetColumn(Index++, out m_strSolKind);
		row.GetColumn(Index++, out m_strCostumeIndex);
		row.GetColumn(Index++, out m_isEvent);
		row.GetColumn(Index++, out m_nVipExp);
		// Columns 21–26 are the six ID strings, and m_Explain closes the row at column 27.
		row.GetColumn(Index++, out m_strGoogleID);
		row.GetColumn(Index++, out m_strTstoreID);
		row.GetColumn(Index++, out m_strBandGoogleID);
		row.GetColumn(Index++, out m_strBandNStoreID);
		row.GetColumn(Index++, out m_strKakaoGoogleID);
		row.GetColumn(Index++, out m_strKorNStoreID);
		row.GetColumn(Index++, out m_Explain);
    }

    /// <summary>
    /// Copies each field of Data except m_Explain, which keeps its current value. Strings are
    /// shared by reference, and a null Data throws a NullReferenceException.
    /// </summary>
    public void Set(STORE_ITEM Data)
    {
        m_Idx = Data.m_Idx;
        m_nGroup = Data.m_nGroup;
        m_isRecommend = Data.m_isRecommend;
        m_strIconPath = Data.m_strIconPath;
        m_strTextKey = Data.m_strTextKey;
        m_strTextNote = Data.m_strTextNote;
        m_nMoneyType = Data.m_nMoneyType;
        m_nPrice = Data.m_nPrice;
        m_fPrice = Data.m_fPrice;
        m_nItemUnique = Data.m_nItemUnique;
        m_nItemNum = Data.m_nItemNum;
        m_nBounusItemNum = Data.m_nBounusItemNum;
        m_nGetMoney = Data.m_nGetMoney;
        m_nSaleNum = Data.m_nSaleNum;
		m_nGift = Data.m_nGift;
        m_strItemTextKey = Data.m_strItemTextKey;
        m_strItemTooltip = Data.m_strItemTooltip;
        m_strSolKind = Data.m_strSolKind;
        m_strCostumeIndex = Data.m_strCostumeIndex;
        m_isEvent = Data.m_isEvent;
        m_nVipExp = Data.m_nVipExp;
		m_strGoogleID = Data.m_strGoogleID;
		m_strTstoreID = Data.m_strTstoreID;
		m_strBandGoogleID = Data.m_strBandGoogleID;
		m_strBandNStoreID = Data.m_strBandNStoreID;
		m_strKakaoGoogleID = Data.m_strKakaoGoogleID;
		m_strKorNStoreID = Data.m_strKorNStoreID;
    }
}
