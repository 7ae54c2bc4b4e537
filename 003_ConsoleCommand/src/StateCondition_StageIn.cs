/*
 * Passes when the current scene matches StageName, which Start parses into a Scene.Type;
 * Enum.Parse throws if the name is not a member of that enum. While NrGameDramaManager reports
 * m_Watching, only a configured INITIAL stage passes, whatever the current scene.
 */
using Teldetec.Framework.Stage;

public class StateCondition_StageIn : EventTriggerItem_StateCondition
{
    public string StageName = string.Empty;
    private Scene.Type StageType;

    public StateCondition_StageIn()
    {
    }

    private void Start()
    {
        StageType = (Scene.Type)System.Enum.Parse(typeof(Scene.Type), StageName);
    }

    public override bool IsVaildValue()
    {
        if (string.IsNullOrEmpty(StageName))
            return false;

        return true;
    }

    public override bool Verify()
    {

        if (NrTSingleton< NrGameDramaManager>.Instance.m_Watching )
        {
            if (StageType == Scene.Type.INITIAL)
                return true;

            return false;

        }

        return Scene.IsCurScene(StageType);
    }

    public override string GetComment()
    {
        return StageName + " 스테이지에 있다면";
    }
}
