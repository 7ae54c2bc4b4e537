/// <summary>
/// A sub-stage contract for moving to the next scene and returning the selected avatar, aura and
/// sub-stage. It also toggles or animates inner objects, chosen by
/// CMouseOverState.E_CONTROL_GAMEOBJECT, and turns on the create effect.
/// </summary>
public interface ISubStageNeedSelect
{
    void NextSceneProcess();

    NrCharUser GetAvatarSelected();

    UnityEngine.GameObject GetAura();

    void SetInnerGobActive(CMouseOverState.E_CONTROL_GAMEOBJECT _ReqType, bool active);

    void TurnOnCreateEffect();

    NrSubStage GetSubStage();

	void FinishCreateChar();

	void SetInnerGobAnimation(CMouseOverState.E_CONTROL_GAMEOBJECT _ReqType, string AnimationName);
}
