/*
 * A hidden bottom panel describes a monarch body style through its title, buff name, story and
 * buff info labels. Four static lookups map the four monarch body styles to text-table entries in
 * the "Interface" group. SetBodyInfo fills the labels from those lookups, makes the form visible
 * and lays it out. RepositionUI centers the form horizontally and keeps it near the bottom, and it
 * runs again on InitData and ChangedResolution so the placement follows the current camera size.
 */
using Global;
using UnityEngine;
using UnityForms;

public class CDLG_BodySelect : EzForm
{
	private Label m_lb_title;

	private Label Label_story;

	private Label Label_buff_name;

	private Label Label_buff_info;

	public CDLG_BodySelect()
	{
	}

	/// <summary>
	/// The form starts invisible and only SetBodyInfo shows it.
	/// </summary>
	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		instance.LoadFileAll(eUIOsType.IOS, ref form, "SelectChar/DLG_BodySelect", G_ID.BODYSELECT_DLG, false);
		base.Visible = false;
	}

	public override void SetComponent()
	{
		this.m_lb_title = (base.GetControl("Label_title") as Label);
		this.Label_story = (base.GetControl("Label_story") as Label);
		this.Label_buff_name = (base.GetControl("Label_buff_name") as Label);
		this.Label_buff_info = (base.GetControl("Label_buff_info") as Label);
	}

	/// <summary>
	/// Only forwards to the base class. No child controls are resized here.
	/// </summary>
	public override void SetSize(float width, float height)
	{
		base.SetSize(width, height);
	}

	public override void InitData()
	{
		base.InitData();
		this.RepositionUI();
	}

	public override void ChangedResolution()
	{
		base.ChangedResolution();
		this.RepositionUI();
	}

	private void RepositionUI()
	{
		float posX = 0f;
		float posY = 0f;
		// The bottom gap is 1% of the vertical space the form leaves free. For example, a 720-high
		// camera and a 200-high form give margin 5.2 and posY 514.8. A 1280-wide camera and a
		// 400-wide form give posX 440.
		float margin = (GUICamera.height - base.GetSize().y) * 0.01f;
		posX = (GUICamera.width - base.GetSize().x) * 0.5f;
		posY = GUICamera.height - base.GetSize().y - margin;
		base.SetLocation(posX, posY);
	}

	/// <summary>
	/// Any body style outside the four monarch cases logs a warning and returns null, and that null
	/// is then passed to the label's SetText.
	/// </summary>
	public static string GetstrMonarchBuffTitle(Nr3DCharDef.eBodyStyle _BodyStyle)
	{
		string result = null;
		switch (_BodyStyle)
		{
		case Nr3DCharDef.eBodyStyle.BodyStyle_MaleMonarch:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "312");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_FemaleMonarch:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "313");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_MaleMonarch_Sonnet:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "314");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_FemaleMonarch_Onata:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "315");
			break;
		default:
			TsLog.LogWarning("XYZComment2011/9/7/ : BodyStyle Not Fount {0} ", new object[]
			{
				_BodyStyle
			});
			break;
		}
		return result;
	}

	/// <summary>
	/// Same four cases as the title lookup, mapped to the consecutive keys 2026 to 2029.
	/// </summary>
	public static string GetstrMonarchBuffName(Nr3DCharDef.eBodyStyle _BodyStyle)
	{
		string result = null;
		switch (_BodyStyle)
		{
		case Nr3DCharDef.eBodyStyle.BodyStyle_MaleMonarch:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2026");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_FemaleMonarch:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2027");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_MaleMonarch_Sonnet:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2028");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_FemaleMonarch_Onata:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2029");
			break;
		default:
			TsLog.LogWarning("XYZComment2011/9/7/ : BodyStyle Not Fount {0} ", new object[]
			{
				_BodyStyle
			});
			break;
		}
		return result;
	}

	/// <summary>
	/// Story texts use keys 2022 to 2025 in the same case order.
	/// </summary>
	public static string GetstrMonarchBuffStory(Nr3DCharDef.eBodyStyle _BodyStyle)
	{
		string result = null;
		switch (_BodyStyle)
		{
		case Nr3DCharDef.eBodyStyle.BodyStyle_MaleMonarch:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2022");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_FemaleMonarch:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2023");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_MaleMonarch_Sonnet:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2024");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_FemaleMonarch_Onata:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2025");
			break;
		default:
			TsLog.LogWarning("XYZComment2011/9/7/ : BodyStyle Not Fount {0} ", new object[]
			{
				_BodyStyle
			});
			break;
		}
		return result;
	}

	/// <summary>
	/// Buff info texts use keys 2030 to 2033 in the same case order.
	/// </summary>
	public static string GetstrMonarchBuffInfo(Nr3DCharDef.eBodyStyle _BodyStyle)
	{
		string result = null;
		switch (_BodyStyle)
		{
		case Nr3DCharDef.eBodyStyle.BodyStyle_MaleMonarch:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2030");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_FemaleMonarch:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2031");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_MaleMonarch_Sonnet:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2032");
			break;
		case Nr3DCharDef.eBodyStyle.BodyStyle_FemaleMonarch_Onata:
			result = NrTSingleton<TableText>.Instance.GetText("Interface", "2033");
			break;
		default:
			TsLog.LogWarning("XYZComment2011/9/7/ : BodyStyle Not Fount {0} ", new object[]
			{
				_BodyStyle
			});
			break;
		}
		return result;
	}

	/// <summary>
	/// SetComponent must have run first, since the label fields are used without null checks. The
	/// layout is applied after Visible is set, so a form shown for the first time still gets its
	/// bottom-centered position.
	/// </summary>
	public void SetBodyInfo(Nr3DCharDef.eBodyStyle _BodyStyle)
	{
		string titleText = CDLG_BodySelect.GetstrMonarchBuffTitle(_BodyStyle);
		string buffNameText = CDLG_BodySelect.GetstrMonarchBuffName(_BodyStyle);
		string storyText = CDLG_BodySelect.GetstrMonarchBuffStory(_BodyStyle);
		string buffInfoText = CDLG_BodySelect.GetstrMonarchBuffInfo(_BodyStyle);
		this.m_lb_title.SetText(titleText);
		this.Label_buff_name.SetText(buffNameText);
		this.Label_story.SetText(storyText);
		this.Label_buff_info.SetText(buffInfoText);
		base.Visible = true;
		this.RepositionUI();
	}
}
