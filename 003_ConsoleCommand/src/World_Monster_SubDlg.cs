/*
 * Represents one reusable monster marker on the world map, built from a UI prefab placed under the
 * world main dialog. Create instantiates the prefab and binds its controls. UseOn shows the
 * marker. UseOff hides it, resets its texture, can hand the tk2d monster for its cell back to
 * WorldMonsterTk2dIssuer, and removes the tracked effects. SetMonsterImage stores the cell
 * position that SetMonsterState and UseOff later pass to the issuer, so it must run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using Master_Server;


public class World_Monster_SubDlg
{
    /// <summary>
    /// Set by SetIsAlreadyExist and cleared by UseOff.
    /// </summary>
    public bool bIsAlreadyExist = false;

    public DataBindContext dataBindContext;
    public GameObject goDlg;
    public UIWidget rootContainer;

    public UITexture DT_World_Monster_Base;

    public UITexture DT_Monster;

    public UISprite DT_MonsterName;
    public UILabel La_MonsterName;
    public UITextButton BT_Monster;

    private bool bUse = false;
    /// <summary>
    /// The cell is the key WorldMonsterTk2dIssuer uses for this marker's animated monster.
    /// </summary>
    private CELL_POS cellPos;

    /// <summary>
    /// Stays -1 until Create assigns the unit id.
    /// </summary>
    public long unitId = -1;

    /// <summary>
    /// Holds the effects registered through AddEffect; UseOff removes them all and then empties the
    /// list.
    /// </summary>
    public List<BaseEffect> effectList = new List<BaseEffect>();

    public bool IsUse
    {
        get { return bUse; }
    }

    public void UseOn()
    {
        bUse = true;

        DT_World_Monster_Base.gameObject.SetActive(true);
        DT_MonsterName.gameObject.SetActive(true);
        La_MonsterName.gameObject.SetActive(true);
        DT_Monster.gameObject.SetActive(true);
        BT_Monster.gameObject.SetActive(true);
    }

    public void UseOff(bool removeTk2dUnit = true)
    {
        bUse = false;
        bIsAlreadyExist = false;

        DT_World_Monster_Base.gameObject.SetActive(false);
        DT_MonsterName.gameObject.SetActive(false);
        La_MonsterName.gameObject.SetActive(false);
        DT_Monster.gameObject.SetActive(false);
        BT_Monster.gameObject.SetActive(false);
        // Swaps in a transparent atlas texture so a reused marker shows nothing from its previous
        // monster.
        DT_Monster.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");

        // Callers pass false to keep the tk2d monster issued for this cell.
        if (removeTk2dUnit)
            NrTSingleton<WorldMonsterTk2dIssuer>.Instance.SendAwayTk2dMonster(cellPos);

        for (var i = 0; i < effectList.Count; i++)
        {
            // Null entries are skipped, and the list is cleared afterwards in every case.
            if (effectList[i] != null)
            {
                BaseEffectManager.GetInstance().RemoveInstantEffect(effectList[i].GetInstantEffectKey());
            }
        }
        effectList.Clear();
    }

    public void SetIsAlreadyExist()
    {
        bIsAlreadyExist = true;
    }

    public void CreateControl()
    {
        string strControlPath = "World/DLG_World_Monster_mobile";
        GameObject pResObject = (GameObject)Resources.Load(string.Format("UI/{0}", strControlPath));
        goDlg = (GameObject)GameObject.Instantiate(pResObject, Vector3.zero, Quaternion.identity);
        // Requires the world main dialog to already exist, because the marker is parented to its
        // transform.
        World_Main_Dlg worldMainDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
        // Passing false keeps the prefab's local transform instead of its world position.
        goDlg.transform.SetParent(worldMainDlg.transform, false);
        goDlg.transform.localScale = Vector3.one;

        dataBindContext = goDlg.GetComponent<DataBindContext>();
        rootContainer = goDlg.GetComponent<UIWidget>();

        DT_World_Monster_Base = dataBindContext.Get<UITexture>("DT_World_Monster_Base");

        DT_Monster = dataBindContext.Get<UITexture>("DT_Monster");

        DT_MonsterName = dataBindContext.Get<UISprite>("DT_MonsterName");
        La_MonsterName = dataBindContext.Get<UILabel>("La_MonsterName");
        BT_Monster = dataBindContext.Get<UITextButton>("BT_Monster");
    }

    public void SetPos(Vector2 _pos)
    {
        // The position uses only x and y; the Vector3 built from two values sets z to 0.
        rootContainer.transform.localPosition = new Vector3(_pos.x, _pos.y);
    }

    public void SetPosZ(float _z)
    {
    }

    public static World_Monster_SubDlg Create(long unitID)
    {
        World_Monster_SubDlg subdlg = new World_Monster_SubDlg();
        subdlg.CreateControl();
        subdlg.unitId = unitID;
        return subdlg;
    }

    public void AddEffect(BaseEffect effect)
    {
        if (effect != null)
        {
            effectList.Add(effect);
        }
    }


    public void SetMonsterImage(CELL_POS cell_pos, tk2dManager.eTK2D_TYPE image_type, tk2dManager.Tk2dObject.eState state = tk2dManager.Tk2dObject.eState.idle)
    {
        cellPos = cell_pos;

        DT_Monster.gameObject.layer = (int)UnityDefine.TsLayer.NPC;
        // Moves DT_Monster to the NPC layer and asks the issuer to attach the animated monster for
        // this cell to it.
        NrTSingleton<WorldMonsterTk2dIssuer>.Instance.IssueTk2dMonster(cellPos, image_type, DT_Monster, 12);
    }

    public void SetMonsterState(tk2dManager.Tk2dObject.eState state, bool loop, tk2dManager.Tk2dObject.eDirection direction = tk2dManager.Tk2dObject.eDirection.SouthWest)
    {
        NrTSingleton<WorldMonsterTk2dIssuer>.Instance.SetMonsterState(cellPos, state, loop, direction);
    }
}
