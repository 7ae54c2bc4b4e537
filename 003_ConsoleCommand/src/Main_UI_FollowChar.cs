using UnityForms;

/// <summary>
/// The bar that tells whom the user follows: the followed character's name and, while the auto
/// path leads to another map, that map's index. Its layout is Main/DLG_FollowChar_mobile (a label
/// Label_Follow); its size follows the chat sizes (NrChatManager.GetFollowCharChangeSize).
/// </summary>
public class Main_UI_FollowChar : EzForm
{
	private Label m_lbFollow;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(ref form, "Main/DLG_FollowChar_mobile", G_ID.MAIN_UI_FOLLOW_CHAR);
		Draggable = false;
	}

	public override void SetComponent()
	{
		m_lbFollow = GetControl("Label_Follow") as Label;
	}

	public override void InitData()
	{
		ChangeSize(GUICamera.width, GUICamera.height);
	}

	/// <summary>
	/// Shows the bar for the character the user follows, with the map the way leads to (0: the
	/// follow happens in this map); without a followed character the bar goes.
	/// </summary>
	public static void ShowFollowMsg(int a_nDestMapIndex)
	{
		NrMyCharInfo kMyCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if (kMyCharInfo.m_nFollowCharCID == 0L)
		{
			NrTSingleton<FormsManager>.Instance.Hide(G_ID.MAIN_UI_FOLLOW_CHAR);
			return;
		}

		Main_UI_FollowChar kForm = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.MAIN_UI_FOLLOW_CHAR) as Main_UI_FollowChar;
		if (kForm == null)
			return;

		kForm.SetFollowText(kMyCharInfo.m_FollowCharName, a_nDestMapIndex);
		kForm.Show();
	}

	private void SetFollowText(string a_strName, int a_nDestMapIndex)
	{
		if (m_lbFollow == null)
			return;
		m_lbFollow.Text = (a_nDestMapIndex > 0) ? string.Format("{0} ({1})", a_strName, a_nDestMapIndex) : a_strName;
	}

	public void ChangeSize(float a_fScreenWidth, float a_fScreenHeight)
	{
		int nIndentX = 0;
		int nFontSize = 0;
		NrTSingleton<NrChatManager>.Instance.GetFollowCharChangeSize(a_fScreenWidth, a_fScreenHeight, ref nIndentX, ref nFontSize);

		SetLocation(nIndentX, GetLocationY());
		if (m_lbFollow != null)
			m_lbFollow.SetFontSize(nFontSize);
	}
}
