/*
 * Is met when the name of Scene.CurScene equals sceneName, which defaults to the None name. Every
 * configuration is treated as valid.
 */
using Teldetec.Framework.Stage;

/// <summary>
/// 현재 씬이 무엇인지 판단하는 상태조건
/// </summary>
public class StateCondition_CurrentScene : EventTriggerItem_StateCondition
{
    public string sceneName = Scene.Type.None.ToString();
    protected Scene.Type scene = Scene.Type.None;

    public override bool IsVaildValue()
    {
        return true;
    }

    public override bool Verify()
    {
        // The name comparison is case-sensitive.
        return sceneName.Equals(Scene.CurScene.ToString());
    }

    public override string GetComment()
    {
        return string.Format("현재 씬이 {0} 으로 되어 있다면", sceneName);
    }
}
