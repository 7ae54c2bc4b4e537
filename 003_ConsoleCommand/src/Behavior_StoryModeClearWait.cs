/*
 * Waits until a given story-mode mission is cleared, by polling the player's saved story progress.
 * IsPopNext calls Verify on every check, and Excute returns its negation. Excute therefore stays
 * true until the mission reads as cleared, with no event subscription involved.
 */
using UnityEngine;

/// <summary>
/// 한개의 행동 이벤트
/// </summary>
// EventTriggerItem_Behavior 상속
[AddComponentMenu("Event Trigger/Wait/Event/StoryModeClearWait")]
// EventTrigger에 행동 만들기 위해
public class Behavior_StoryModeClearWait : EventTriggerItem_Behavior
{
    // Inspector창에 등록할 하나의 행동을 위한 파라메타
    public int StoryModeUnique = 0;
    public int StoryNum = 0;
    /// <summary>
    /// Cast to StoryModeManager.eDifficulty in Verify, so it must be a value that enum defines.
    /// </summary>
    public int StoryModeDifficulty = 1;
    
    public override void Init()
    {
        
    }
    
    public override bool Excute()
    {
        return !IsPopNext();
    }
    
    public override bool IsPopNext()
    {
        return Verify();
    }
    
    // Inspector창에출력
    public override string GetComment()
    {
		return string.Format("삼국연의 {0} 페이지의 {1} 번 장수 클리어 될 때 까지 대기", StoryModeUnique, StoryNum);
    }
    
    public override float ExcuteTiemSecond()
    {
        return 0;
    }
    
    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.ETC;
    }
    
    public override bool IsVaildValue()
    {
        // The defaults of 0 for both page and number mark the behavior invalid until they are set.
        if ( StoryModeUnique <= 0 || StoryNum <= 0 )
            return false;
        
        return true;
    }
    
    public bool Verify()
    {
        NrMyCharInfo Info = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		// Missing character or story data counts as not cleared, so the wait continues.
		if ( null == Info)
		{
			return false;
		}
	
		UserStoryModeInfo UserStoryModeInfo = Info.GetUserStoryModeInfo();
		if ( null == UserStoryModeInfo)
		{
			return false;
		}
	
		// StoryNum is 1-based in the inspector but passed 0-based; for example, StoryNum 3 checks
		// mission index 2.
		bool isClear = UserStoryModeInfo.IsClearMission((StoryModeManager.eDifficulty)StoryModeDifficulty, StoryModeUnique, StoryNum-1 );
		return isClear;
    }
}
