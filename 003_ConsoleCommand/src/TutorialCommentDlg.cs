using UnityEngine;

/// <summary>
/// A tutorial comment (Behavior_TutorialComment): a line of text set beside the control the
/// tutorial points at, over a black background that is either the plain one or one with a clear
/// window over the part of the screen in focus, with a frame (the focus) round that part.
/// CommentBigDlg and CommentSmallDlg are its two sizes.
/// </summary>
public class TutorialCommentDlg : Form
{
	public const string BLACK_BG = "Win_T_BlackBG";

	private UILabel m_La_Comment;
	private UITexture m_DT_BlackBG;
	private UIWidget m_DT_Focus;

	public override void OnInitComponent()
	{
		m_La_Comment = GetControl<UILabel>("La_Comment");
		m_DT_BlackBG = GetControl<UITexture>("DT_BlackBG");
		m_DT_Focus = GetControl<UIWidget>("DT_Focus");
	}

	public void SetLabel(string text)
	{
		m_La_Comment.text = text;
	}

	/// <summary>
	/// Puts the comment at the place (in world space) of the control it tells of.
	/// </summary>
	public void SetLabelPosition(Vector3 worldPos)
	{
		Vector3 pos = m_La_Comment.transform.position;
		m_La_Comment.transform.position = new Vector3(worldPos.x, worldPos.y, pos.z);
	}

	public void ShowBlackBG(bool show)
	{
		m_DT_BlackBG.gameObject.SetActive(show);
	}

	/// <summary>
	/// A black background with a clear window over the part of the screen in focus.
	/// </summary>
	public void SetBlackBGFocus(Texture2D focusBlackBG)
	{
		m_DT_BlackBG.gameObject.SetActive(true);
		m_DT_BlackBG.mainTexture = focusBlackBG;
		ShowBGFocus(true);
	}

	public void UseOriginalBlackBG()
	{
		m_DT_BlackBG.gameObject.SetActive(true);
		m_DT_BlackBG.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(BLACK_BG);
	}

	public void ShowBGFocus(bool show)
	{
		if (m_DT_Focus != null)
			m_DT_Focus.gameObject.SetActive(show);
	}
}
