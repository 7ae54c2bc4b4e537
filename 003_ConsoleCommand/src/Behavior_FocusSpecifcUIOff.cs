/// <summary>
/// Turns off the UI focus restriction by deactivating FocusUIInfo when it exists, writes a marker
/// line to the log and finishes in a single Excute call. If no focus info exists, only the log line
/// is written. It has no parameters, so validation always passes.
/// </summary>
public class Behavior_FocusSpecifcUIOff : EventTriggerItem_Behavior
{
    public Behavior_FocusSpecifcUIOff()
    {        
    }

    public override void Init()
    {        
    }

    public override bool Excute()
    {
        if (UIManager.instance.FocusUIInfo != null)
        {
            UIManager.instance.FocusUIInfo.SetActive(false);
        }
        
        UnityEngine.Debug.Log(string.Format("--Behavior_FocusSpecifcUIOff--"));
        
        return false;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return string.Format("특정 UI만 선택될 수 있는 기능을 끈다.");
    }

    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.ETC;
    }

    public override bool IsVaildValue()
    {
        return true;
    }
}
