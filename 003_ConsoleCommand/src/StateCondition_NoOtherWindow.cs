/*
 * Passes when the main dialog of the current battle scene is the UI manager's current form. The
 * world main dialog is used in BATTLE_WORLD and the territory main dialog in BATTLE_TERRITORY. In
 * any other scene, or when that dialog is null, the is-check fails and so does the condition.
 */
using Teldetec.Framework.Stage;
using UnityForms;

public class StateCondition_NoOtherWindow : EventTriggerItem_StateCondition
{
    private bool isShow = false;

    public StateCondition_NoOtherWindow()
    {
    }

    public override bool IsVaildValue()
    {
        return true;
    }

    public override bool Verify()
    {
        Form nMainForm = null;

        if (Scene.CurScene == Scene.Type.BATTLE_WORLD)              nMainForm = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        else if (Scene.CurScene == Scene.Type.BATTLE_TERRITORY)     nMainForm = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);


        if (nMainForm is Form)
        {
            if (MonoBehaviour_Singleton<UIMgr>.Instance.currentFormId == nMainForm.formId)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    public override string GetComment()
    {
        return string.Format("메인 UI 외에는 아무 UI도 오픈되어 있지 않을 때.");
    }
}
