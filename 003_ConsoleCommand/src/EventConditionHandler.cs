/// <summary>
/// Keeps one instance of each event handler kind as public fields, all created together when the
/// single instance of this class is built. Other code reaches a handler through these fields.
/// Initialize must be called after construction for form loads to reach the FormOpen handler. Clear
/// has an empty body, so the handlers and that hook stay in place after it is called.
/// </summary>
public class EventConditionHandler : NrTSingleton<EventConditionHandler>
{
	/// <summary>
	/// Field initializers run before the constructor body, so every handler already exists by the
	/// time Initialize uses FormOpen.
	/// </summary>
	public EventHandler_AreaMove AreaMove = new EventHandler_AreaMove();
    public EventHandler_RangeMove RangeMove = new EventHandler_RangeMove();
	public EventHandler_CharacterClick CharacterClick = new EventHandler_CharacterClick ();
	public EventHandler_CharacterTalk CharacterTalk = new EventHandler_CharacterTalk ();
	public EventHandler_QuestAccept QuestAccept = new EventHandler_QuestAccept ();
	public EventHandler_QuestReward QuestReward = new EventHandler_QuestReward ();
	public EventHandler_QuestTalkAccept QuestTalkAccept = new EventHandler_QuestTalkAccept ();
	public EventHandler_QuestTalkActive QuestTalkActive = new EventHandler_QuestTalkActive ();
	public EventHandler_QuestTalkComplete QuestTalkComplete = new EventHandler_QuestTalkComplete ();
	public EventHandler_ItemUse ItemUse = new EventHandler_ItemUse ();
	public EventHandler_EquipItem EquipItem = new EventHandler_EquipItem ();
	public EventHandler_QuestClose QuestClose = new EventHandler_QuestClose ();
	public EventHandler_QuestGroupClose QuestGroupClose = new EventHandler_QuestGroupClose ();
	public EventHandler_FormClose FormClose = new EventHandler_FormClose ();
    public EventHandler_QuestGroupInit QuestGroupInit = new EventHandler_QuestGroupInit();
    public EventHandler_ScenarioBattleWin ScenarioBattleWin = new EventHandler_ScenarioBattleWin();
    public EventHandler_ScenarioBattleLose ScenarioBattleLose = new EventHandler_ScenarioBattleLose();
    public EventHandler_ScenarioBattleComplete ScenarioBattleComplete = new EventHandler_ScenarioBattleComplete();
    public EventHandler_NPCBattleWin NPCBattleWin = new EventHandler_NPCBattleWin();
    public EventHandler_NPCBattleLose NPCBattleLose = new EventHandler_NPCBattleLose();
    public EventHandler_NPCBattleComplete NPCBattleComplete = new EventHandler_NPCBattleComplete();
    public EventHandler_MapIn MapIn = new EventHandler_MapIn();
    public EventHandler_GameDramaWatched GameDramaWatched = new EventHandler_GameDramaWatched();
    public EventHandler_FormOpen FormOpen = new EventHandler_FormOpen();
    public EventHandler_FormButtonClick FormButtonClick = new EventHandler_FormButtonClick();
    public EventHandler_BuildComplete BuildComplete = new EventHandler_BuildComplete();
    public EventHandler_BuildingUpgradeTry BuildingUpgradeTry = new EventHandler_BuildingUpgradeTry();
    public EventHandler_ItemGet ItemGet = new EventHandler_ItemGet();
    public EventHandler_ChallengeComplete ChallengeComplete = new EventHandler_ChallengeComplete();

	/// <summary>
	/// The private constructor keeps outside code from making a second instance with new.
	/// </summary>
	private EventConditionHandler()
	{
	}

    public bool Initialize()
    {
		// Event Form이 Load 될때마다 event를 호출한다.
		UnityForms.EzForm.delegateOnLoad = new UnityForms.EzForm.DELEGATE_ON_LOAD(FormOpen.OnTrigger);
        // This always returns true, since no step here can report failure.
        return true;
    }

    public void Clear()
    {
    }
}
