/*
 * Draws a square window of cells around the world map's screen centre as two GridQuad overlays,
 * one for placeable cells and one for shape cells that are blocked. SetOption builds both quads on
 * first use, gives them the same options with different textures, and shows them. Showing runs a
 * first refresh and registers the parameterless RefreshPosition with WorldCellManager to run after
 * units are added, and hiding unregisters it. Each refresh rebuilds both tables from the base
 * shape and the current cell state unless the grid is fixed, and Clear hides and releases both
 * quads.
 */
using System;
using UnityEngine;

public class WorldMapGrid : NrTSingleton<WorldMapGrid>
{
    private GridQuad worldGrid;
    private GridQuad invalidGrid;
    /// <summary>
    /// While true, RefreshPosition returns at once and both quads stay where they were.
    /// </summary>
    private bool m_bIsGridFixed;
    private WorldMapGrid.Options options = default(WorldMapGrid.Options);

    private WorldMapGrid()
    {
    }

    public void Clear()
    {
        m_bIsGridFixed = false;
        // Hiding comes before release so the post-add callback is unregistered while worldGrid is
        // still non-null; once it is null, ShowGrid returns early.
        ShowGrid(false);

        if (worldGrid != null)
        {
            worldGrid.Release();
            worldGrid = null;
        }

        if (invalidGrid != null)
        {
            invalidGrid.Release();
            invalidGrid = null;
        }
    }

    public void SetGridFixed(bool a_bIsFixed) { m_bIsGridFixed = a_bIsFixed; }
    public bool IsGridFixed() { return m_bIsGridFixed; }

    public void SetOption()
    {
        WorldMapGrid.Options defaultOptions = new WorldMapGrid.Options();
        defaultOptions.DefaultSetting();
        SetOption(defaultOptions);
    }

    public void SetOption(WorldMapGrid.Options _options)
    {
        options = _options;

        // The quads are built only once, so a later call with another scale or tile size keeps the
        // old quads and only reapplies table, parent, position and texture.
        if (worldGrid == null)
        {
            worldGrid = new GridQuad((int)options.scale.x, (int)options.scale.y, options.tileSize, true);
            invalidGrid = new GridQuad((int)options.scale.x, (int)options.scale.y, options.tileSize, true);
        }

        worldGrid.SetGridTable(options.gridTable);
        worldGrid.Parent = options.parent;
        worldGrid.Position = options.localposition;
        worldGrid.SetGridTexture(options.defaultTexture);

        invalidGrid.SetGridTable(options.gridTable);
        invalidGrid.Parent = options.parent;
        invalidGrid.Position = options.localposition;
        invalidGrid.SetGridTexture(options.invalidTexture);

        ShowGrid(true);
    }

    public void ShowGrid(bool show)
    {
        if (worldGrid == null)
        {
            return;
        }

        worldGrid.ShowGrid(show);
        invalidGrid.ShowGrid(show);

        if (show)
        {
            RefreshPosition(true);
            NrTSingleton<WorldCellManager>.Instance.AddPostActionOnAddUnit(new Action(RefreshPosition));
        }
        else
        {
            NrTSingleton<WorldCellManager>.Instance.RemovePostActionOnAddUnit(new Action(RefreshPosition));
        }
    }

