/*
 * Holds one row of the box-contents table: the box it belongs to, one contained item and that
 * item's quantity.
 */
using UnityEngine;
using Row = ValtaNix.NDataReader.Row;

public class BoxItem : NrTableData
{
    public enum boxType
    {
        ALL = 1,
        RANDOM = 2,
        SELECT = 3,
    }
	
	public long boxUnique = 0;
	public long itemUnique = 0;
	public int itemNum = 0;
	
    public BoxItem() { this.Init(); }
    public void Init() { 
		boxUnique = 0;
		itemUnique = 0;
		itemNum = 0; 
	} 
	public override void SetData(Row tsRow)
    { 
        Init();
        int ncol = 0;
		tsRow.GetColumn(ncol++, out boxUnique);
        // Skips column 1, so itemUnique reads column 2 and itemNum reads column 4.
        ncol++;
		tsRow.GetColumn(ncol++, out itemUnique);
        ncol++;
		tsRow.GetColumn(ncol++, out itemNum);
    }
}
