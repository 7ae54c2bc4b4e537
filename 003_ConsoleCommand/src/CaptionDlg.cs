using UnityEngine;

/// <summary>
/// The caption of an event trigger's mini drama: the speaking character's name, sub-name and
/// portrait with its line, over a black background that may leave one part of the screen in
/// focus.
/// </summary>
public class CaptionDlg : Form
{
	public const string BLACK_BG = "Win_T_BlackBG";

	private UILabel m_La_Name;
	private UILabel m_La_SubName;
	private UITexture m_DT_Portrait;
	private UILabel m_La_Talk;
	private UITexture m_DT_BlackBG;

	public override void OnInitComponent()
	{
		m_La_Name = GetControl<UILabel>("La_Name");
		m_La_SubName = GetControl<UILabel>("La_SubName");
		m_DT_Portrait = GetControl<UITexture>("DT_Portrait");
		m_La_Talk = GetControl<UILabel>("La_Talk");
		m_DT_BlackBG = GetControl<UITexture>("DT_BlackBG");
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	public void SetName(int charKind)
	{
		CHARKIND_INFO info = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(charKind);
		m_La_Name.text = (info == null) ? string.Empty : info.GetName();
	}

	public void SetSubName(int charKind)
	{
		m_La_SubName.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(charKind);
	}

	public void SetPortrait(int charKind)
	{
		m_DT_Portrait.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(charKind);
	}

	/// <summary>
	/// The line by its event trigger text key.
	/// </summary>
	public void SetTalk(string talkKey)
	{
		m_La_Talk.text = NrTSingleton<NrTextMgr>.Instance.GetTextEventTrigger(talkKey);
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
	}

	public void UseOriginalBlackBG()
	{
		m_DT_BlackBG.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(BLACK_BG);
	}
}
