using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 영지 주민 관리 매니저, in the form of SoldierAcademyManager: the townsfolk who walk to and fro
/// between the town's streets while the territory is shown. DLG_TerritoryMain starts them once the
/// castle no longer burns and clears them when it hides.
/// </summary>
public class ResidentManager
{
    // 주민이 오가는 길: 각 주민의 시작점과 끝점
    private static readonly Vector3[][] residentPaths = new Vector3[][]{
        new Vector3[]{ new Vector3(-900, -300, -60), new Vector3(-600, -450, -60) },
        new Vector3[]{ new Vector3(-500, 100, -60), new Vector3(-200, -50, -60) },
    };

    // 주민별 댐비 타입
    private static readonly tk2dManager.eTK2D_TYPE[] residentTypes = new tk2dManager.eTK2D_TYPE[]{
        tk2dManager.eTK2D_TYPE.RESIDENT_MALE,
        tk2dManager.eTK2D_TYPE.RESIDENT_FEMALE,
    };

    private const float WALK_SPEED = 30f;

    List<Resident> residents = new List<Resident>();

    /// <summary>
    /// Starts every resident at the first end of his path; a second call while they walk starts
    /// them afresh.
    /// </summary>
    public void Initialize(DLG_TerritoryMain _territory)
    {
        if (_territory == null) return;
        if (_territory.container.formUI == null) return;

        Clear();
        Transform territoryTransform = _territory.container.formUI.transform;

        for (int i = 0; i < residentPaths.Length; ++i)
        {
            Resident resident = new Resident();
            resident.path = residentPaths[i];
            resident.target = 0;
            resident.tk2dId = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(residentTypes[i % residentTypes.Length], territoryTransform, resident.path[0], 12), false);
            residents.Add(resident);
            WalkOn(resident);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < residents.Count; ++i)
        {
            if (residents[i].tk2dId > 0)
            {
                NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(residents[i].tk2dId);
            }
            residents[i].tk2dId = -1;
        }
        residents.Clear();
    }

    /// <summary>
    /// Sends the resident to the other end of his path; when he gets there he turns back.
    /// </summary>
    private void WalkOn(Resident resident)
    {
        tk2dManager.Tk2dObject obj = NrTSingleton<tk2dManager>.Instance.GetTk2Obj(resident.tk2dId);
        if (obj == null) return;

        resident.target = (resident.target + 1) % resident.path.Length;
        obj.MoveTo(resident.path[resident.target], WALK_SPEED, delegate(long id)
        {
            if (residents.Contains(resident))
            {
                WalkOn(resident);
            }
        });
    }

    private class Resident
    {
        public long tk2dId = -1;
        public Vector3[] path;
        public int target;
    }
}
