/*
 * Keeps one tk2d monster sprite for each world map cell, keyed by the cell's coordinates and
 * mapped to the object id that tk2dManager issues. The two IssueTk2dMonster overloads create a
 * sprite the first time a cell is seen and only reparent it on later calls. SendAwayTk2dMonster
 * parks a sprite under a hidden pool root but keeps its entry. DismissTk2dMonster and a die state
 * in SetMonsterState drop the entry. Initialize (and Clear) disables every tracked sprite and
 * empties the map, so all later issues start fresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMonsterTk2dIssuer : NrTSingleton<WorldMonsterTk2dIssuer>
{

    /// <summary>
    /// Cell key from GetKey to tk2d object id; for example cell (3,7) is stored under "3_7", so any
    /// two CELL_POS with the same coordinates share one sprite.
    /// </summary>
    Dictionary<string, long> monsterTk2dIds = new Dictionary<string, long>();

    WorldMonsterTk2dIssuer()
    {
    }

    GameObject diablePoolRoot = null;
    /// <summary>
    /// Lazily creates the pool root at z -100 and marks it DontDestroyOnLoad so parked sprites
    /// survive scene loads; Unity's null check recreates it if it was destroyed.
    /// </summary>
    GameObject DiablePoolRoot
    {
        get
        {
            if (diablePoolRoot == null)
            {
                diablePoolRoot = new GameObject("@WorldMonsterPool");
                diablePoolRoot.transform.position = new Vector3(0f, 0f, -100f);
                Object.DontDestroyOnLoad(diablePoolRoot);
            }
            return diablePoolRoot;
        }
    }

    #region [주인 초기화]
    public void Clear()
    {
        Initialize();
    }


    /// <summary>
    /// Disables each tracked id before clearing, so no sprite is left active without an entry;
    /// always returns true.
    /// </summary>
    public bool Initialize()
    {
        foreach (var item in monsterTk2dIds)
            NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(item.Value);

        monsterTk2dIds.Clear();
        return true;
    }

    #endregion

    #region [몬스터 관리]

    /// <summary>
    /// 몬스터 보이기용 메서드
    /// </summary>
    public void IssueTk2dMonster(
        CELL_POS cellPos,
        tk2dManager.eTK2D_TYPE image_type,
        UIWidget parent, int layer = 12)
    {
        if (cellPos == null)
            return;
        if (parent == null || parent.gameObject == null)
            return;

        string key = GetKey(cellPos);

        //중복 체크
        Vector3 offset = Vector3.zero;

        // For a cell already tracked, only the parent and layer change; image_type is not applied
        // again, so a different image for the same cell keeps the old sprite.
        if (monsterTk2dIds.ContainsKey(key))
        {
            NrTSingleton<tk2dManager>.Instance.SetParent(monsterTk2dIds[key],
                parent.transform, offset);
            NrTSingleton<tk2dManager>.Instance.GetTk2Obj(monsterTk2dIds[key]).SetLayer(layer);
        }
        else
        {
            // The option is built with a fixed 12, and the caller's layer is applied afterwards
            // through SetLayer.
            long tk2d_id = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(
                new tk2dManager.Tk2dOption(
                    image_type, parent.transform, offset, 12), false);
            NrTSingleton<tk2dManager>.Instance.GetTk2Obj(tk2d_id).SetLayer(layer);

            // Range(0, 100) yields 0..99, so values 51..99 (49 of 100) turn the sprite SouthEast;
            // otherwise it keeps its default direction unless FistMilitary.IsActive forces
            // SouthEast below.
            int rand = UnityEngine.Random.Range(0, 100);
            if (rand > 50) NrTSingleton<tk2dManager>.Instance.SetDirection(tk2d_id,
                tk2dManager.Tk2dObject.eDirection.SouthEast);
            if (FistMilitary.IsActive) NrTSingleton<tk2dManager>.Instance.SetDirection(tk2d_id,
                tk2dManager.Tk2dObject.eDirection.SouthEast);

            NrTSingleton<tk2dManager>.Instance.SetState(tk2d_id, tk2dManager.Tk2dObject.eState.idle);

            // Recorded only after setup, so later calls for this cell take the reparent branch.
            monsterTk2dIds[key] = tk2d_id;
        }
    }

    /// <summary>
    /// 몬스터 보이기, 이곳에서 몬스터 id 값들을 딕셔너리로 관리해준다.
    /// </summary>
    public void IssueTk2dMonster(
        CELL_POS cellPos,
        tk2dManager.eTK2D_TYPE image_type,
        AutoSpriteControlBase parent)
    {
        if (cellPos == null)
            return;
        if (parent == null || parent.gameObject == null)
            return;

        string key = GetKey(cellPos);

        //중복 체크


        Vector3 offset = (Vector3)(parent.GetSize() / 2f);
        // Offset is half the parent size with y flipped and z fixed at 2; for example a size of
        // (80,60) gives (40,-30,2).
        offset.y *= -1;
        offset.z = 2;

        // Unlike the UIWidget overload, this overload leaves the layer unchanged on both paths.
        if (monsterTk2dIds.ContainsKey(key))
        {
            NrTSingleton<tk2dManager>.Instance.SetParent(monsterTk2dIds[key],
                parent.transform, offset);
        }
        else
        {
            //몬스터 이미지 넣어주기
            long tk2d_id = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(
                new tk2dManager.Tk2dOption(image_type, parent.transform, offset, 12));

            int rand = UnityEngine.Random.Range(0, 100);
            if (rand > 50) NrTSingleton<tk2dManager>.Instance.SetDirection(tk2d_id,
                tk2dManager.Tk2dObject.eDirection.SouthEast);
            if (FistMilitary.IsActive) NrTSingleton<tk2dManager>.Instance.SetDirection(tk2d_id,
                tk2dManager.Tk2dObject.eDirection.SouthEast);

            NrTSingleton<tk2dManager>.Instance.SetState(tk2d_id, tk2dManager.Tk2dObject.eState.idle);

            monsterTk2dIds[key] = tk2d_id;
        }
    }

    //몬스터 상태설정 메서드
    public void SetMonsterState(CELL_POS cellPos,
        tk2dManager.Tk2dObject.eState state, bool loop,
        tk2dManager.Tk2dObject.eDirection direction)
    {
        if (cellPos == null)
            return;

        string key = GetKey(cellPos);

        // Only tracked cells are affected; an unknown cell is ignored.
        if (!monsterTk2dIds.ContainsKey(key)) return;

        long id = monsterTk2dIds[key];
        // Direction is applied before either branch, so it holds for die as well.
        NrTSingleton<tk2dManager>.Instance.SetDirection(id, direction);
        if (state == tk2dManager.Tk2dObject.eState.die)
        {
            // A die state plays once and then calls CallOnPlayEnd. The sprite is moved under the
            // main world dialog when that dialog exists, and its entry is removed. A later issue
            // for the cell then creates a new sprite, and Initialize no longer disables this one.
            NrTSingleton<tk2dManager>.Instance.PlayAndStop(id, state, CallOnPlayEnd);

            World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>
                (G_ID.NEW_WORLD_MAIN_DLG, string.Empty);
            if(dlg != null)
                NrTSingleton<tk2dManager>.Instance.SetParent(id, dlg.container.formUI.transform);

            monsterTk2dIds.Remove(key);
        }
        else
            NrTSingleton<tk2dManager>.Instance.SetState(id, state, loop);
    }


    /// <summary>
    /// 몬스터를 숨기기용으로 만든 코드다.
    /// </summary>
    public void SendAwayTk2dMonster(CELL_POS cellPos)
    {
        if (cellPos == null)
            return;

        string key = GetKey(cellPos);

        //딕셔너리에 있는 경우, 풀로 옮긴다.
        if (monsterTk2dIds.ContainsKey(key))
            NrTSingleton<tk2dManager>.Instance.SetParent(monsterTk2dIds[key], DiablePoolRoot.transform, Vector3.zero);
    }




    //몬스터를 삭제해준다.
    public void DismissTk2dMonster(CELL_POS cellPos)
    {
        if (cellPos == null)
            return;

        string key = GetKey(cellPos);

        //딕셔너리에 있는 경우, 비활성화한다.
        if (monsterTk2dIds.ContainsKey(key))
        {
            // Disables the object and forgets the id, so the next issue for the cell creates a new
            // sprite.
            NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(monsterTk2dIds[key]);
            monsterTk2dIds.Remove(key);
        }
    }


    #endregion

    #region [내부 로직]

    /// <summary>
    /// Builds "X_Y" from the cell coordinates; a null cell gives an empty string, though every
    /// caller has already returned on null.
    /// </summary>
    string GetKey(CELL_POS cellPos)
    {
        if (cellPos == null)
            return string.Empty;

        return string.Format("{0}_{1}", cellPos.m_iPosX, cellPos.m_iPosY);
    }

    /// <summary>
    /// Runs after the die animation; it sets a timer value of 10 on the finished sprite.
    /// </summary>
    void CallOnPlayEnd(long id)
    {
        NrTSingleton<tk2dManager>.Instance.SetTimer(id, 10);
    }


    #endregion
}
