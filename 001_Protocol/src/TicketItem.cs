using ValtaNix;

/// <summary>
/// 교환권 정보
/// item_ticket_detail.VALDATEC
/// </summary>
public class TicketItem : NrTableData
{
    /// <summary>
    /// Values start at 1; zero is not a member.
    /// </summary>
    public enum TicketType
    {
        ALL = 1,
        RANDOM = 2,
        SELECT = 3,

    }

    // 교환권 고유번호
    public long ticketUnique;
    // 캐릭터 종류
    public int charKind;
    // 아이템 등급
    public int grade;

    public TicketItem()
    {
        Init();
    }

    public void Init()
    {
        ticketUnique = 0;
        charKind = 0;
        grade = 0;
    }

    public override void SetData(NDataReader.Row tsRow)
    {

        // Reset first so absent columns stay zero.
        Init();

        /// item_ticket_detail.VALDATEC

        int nCount = 0;
        tsRow.GetColumn(nCount++, out ticketUnique);		// 교환권 고유번호
        // Column 1 is skipped; char kind comes from column 2.
        nCount++;
        tsRow.GetColumn(nCount++, out charKind);			// 캐릭터 종류
        // Column 3 is skipped; grade comes from column 4.
        nCount++;
        tsRow.GetColumn(nCount++, out grade);				// 아이템 등급
    }
}
