using UnityEngine;

/// <summary>
/// A world map place the player asked to go to from a report, a list or a bookmark (cell
/// coordinates). WorldMapMove takes the open world map there; WORLDCHECK says the move waits for
/// the world map, which opens after leaving another scene.
/// </summary>
public class BookMarkManager : NrTSingleton<BookMarkManager>
{
    public int POS_X;
    public int POS_Y;
    public bool WORLDCHECK;

    private BookMarkManager()
    {
    }

    /// <summary>
    /// Moves the world map view to POS_X, POS_Y; false when the world map is not open. The
    /// waiting flag is cleared once moved.
    /// </summary>
    public bool WorldMapMove()
    {
        World_Main_Dlg worldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
        if (worldDlg == null)
        {
            return false;
        }
        worldDlg.move_view_tween(POS_X * WorldCellManager.CELL_WIDTH, POS_Y * WorldCellManager.CELL_HEIGHT, true);
        WORLDCHECK = false;
        return true;
    }
}
