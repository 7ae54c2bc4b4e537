/*
 * One battle grid table row: a grid id and an x,y position, read by SetData from columns 0, 1 and
 * 2 in that order.
 */
using ValtaNix;
using static ValtaNix.NDataReader;
using UnityEngine;

public class BATTLE_GRID_DATA : NrTableData
{
    public int GRID_ID;
    public int POS_X;
    public int POS_Y;
    public BATTLE_GRID_DATA()
    {
        Init();
    }

    public void Init()
    {
        GRID_ID = 0;
        POS_X = 0;
        POS_Y = 0;
    }

    public override void SetData(Row tsRow)
    {
        Init();
        int columnOrder = 0;
        tsRow.GetColumn(columnOrder++, out GRID_ID);
        tsRow.GetColumn(columnOrder++, out POS_X);
        tsRow.GetColumn(columnOrder++, out POS_Y);
    }
}
