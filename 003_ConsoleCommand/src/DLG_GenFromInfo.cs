using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A small popup beside the recruit window telling of one of a general's skills: its battle magic
/// or its passive buff (icon, name and explanation), placed where the opener asks.
/// </summary>
public class DLG_GenFromInfo : Form
{
	public enum eSkillCategory
	{
		MAGIC,
		BUFF,
	}

	public eSkillCategory m_Category = eSkillCategory.MAGIC;

	private UISprite m_DT_Icon;
	private UILabel m_La_Name;
	private UILabel m_La_Explain;

	public override void OnInitComponent()
	{
		m_DT_Icon = GetControl<UISprite>("DT_Icon");
		m_La_Name = GetControl<UILabel>("La_Name");
		m_La_Explain = GetControl<UILabel>("La_Explain");
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	/// <summary>
	/// Shows the magic (its first level) or the passive buff of a general kind; what the kind does
	/// not have is left empty.
	/// </summary>
	public void SetCategory(eSkillCategory category, int charKind)
	{
		m_Category = category;
		m_DT_Icon.spriteName = string.Empty;
		m_La_Name.text = string.Empty;
		m_La_Explain.text = string.Empty;
		TableText text = NrTSingleton<TableText>.Instance;
		if (category == eSkillCategory.MAGIC)
		{
			List<MagicKindInfoTable> magics = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralMagics(charKind);
			if (magics == null || magics.Count <= 0)
			{
				return;
			}
			MagicKindInfoTable magic = magics[0];
			m_DT_Icon.spriteName = NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconSpriteName(magic.iconPath, magic.iconIndex);
			m_La_Name.text = text.GetTextByMagic(magic.langIndexName);
			m_La_Explain.text = text.GetTextByMagic(magic.langIndexExplain);
		}
		else
		{
			PassiveKindInfoTable buff = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralBuffInfo(charKind);
			if (buff == null)
			{
				return;
			}
			m_DT_Icon.spriteName = buff.iconStyle;
			m_La_Name.text = text.GetTextByMagic(buff.langKeyTitle.ToString());
			m_La_Explain.text = text.GetTextByMagic(buff.langKeyExplain.ToString());
		}
	}

	public void SetLocation(Vector2 location)
	{
		SetLocation(location.x, location.y);
	}
}
