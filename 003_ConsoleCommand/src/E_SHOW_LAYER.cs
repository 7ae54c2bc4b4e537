/// <summary>
/// The layers of the story-mode result window that its repeat-clear (sweep) copy shows and hides
/// (StoryModeBattleResultDlg_Sweep, through SetShowLayer), numbered as the base window numbers
/// them: 3 holds the win buttons, 7 the part shown once the battle is won and the reward taken,
/// 4 the cards' waiting part before the shuffle; 8 and 10 are the two layers the base window hides
/// at start and never shows, the sweep's own stop panels.
/// </summary>
public enum E_SHOW_LAYER
{
	WIN = 3,
	SHUFFLE_WAIT = 4,
	REWARD_SELECTED = 7,
	EMERGENCY = 8,
	EMERGENCY_WIN = 10,
}
