/// <summary>
/// Fixed numbers shared by the windows.
/// </summary>
public class GrobalDefine
{
	/// <summary>
	/// Item uniques of the currencies a window counts (Common_Item.GetItemNum).
	/// </summary>
	public enum ITEM_UNIQUENUMBER : long
	{
		/// <summary>
		/// What the story mode's take-all reward is paid with: the story result window counts
		/// 700001 for it (StoryModeBattleResultDlg.OnClickRewardAllSelect), its sweep copy counts it
		/// under this name.
		/// </summary>
		ITEM_UNIQUENUMBER_JEWEL = 700001,
	}
}
