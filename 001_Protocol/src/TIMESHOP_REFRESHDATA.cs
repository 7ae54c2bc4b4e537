/*
 * Holds one refresh row. SetData zeroes the fields through Init, then reads columns 0, 1 and 2
 * into count, item unique and item number, in that order.
 */
using Row = ValtaNix.NDataReader.Row;

public class TIMESHOP_REFRESHDATA : NrTableData
{
    public short m_i16RefreshCount;
    public int m_i32ItemUnique;
    public long m_i64ItemNum;

	public TIMESHOP_REFRESHDATA()
	{
		Init();
	}

	public void Init()
	{
		m_i16RefreshCount = 0;
		m_i32ItemUnique = 0;
		m_i64ItemNum = 0;
	}

	public override void SetData( Row row)
	{
		Init();
		int iColumn = 0;

		row.GetColumn( iColumn++, out  m_i16RefreshCount);
		row.GetColumn( iColumn++, out  m_i32ItemUnique);
		row.GetColumn( iColumn++, out  m_i64ItemNum);
	}
};
