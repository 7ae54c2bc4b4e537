/*
 * Shows a topmost focus marker for placing a guild building. It has two images: one is shown for a
 * building of one cell and the other for any other size. SetCoord converts the server center cell,
 * shifted by the operation-area size, to client coordinates and centers the panel there.
 */
using Protocol;
using UnityEngine;
using UnityForms;

public class DLG_World_GuildBuilding : EzForm
{
    #region Member Variables
    private UnityForms.DrawTexture DT_World_Guildbuilding_1;

    private UnityForms.DrawTexture DT_World_Guildbuilding_2;
    #endregion
    #region UI Functions


    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll((eUIOsType)3, ref form, "World/DLG_World_GuildBuilding_SetFocus_mobile",
            G_ID.WORLDGUILDBUILDING_DLG, false);

        base.TopMost = true;

        SetLocation(0, 0, G_UI_LAYER.UILAYER_NOTICE);
        SetScreenCenter();
    }


    public override void SetComponent()
    {
        this.DT_World_Guildbuilding_1 = (base.GetControl("DT_World_Guildbuilding_1") as UnityForms.DrawTexture);

        this.DT_World_Guildbuilding_2 = (base.GetControl("DT_World_Guildbuilding_2") as UnityForms.DrawTexture);

        // Shifts the second image half a cell left and negates its y after adding half a cell.
        // With a cell width of 48, the shift is 24.
        int half_size = WorldCellManager.CELL_WIDTH / 2;
        ((AutoSpriteControlBase)DT_World_Guildbuilding_2).SetLocation(DT_World_Guildbuilding_2.transform.localPosition.x - half_size,
            -(DT_World_Guildbuilding_2.transform.localPosition.y + half_size));
    }

    public override void OnLoad()
    {
        base.OnLoad();
    }

    #endregion
    #region Event Function

    #endregion

    // 길드 건물 셀 갯수대로 이미지 보여주기
    public void SetSizeImage(int i32BDCellSize)
    {
        // A size of exactly 1 shows the second image, and any other value, including 0 or a
        // negative number, shows the first.
        if (i32BDCellSize == 1)
        {
            DT_World_Guildbuilding_1.Visible = false;
            DT_World_Guildbuilding_2.Visible = true;
        }
        else
        {
            DT_World_Guildbuilding_1.Visible = true;
            DT_World_Guildbuilding_2.Visible = false;
        }
    }

    // 길드건물 셋팅 UI 위치 보정(서버 좌표계 사용, 건설위치 Center)
    public void SetCoord(Vector2 _center)
    {
        
        Vector2 cellPos = Vector2.zero;

        // Truncates toward zero, then offsets by the operation-area size in both axes.
        cellPos.x = (int)System.Math.Truncate((double)(_center.x)) + (int)WORLD_POS.SIZE_1_OPERATION_AREA;
        cellPos.y = (int)System.Math.Truncate((double)(_center.y)) + (int)WORLD_POS.SIZE_1_OPERATION_AREA;   

        Vector2 clientPos = WorldCellManager.Instance.Convert_Scale_Server_ToClient((int)cellPos.x, (int)cellPos.y);
        // Subtracts half the panel's size so the panel's center, not its corner, sits on the
        // converted point.
        SetLocalPos(clientPos.x - InteractivePanel.width * 0.5f, clientPos.y - InteractivePanel.height * 0.5f, -120f);
    }
}   
