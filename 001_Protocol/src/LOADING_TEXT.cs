/*
 * Holds one loading text row: a text index, a level range, a platform value and language fields,
 * read in order from columns 0 to 5.
 */
using ValtaNix;
using UnityEngine;

public class LOADING_TEXT : NrTableData
{
    // 텍스트 인덱스
    public long TEXT_IDX;
    // 최저 레벨
    public short MIN_LV;
    // 최고 레벨
    public short MAX_LV;
    // 출력 플랫폼
    public int m_nPlatform;
    //언어타입 
    public int Lang_Type;
    // 언어코드
    public string Lang_Idx = string.Empty;

    public LOADING_TEXT()
    {
        Init();
    }

    /// <summary>
    /// Init clears only the index and the level range, but SetData then overwrites all six fields.
    /// A range of 0 to 0 means any level when the manager filters.
    /// </summary>
    public void Init()
    {
        TEXT_IDX = 0L;
        MIN_LV = 0;
        MAX_LV = 0;
    }

    public override void SetData(NDataReader.Row tsRow)
    {
        Init();

        tsRow.GetColumn(0, out TEXT_IDX);
        tsRow.GetColumn(1, out MIN_LV);
        tsRow.GetColumn(2, out MAX_LV);
        tsRow.GetColumn(3, out m_nPlatform);
        tsRow.GetColumn(4, out Lang_Type);
        tsRow.GetColumn(5, out Lang_Idx);
    }
}
