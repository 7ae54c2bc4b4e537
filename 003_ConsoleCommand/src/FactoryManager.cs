using UnityEngine;
using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// 영지 생산 건물(대장간) 일꾼 관리 매니저, in the form of SoldierAcademyManager: each producing
/// building the territory holds gets a worker sprite standing on its building image. The worker
/// works while the building works, idles while it waits and is hidden while the building itself is
/// still being built (eFactoryState).
/// </summary>
public class FactoryManager
{
    public enum eFactoryState
    {
        IDLE = 0,
        WORK = 1,
        STOP = 2,
    }

    // 생산 건물별 일꾼 댐비 타입 (the forge's smith)
    private static readonly Dictionary<eBUILDINGTYPE, tk2dManager.eTK2D_TYPE> workerTypes = new Dictionary<eBUILDINGTYPE, tk2dManager.eTK2D_TYPE>
    {
        { eBUILDINGTYPE.FORGE, tk2dManager.eTK2D_TYPE.SMITHY },
    };

    // 일꾼이 건물 이미지 위에 서는 위치
    private static readonly Vector3 workerPosition = new Vector3(0f, 0f, -60f);

    Dictionary<eBUILDINGTYPE, Factory> factories = new Dictionary<eBUILDINGTYPE, Factory>();

    Transform territoryTransform = null;

    public void Initialize(DLG_TerritoryMain _territory)
    {
        if (_territory == null) return;
        if (_territory.container.formUI == null) return;

        territoryTransform = _territory.container.formUI.transform;
    }

    /// <summary>
    /// Registers a producing building at its cell; one still being built is stopped.
    /// </summary>
    public void CheckAndSetFactory(Protocol.Plugin.Define.Building building)
    {
        if (building == null) return;

        eBUILDINGTYPE factoryType = GetFactoryType(building);
        if (factoryType == eBUILDINGTYPE.NONE) return;

        Factory factory;
        if (factories.TryGetValue(factoryType, out factory) == false)
        {
            factory = new Factory();
            factory.tk2dType = workerTypes[factoryType];
            factories[factoryType] = factory;
        }
        factory.cellPos = building.Cellpos;

        if (Plugin_Common.Is_End_Time(building.BuildingTime) == false)
        {
            SetFactoryState(factoryType, eFactoryState.STOP);
        }
    }

    /// <summary>
    /// The building image of a cell, which the worker of the factory standing there is put on.
    /// </summary>
    public void SetFactoryDrawTexture(int cellPos, UITexture drawTexture)
    {
        foreach (Factory factory in factories.Values)
        {
            if (factory.cellPos != cellPos) continue;

            factory.drawTexture = drawTexture;
            // The worker is made again on the new image in the state it is in.
            factory.HideWorker();
            ShowState(factory);
        }
    }

    public void SetFactoryState(eBUILDINGTYPE factoryType, eFactoryState state)
    {
        Factory factory;
        if (factories.TryGetValue(factoryType, out factory) == false) return;
        // Check_BlackSmith calls this on every refresh; only a change touches the worker.
        if (factory.stateSet && factory.state == state) return;

        factory.state = state;
        factory.stateSet = true;
        ShowState(factory);
    }

    public eFactoryState GetFactoryState(eBUILDINGTYPE factoryType)
    {
        Factory factory;
        if (factories.TryGetValue(factoryType, out factory) == false) return eFactoryState.STOP;
        return factory.state;
    }

    public int GetFactoryCellPos(eBUILDINGTYPE factoryType)
    {
        Factory factory;
        if (factories.TryGetValue(factoryType, out factory) == false) return 0;
        return factory.cellPos;
    }

    public void Clear()
    {
        foreach (Factory factory in factories.Values)
        {
            factory.HideWorker();
        }
        factories.Clear();
    }

    private void ShowState(Factory factory)
    {
        if (factory.state == eFactoryState.STOP || factory.stateSet == false)
        {
            factory.HideWorker();
            return;
        }

        Transform parent = (factory.drawTexture != null) ? factory.drawTexture.transform : territoryTransform;
        if (parent == null) return;

        if (factory.tk2dId <= 0)
        {
            factory.tk2dId = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(factory.tk2dType, parent, workerPosition, 12), false);
            NrTSingleton<tk2dManager>.Instance.SetDirection(factory.tk2dId, tk2dManager.Tk2dObject.eDirection.SouthWest);
        }

        tk2dManager.Tk2dObject.eState animation = (factory.state == eFactoryState.WORK) ? tk2dManager.Tk2dObject.eState.work : tk2dManager.Tk2dObject.eState.idle;
        NrTSingleton<tk2dManager>.Instance.SetState(factory.tk2dId, animation, true);
    }

    private eBUILDINGTYPE GetFactoryType(Protocol.Plugin.Define.Building building)
    {
        // The function type is compared against eBUILDINGTYPE as Check_BlackSmith compares it.
        eBUILDINGTYPE type = (eBUILDINGTYPE)Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
        return workerTypes.ContainsKey(type) ? type : eBUILDINGTYPE.NONE;
    }

    private class Factory
    {
        public int cellPos;
        public eFactoryState state = eFactoryState.IDLE;
        public bool stateSet;
        public tk2dManager.eTK2D_TYPE tk2dType;
        public UITexture drawTexture;
        public long tk2dId = -1;

        public void HideWorker()
        {
            if (tk2dId > 0)
            {
                NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(tk2dId);
            }
            tk2dId = -1;
        }
    }
}
