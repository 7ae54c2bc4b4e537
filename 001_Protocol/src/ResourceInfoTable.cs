/*
 * One row of the resource table: its id, map position, item unique and maximum count, image, group
 * and language key, each read from a fixed column. Init sets every field back to zero or empty.
 */
using static ValtaNix.NDataReader;
using TsLibs;
using UnityEngine;

public class ResourceInfoTable : NrTableData
{
    public string DUNGEON_IMAGE;
    public int GROUP_ASSIGNED;
    public int ITEM_MAXNUM;
    public long ITEM_UNIQUE;
    public int LANG_TYPE;

    public ResourceInfoTable()
    {
        this.DUNGEON_IMAGE = string.Empty;
        this.LANG_IDX = string.Empty;
        this.Init();
    }

    public void Init()
    {
        this.RESOURCE_UNIQUE = 0;
        this.POSX = 0;
        this.POSY = 0;
        this.ITEM_UNIQUE = 0L;
        this.ITEM_MAXNUM = 0;
        this.DUNGEON_IMAGE = string.Empty;
        this.GROUP_ASSIGNED = 0;
        this.LANG_TYPE = 0;
        this.LANG_IDX = string.Empty;
    }

    public override void SetData(Row tsRow)
    {
        // Init runs first, so every field starts from its default before the row is read. Columns
        // 1 to 3 and 9 are not read.
        this.Init();
        tsRow.GetColumn(0, out this.RESOURCE_UNIQUE);
        tsRow.GetColumn(4, out this.POSX);
        tsRow.GetColumn(5, out this.POSY);
        tsRow.GetColumn(6, out this.ITEM_UNIQUE);
        tsRow.GetColumn(7, out this.ITEM_MAXNUM);
        tsRow.GetColumn(8, out this.DUNGEON_IMAGE);
        tsRow.GetColumn(10, out this.GROUP_ASSIGNED);
        tsRow.GetColumn(11, out this.LANG_TYPE);
        tsRow.GetColumn(12, out this.LANG_IDX);
    }

    public int RESOURCE_UNIQUE;
    public int POSX;
    public int POSY;
    public string LANG_IDX;
}
