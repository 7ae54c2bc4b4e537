/*
 * Shows animated recruit sprites beside the four training buildings (soldier, archer, knight,
 * siege) while each one is training, and hides them otherwise. Initialize must run first: it
 * creates one Academy per building type, and each Academy holds the index it uses to read the four
 * parallel static tables. CheckAndSetRecruit reads a building's production fields and then shows
 * or hides that type's sprites. SetIdleRecruit switches sprites that are already shown to the idle
 * animation, and InvisibleRecruit disables them. All sprites come from the tk2dManager singleton
 * and hang under the territory form UI transform.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// 영지 징병소 Recruit 관리 매니저(징병, 궁병, 기사, 공성)
/// </summary>
public class SoldierAcademyManager
{
    // 병종 타입별 이동 좌표
    private static readonly Vector3[] recruitPositions = new Vector3[]{ 
        new Vector3(-1670, -110, 0), // 징병소 좌표
        new Vector3(-1360, 10, 0), // 궁병소 좌표
        new Vector3(-1270, -350, 0), // 기사단 좌표
        new Vector3(-670, 440, 0)    // 공성대 좌표
    };

    // 병종 타입별 이동 좌표 오프셋
    private static readonly float[] recuritsDistance = new float[]{
        20, // 징병소 좌표
        20, // 궁병소 좌표
        50, // 기사단 좌표
        0    // 공성대 좌표
    };

    // 병종 타입별 Recruit 개수
    private static readonly int[] recuritsNum = new int[]{
        3, // 징병소
        3, // 궁병소
        2, // 기사단
        1  // 공성대
    };

    /// <summary>
    /// The four static arrays run in parallel and are read with academyIndex (0 to 3) from
    /// GetRecruitIndex, so a new building type needs an entry in each array at the same position.
    /// </summary>
    private static readonly tk2dManager.eTK2D_TYPE[] tk2dTypes = new tk2dManager.eTK2D_TYPE[]{
        tk2dManager.eTK2D_TYPE.SOLDIER, // 징병소 댐비 타입
        tk2dManager.eTK2D_TYPE.ARCHER, // 궁병소 댐비 타입
        tk2dManager.eTK2D_TYPE.KNIGHT, // 기사단 댐비 타입
        tk2dManager.eTK2D_TYPE.SIEGE  // 공성대 댐비 타입
    };

	// 맵에 설치되어 있는 징병소, 궁병소, 기사단, 공성대의 상태를 관리해주는 Class
    // 건물마다 Idle, Attack 상태가 있어서 Idle에서 Attack을 하게되면 댐비 캐릭터가 바껴줘야 한다.
    Dictionary<eBUILDINGTYPE, Academy> academies = new Dictionary<eBUILDINGTYPE, Academy>();

    public void Clear()
    {
    }

    /// <summary>
    /// This is the parent transform for every recruit sprite; it stays null until Initialize gets
    /// past its two guards.
    /// </summary>
    Transform territoryTransform = null;

    public void Initialize(DLG_TerritoryMain _territory)
    {
        // A null argument makes the is test false, so this returns early and academies stays
        // empty.
        if (_territory is DLG_TerritoryMain == false) return;
        // Without a form UI no Academy is created, and every later call then stops at its
        // ContainsKey check.
        if (_territory.container.formUI == null) return;

        territoryTransform = _territory.container.formUI.transform;

        // 징병소
        academies[eBUILDINGTYPE.SOLDIER] = new Academy();
        // GetRecruitIndex gives 0 for SOLDIER, so Init sizes tk2dIds from recuritsNum[0], which
        // makes three slots; KNIGHT gets index 2 and two slots.
        academies[eBUILDINGTYPE.SOLDIER].Init(GetRecruitIndex(eBUILDINGTYPE.SOLDIER));

        // 궁병소
        academies[eBUILDINGTYPE.ARCHER] = new Academy();
        academies[eBUILDINGTYPE.ARCHER].Init(GetRecruitIndex(eBUILDINGTYPE.ARCHER));

        // 기사단
        academies[eBUILDINGTYPE.KNIGHT] = new Academy();
        academies[eBUILDINGTYPE.KNIGHT].Init(GetRecruitIndex(eBUILDINGTYPE.KNIGHT));

        // 공성대
        academies[eBUILDINGTYPE.SIEGE] = new Academy();
        academies[eBUILDINGTYPE.SIEGE].Init(GetRecruitIndex(eBUILDINGTYPE.SIEGE));
    }

    /// <summary>
    /// Buildings that are not one of the four academy types are ignored; for the others, the
    /// training state decides between showing and hiding.
    /// </summary>
    public void CheckAndSetRecruit(Protocol.Plugin.Define.Building academy)
    {
        if (academy == null) return;

        // 징병소가 아니면 무시
        if (IsVisibleRecruitType(academy) == false) return;

        // 컴포넌트를 구해와서 Idle이나 Attack을 해준다.
        eBUILDINGTYPE buildingType = GetAcademyType(academy);

        // A building counts as training only when both Make_Unique and Make_Num are nonzero.
        if (IsOnTraining(academy))
        {
            ShowRecruit(buildingType);
        }
        else
        {
            InvisibleRecruit(buildingType);
        }
    }

    private void ShowRecruit(eBUILDINGTYPE buildingType)
    {
        if (buildingType == eBUILDINGTYPE.NONE) return;
        if (academies.ContainsKey(buildingType) == false) return;

        // The sprite type, base position and spacing all come from the same academyIndex, so they
        // stay consistent for one building.
        tk2dManager.eTK2D_TYPE _tk2dType = tk2dTypes[academies[buildingType].academyIndex];
        Vector3 _academyPos = recruitPositions[academies[buildingType].academyIndex];
        float _theDistance = recuritsDistance[academies[buildingType].academyIndex];

        // Each slot's previous sprite is disabled before a new one is fetched, so calling this
        // again replaces the sprites instead of stacking them.
        for(int i = 0; i < academies[buildingType].tk2dIds.Length; ++i)
        {
            long _tk2dId = academies[buildingType].tk2dIds[i];
            if (_tk2dId >= 0)
                NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(_tk2dId);

            // For example, KNIGHT uses index 2, base (-1270,-350,0) and spacing 50, which places
            // two recruits at x -1270 and -1220, both at z -60. SIEGE has one recruit and spacing
            // 0.
            Vector3 vPos = _academyPos;

            // * 각 병종 캐릭터간의 거리를 고려해서 재조정 한다.
            vPos.x += (i * _theDistance);
            vPos.z -= 60;

            // Idle, Attack이 있는 캐릭터중에는 한번은 attack를 재생해줘야하기 때문에 강제로 eSTATE_ATTACK인 tk2d를 가져와준다.(false는 내부에서 하려는 로딩을 강제로 막고 instance를 가져온다.)
            long tk2dId = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(_tk2dType, territoryTransform, vPos, 12), false);
            {
                // set direction
                NrTSingleton<tk2dManager>.Instance.SetDirection(tk2dId, tk2dManager.Tk2dObject.eDirection.SouthEast);

                // attack
                NrTSingleton<tk2dManager>.Instance.SetState(tk2dId, tk2dManager.Tk2dObject.eState.attack, true);
            }
            // The new ID is stored so that later idle and hide calls reach this sprite.
            academies[buildingType].tk2dIds[i] = tk2dId;
        }

        // The attack state is recorded so that SetIdleRecruit does not return early next time.
        academies[buildingType].SetState(tk2dManager.Tk2dObject.eState.attack);
    }

    /// <summary>
    /// This applies the same null and type filtering as CheckAndSetRecruit, then hands off to the
    /// private overload.
    /// </summary>
    public void SetIdleRecruit(Protocol.Plugin.Define.Building academy)
    {
        if (academy == null) return;

        // 징병소가 아니면 무시
        if (IsVisibleRecruitType(academy) == false) return;

        // 컴포넌트를 구해와서 Idle이나 Attack을 해준다.
        eBUILDINGTYPE buildingType = GetAcademyType(academy);

        SetIdleRecruit(buildingType);
    }

    private void SetIdleRecruit(eBUILDINGTYPE buildingType)
    {
        if (buildingType == eBUILDINGTYPE.NONE) return;
        if (academies.ContainsKey(buildingType) == false) return;

        // 이미 idle 상태면 return
        if (academies[buildingType].state == tk2dManager.Tk2dObject.eState.idle) return;

        for(int i = 0; i < academies[buildingType].tk2dIds.Length; ++i)
        {
            // IDs of zero or below (never assigned, or set to -1 when hidden) are skipped.
            if (academies[buildingType].tk2dIds[i] <= 0) continue;
            // idle
            NrTSingleton<tk2dManager>.Instance.SetState(academies[buildingType].tk2dIds[i], tk2dManager.Tk2dObject.eState.idle, true);
        }

        academies[buildingType].SetState(tk2dManager.Tk2dObject.eState.idle);
    }

    /// <summary>
    /// There is no type filter here; GetAcademyType returns NONE for a null or non-academy
    /// building, and the overload ignores NONE.
    /// </summary>
    public void InvisibleRecruit(Protocol.Plugin.Define.Building academy)
    {
        // 컴포넌트를 구해와서 Idle이나 Attack을 해준다.
        eBUILDINGTYPE buildingType = GetAcademyType(academy);
        InvisibleRecruit(buildingType);
    }

    private void InvisibleRecruit(eBUILDINGTYPE buildingType)
    {
        if (buildingType == eBUILDINGTYPE.NONE) return;
        if (academies.ContainsKey(buildingType) == false) return;

        for(int i = 0; i < academies[buildingType].tk2dIds.Length; ++i)
        {
            if (academies[buildingType].tk2dIds[i] > 0)
            {
                NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(academies[buildingType].tk2dIds[i]);
                // -1 marks the slot as empty, so idle and hide calls skip it until ShowRecruit
                // fills it again.
                academies[buildingType].tk2dIds[i] = -1;
            }
                
        }

        // After hiding, the state is reset to idle, so SetIdleRecruit does nothing until
        // ShowRecruit switches the state back to attack.
        academies[buildingType].SetState(tk2dManager.Tk2dObject.eState.idle);
    }

    /// <summary>
    /// 보이는 Recruit TYpe인지 체크(징병,궁병,기사,공성), 건물 페이스치기스 확인
    /// </summary>
    /// <param name="academy"></param>
    /// <returns></returns>
    private bool IsVisibleRecruitType(Protocol.Plugin.Define.Building academy)
    {
        if (academy == null) return false;

        // The building's function type is looked up by Building_Unique and compared as an int
        // against the four enum values.
        int type = Territory_Total_Manager.Get_Instance().Get_FunctionType(academy.Building_Unique);

        if (type != (int)eBUILDINGTYPE.SOLDIER &&
            type != (int)eBUILDINGTYPE.ARCHER &&
            type != (int)eBUILDINGTYPE.KNIGHT &&
            type != (int)eBUILDINGTYPE.SIEGE)
        {
            
            return false;
        }

        return true;
    }

    /// <summary>
    /// 징병소 Recruit 활성화 여부
    /// </summary>
    /// <param name="academy"></param>
    /// <returns></returns>
    private bool IsOnTraining(Protocol.Plugin.Define.Building academy)
    {
        if (academy == null) return false;
        if (academy.Make_Unique == 0 || academy.Make_Num == 0) return false;

        return true;
    }

    /// <summary>
    /// The returned index must match the order of the static arrays; only the four academy types
    /// are passed in by Initialize.
    /// </summary>
    private int GetRecruitIndex(eBUILDINGTYPE buildingType)
    {
        switch (buildingType)
        {
            case eBUILDINGTYPE.SOLDIER:
                return 0;
            case eBUILDINGTYPE.ARCHER:
                return 1;
            case eBUILDINGTYPE.KNIGHT:
                return 2;
            case eBUILDINGTYPE.SIEGE:
                return 3;
            default:
                return -1;
        }
    }

    private eBUILDINGTYPE GetAcademyType(Protocol.Plugin.Define.Building academy)
    {
        if (academy == null) return eBUILDINGTYPE.NONE;

        // This applies the same four-type test as IsVisibleRecruitType but returns the enum, or
        // NONE for anything else.
        eBUILDINGTYPE academyType = (eBUILDINGTYPE)Territory_Total_Manager.Get_Instance().Get_FunctionType(academy.Building_Unique);

        if (academyType != eBUILDINGTYPE.SOLDIER
            && academyType != eBUILDINGTYPE.ARCHER
            && academyType != eBUILDINGTYPE.KNIGHT
            && academyType != eBUILDINGTYPE.SIEGE
            )
        {
            return eBUILDINGTYPE.NONE;
        }

        return academyType;
    }

    /// <summary>
    /// Per-building record: its table index, one sprite ID per recruit, and the last animation
    /// state applied.
    /// </summary>
    private class Academy
    {
        public int academyIndex;
        /// <summary>
        /// The length comes from recuritsNum; a slot holds 0 until first shown and -1 after being
        /// hidden.
        /// </summary>
        public long[] tk2dIds;
        public tk2dManager.Tk2dObject.eState state;

        public void Init(int _academyIndex)
        {
            state = tk2dManager.Tk2dObject.eState.idle;
            tk2dIds = new long[recuritsNum[_academyIndex]];
            academyIndex = _academyIndex;
        }

        public void SetState(tk2dManager.Tk2dObject.eState _state)
        {
            state = _state;
        }
    }
}
