/*
 * Holds one time-shop row. SetData first zeroes every field through Init, then copies columns into
 * the fields in a fixed order.
 */
using Row = ValtaNix.NDataReader.Row;

public class TIMESHOP_DATA : NrTableData
{
	public long	 m_IDX;
	public int    m_CharKind;
	public int    m_Grade;
	public int    m_Rate;
	public int    m_Price_Cash;
	public byte   m_view_cash;
	public long	m_special;


	public TIMESHOP_DATA()
	{
		Init();
	}

	public void Init()
	{
		m_IDX = 0;
		m_CharKind = 0;
		m_Grade = 0;
		m_Rate = 0;
		m_Price_Cash = 0;
		m_view_cash = 0;
		m_special = 0;
	}

	public override void SetData( Row row)
	{
		Init();
		int iColumn = 0;

		row.GetColumn( iColumn++, out m_IDX );
		row.GetColumn( iColumn++, out m_CharKind );
		// Column 2 sits between char kind and grade and is not read, so grade comes from column 3.
		iColumn++;
		row.GetColumn( iColumn++, out m_Grade );
		row.GetColumn( iColumn++, out m_Rate );
		row.GetColumn( iColumn++, out m_Price_Cash );
		row.GetColumn( iColumn++, out m_view_cash );
		row.GetColumn( iColumn++, out m_special );
	}
};
