/// <summary>
/// Decides whether the player is entering the configured building for the first time, and if so
/// sends the first-entry request through Common_Building_Manager. Verify needs the territory main
/// dialog to exist, tutorial mode to be off and the building unique to resolve to a user building.
/// Only when Is_FirstBuilding reports false does it hand off to BuildingDlgCheck. That method looks
/// at which building dialogs are open, and a match both sends User_FirstBuildingEnter_Req and makes
/// Verify return true. A passing check therefore has a network side effect every time it succeeds.
/// </summary>
public class StateCondition_InitialEntryBD : EventTriggerItem_StateCondition
{
    public int m_BD_IDX = 0;

    public StateCondition_InitialEntryBD()
    {
    }

    public override bool IsVaildValue()
    {
        // m_BD_IDX holds a building unique; zero or negative means the condition is unconfigured.
        if (m_BD_IDX <= 0)
            return false;

        return true;
    }

    public override bool Verify()
    {
        // Without the territory main dialog the condition fails before any building lookup is
        // made.
        DLG_TerritoryMain territory = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);

        if (territory == null)
            return false;

        // While the tutorial flag is on, the condition stays false whatever dialogs are open.
        if( TUTORIAL_MODE.onTutorial == true )
            return false;

        // A null result means the user has no building with this unique, and the condition fails.
        Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding_byUnique(m_BD_IDX);

        if (building == null)
            return false;

        //첫 진입이 아닐 때
        if (Common_Building_Manager.Is_FirstBuilding(building.Building_Unique) == false)
        {
            // Only the branch where Is_FirstBuilding returns false reaches the dialog check; when
            // it returns true, Verify falls through to the final false.
            if(BuildingDlgCheck(building.Building_Unique) == false)
                return false;

            return true;
        }

        return false;
    }

    public override string GetComment()
    {
        return "건물에 처음 진입 했다면";
    }

    // 건물별 진을 로직
    private bool BuildingDlgCheck(int builidingUnique)
    {
        // Both shared building dialogs are fetched once and reused by every case below; either is
        // null when that dialog is not open.
        DLG_Build_Upgrade dlgTown = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Build_Upgrade>(G_ID.BUILDING_UPGRADE_DLG);
        DLG_Build_Detail dlgDetail = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Build_Detail>(G_ID.BUILDING_DETAIL_DLG);

        // If the upgrade or detail dialog is showing a different building, the check fails, so
        // another building's UI cannot trigger this one. For example, checking 200 while the
        // detail dialog shows 100 returns false here.
        if (dlgTown != null && dlgTown.GetBuildingUnique() != builidingUnique)
            return false;

        if (dlgDetail != null && dlgDetail.GetBuildingUnique() != builidingUnique)
            return false;

        // Each case accepts when the upgrade or detail dialog is open for this building, or when
        // that building's own dialog is open. A match sends the first-entry request and returns
        // true; an unlisted unique, or no open dialog, ends in false.
        switch (builidingUnique)
        {
            // 병영
            case 100:
                // 버프 상태창, 건물 UI가 오픈 된 경우 정상적인 첫 진입으로 판단함
                if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_BuffState>(G_ID.DLG_BUFFSTATE) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    // The request is sent from inside the check, so every Verify call that reaches
                    // a matching case sends it again.
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }

                break;
            // 제단
            case 200:
                if(MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Altar>(G_ID.DLG_ALTAR) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }

                break;
            // 훈련소, 궁술, 기마, 공성, 수군
            case 300:
            // These five uniques share one training dialog, so that dialog's own building unique
            // must be compared as well.
            case 400:
            case 500:
            case 600:
            case 700:
                // 훈련소 UI의 경우 Training_Sword_DLG로 통합 되어 있음
                Building_Training_Sword_DLG dlgTraining = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Building_Training_Sword_DLG>(G_ID.BUILD_TRAINING);

                // If the training dialog is open for another of these five uniques, the check
                // fails even when an upgrade or detail dialog is also open.
                if (dlgTraining != null && dlgTraining.GetBuildingUnique() != builidingUnique)
                    return false;

                if (dlgTraining != null
                    || dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 대장간
            case 800:
                if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<Forge_Dlg>(G_ID.FORGE_DLG) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 디펜스 시설
            case 1100:
                if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<Sol_Evacuate_DLG>(G_ID.SOL_EVACUATE_DLG) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 길드 건물
            case 1300:
                if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 인재 등용소
            case 1400:
                // This case, 1600 and 2500 look their form up through FormsManager by G_ID rather
                // than through UIMgr.
                if (NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.GREAT_LORD_DLG) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 관무대
            case 1500:
                if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<ExpeditionMain_Dlg>(G_ID.EXPEDITION_MAIN_DLG) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 전수 방
            case 1600:
                if (NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.LORD_SKILLTREE_DLG) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 내정 병영
            case 1700:
                if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Soldier_Info_Moblie>(G_ID.SOLDIER_INFO_DLG) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 외양간, 대형우리, 실험실, 돼지우리
            case 1800:
            case 1900:
            case 2000:
            case 2200:
                // These uniques have no building-specific dialog, so only the shared upgrade or
                // detail dialog can satisfy them.
                if (dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 의료진
            case 2100:
                if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Medicalcorps>(G_ID.DLG_MEDICALCORPS) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 식량창고, 자원창고
            case 2300:
            case 2400:
                if (dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 저장고
            case 2500:
                if (NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.REINFORCEMENT_DLG) != null ||
                    dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
            // 사신
            case 2600:
                if ( dlgTown != null || dlgDetail != null)
                {
                    Common_Building_Manager.User_FirstBuildingEnter_Req(builidingUnique);
                    return true;
                }
                break;
        }

        // Uniques not listed in the switch always end here with false.
        return false;
    }
}
