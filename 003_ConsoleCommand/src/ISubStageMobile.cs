/// <summary>
/// A sub-stage that finishes character creation, moves to the next scene and returns the selected
/// avatar.
/// </summary>
public interface ISubStageMobile
{
    void FinishCreateChar();

    void NextSceneProcess();

    NrCharUser GetAvatarSelected();
}