    public void RefreshPosition(bool onFirstLoad)
    {
        if (m_bIsGridFixed)
        {
            return;
        }

        if (worldGrid == null || !worldGrid.IsShow)
        {
            return;
        }

        World_Main_Dlg worldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
        if (worldDlg == null)
        {
            Debug.LogError("world map is null.");
            return;
        }

        // The centre is converted to server cells and truncated; calls other than the first load
        // shift it by one cell on each axis.
        Vector2 screenCenter = worldDlg.Get_ScreenCenter_Position();
        Vector2 centerCell = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(screenCenter.x, screenCenter.y);
        centerCell.x = (int)centerCell.x;
        centerCell.y = (int)centerCell.y;

        if (!onFirstLoad)
        {
            centerCell += new Vector2(1f, 1f);
        }

        // With scale 6 and centre (50, 40), the window starts at (47, 37) and covers cells 47 to
        // 52 and 37 to 42.
        Vector2 startCell = centerCell - options.scale * 0.5f;

        // 배치 가능 영역과 불가 영역을 기본 테이블에서 복사해 시작
        bool[][] validTable = new bool[options.gridTable.Length][];
        bool[][] invalidTable = new bool[options.gridTable.Length][];
        for (int row = 0; row < validTable.Length; row++)
        {
            int length = options.gridTable[row].Length;

            validTable[row] = new bool[length];
            Array.Copy(options.gridTable[row], validTable[row], length);

            invalidTable[row] = new bool[length];
            Array.Copy(options.gridTable[row], invalidTable[row], length);
        }

        // Tables are indexed [x][y]; the loops expect gridTable to be at least scale.x by scale.y.
        for (int x = 0; x < (int)options.scale.x; x++)
        {
            for (int y = 0; y < (int)options.scale.y; y++)
            {
                Vector2 cell = new Vector2(startCell.x + x, startCell.y + y);

                bool isEmpty = NrTSingleton<WorldCellManager>.Instance.IsCellEmpty((int)cell.x, (int)cell.y, 1, 1);
                bool isFlagArea = NrTSingleton<NrTableWorld_FlagSet_Manager>.Instance.IsFlagSetArea((int)cell.x, (int)cell.y);
                bool isDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsInDeathLandCell((int)cell.x, (int)cell.y);

                // A cell is blocked when occupied, outside a flag area while flag areas are
                // required, or in death land. Only blocked cells inside the shape move from the
                // valid table to the invalid one; cells outside the shape stay off in both.
                bool blocked = !isEmpty || (options.useFlagArea && !isFlagArea) || isDeathLand;
                if (blocked && validTable[x][y])
                {
                    validTable[x][y] = false;
                    invalidTable[x][y] = true;
                }
                else
                {
                    invalidTable[x][y] = false;
                }
            }
        }

        // Cells become local position by tile size, with y negated and z at -100 as in
        // SetDefaultParent.
        Vector3 gridPosition = new Vector3(centerCell.x * options.tileSize, -centerCell.y * options.tileSize, -100f);

        worldGrid.Position = gridPosition;
        worldGrid.SetGridTable(validTable);

        invalidGrid.Position = gridPosition;
        invalidGrid.SetGridTable(invalidTable);
    }

    public void RefreshPosition()
    {
        RefreshPosition(false);
    }

    public struct Options
    {
        public Vector2 scale;
        public float tileSize;
        public Texture defaultTexture;
        public Texture invalidTexture;
        public Transform parent;
        public Vector3 localposition;
        public bool[][] gridTable;
        public bool useFlagArea;

        /// <summary>
        /// The default is a 6 by 6 window at world cell width with its corners cut off, restricted
        /// to flag areas.
        /// </summary>
        public void DefaultSetting()
        {
            SetTileSize(WorldCellManager.CELL_WIDTH);
            SetScale(6);
            SetDefaultParent();
            SetDefaultTexture();

            gridTable = new bool[][]
            {
                new bool[] { false, false, true, true, false, false },
                new bool[] { false, true,  true, true, true,  false },
                new bool[] { true,  true,  true, true, true,  true  },
                new bool[] { true,  true,  true, true, true,  true  },
                new bool[] { false, true,  true, true, true,  false },
                new bool[] { false, false, true, true, false, false },
            };

            useFlagArea = true;
        }

        public void SetDefaultParent()
        {
            // Without the world dialog an error is logged and parent and localposition keep their
            // previous values.
            World_Main_Dlg worldDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
            if (worldDlg == null)
            {
                Debug.LogError("world map is null.");
                return;
            }

            SetParent(worldDlg.container.formUI.transform);

            Vector2 screenCenter = worldDlg.Get_ScreenCenter_Position();
            localposition = new Vector3(screenCenter.x, -screenCenter.y, -100f);
        }

        public void SetDefaultTexture()
        {
            // Other platforms than Android and iPhone use the path with no suffix; the line2
            // texture marks valid cells.
            string suffix = string.Empty;
            if (TsPlatform.IsAndroid)
            {
                suffix = "_mobile_and.assetbundle";
            }
            else if (TsPlatform.IsIPhone)
            {
                suffix = "_mobile_ios.assetbundle";
            }

            string path = string.Format("bundle/world/enthrone_line2{0}", suffix);
            SetDefaultTexture(path);

            path = string.Format("bundle/world/enthrone_line{0}", suffix);
            SetInvalidTexture(path);
        }

        public void SetTileSize(int a_nSize) { tileSize = a_nSize; }

        public void SetScale(int a_nScale)
        {
            scale = new Vector2(a_nScale, a_nScale);
        }

        /// <summary>
        /// Builds an all-true square of the given size, a shape with no cut corners.
        /// </summary>
        public void SetGridTile(int a_nScale)
        {
            gridTable = new bool[a_nScale][];
            for (int row = 0; row < a_nScale; row++)
            {
                gridTable[row] = new bool[a_nScale];
                for (int col = 0; col < a_nScale; col++)
                {
                    gridTable[row][col] = true;
                }
            }
        }

        public void SetParent(Transform a_tParent) { parent = a_tParent; }

        public void SetDefaultTexture(string a_strPath)
        {
            defaultTexture = TsPlatform.Operator.GetTextureAtFile(a_strPath);
        }

        public void SetInvalidTexture(string a_strPath)
        {
            invalidTexture = TsPlatform.Operator.GetTextureAtFile(a_strPath);
        }
    }
}
