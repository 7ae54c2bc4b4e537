/*
 * Shows a confirmation dialog for a guild flag in one of two modes. BUY previews a flag or pattern
 * picked by index and shows its guild-point cost. SETTING renders the flag built from a flag info
 * and shows a gold cost taken from a common constant. A caller must use one of the SetMode
 * overloads after the form is built: it stores the mode plus either the index or the info, then
 * SetInfo fills the labels. The positive button reads the same stored fields, checks the character
 * and the funds, and sends a buy or set request; the negative button only closes.
 */
using System;
using UnityEngine;


public class NewGuild_Flag_Msg_DLG : Form
{
	public enum FlagMode
	{
		BUY,
		SETTING
	}

	private UILabel m_Label_Title;
	private UILabel m_Label_TextArea;
	private UITexture m_DT_GFlag;
	private UISprite m_DT_CostIcn;
	private UILabel m_La_CostNum;
	private UITextButton m_Button_Negative;
	private UITextButton m_Button_Positive;
	/// <summary>
	/// Defaults to SETTING, so a form shown before SetMode is called behaves as a setting dialog.
	/// </summary>
	private NewGuild_Flag_Msg_DLG.FlagMode m_Mode = NewGuild_Flag_Msg_DLG.FlagMode.SETTING;
	/// <summary>
	/// Read only in SETTING mode; filled by the first SetMode overload and sent as the set
	/// request's info.
	/// </summary>
	private Protocol.Plugin.Define.GUILD_FLAG_INFO m_FlagInfo;
	/// <summary>
	/// Read only in BUY mode; filled by the second SetMode overload and sent as the buy request's
	/// IDX.
	/// </summary>
	private int m_SelectIDX;
	/// <summary>
	/// Texture chosen in BUY mode; its name is the key for the guild-point cost, both when shown
	/// and when rechecked on confirm.
	/// </summary>
	private Texture2D m_MainTexture;

	public override void OnInitComponent()
	{
		this.m_Label_Title = base.GetControl<UILabel>("Label_Title");
		this.m_Label_TextArea = base.GetControl<UILabel>("Label_TextArea");
		this.m_DT_GFlag = base.GetControl<UITexture>("DT_GFlag");
		this.m_DT_CostIcn = base.GetControl<UISprite>("DT_CostIcn");
		this.m_La_CostNum = base.GetControl<UILabel>("La_CostNum");
		this.m_Button_Negative = base.GetControl<UITextButton>("Button_Negative");
		this.m_Button_Negative.Click = new Action<UITextButton>(this.On_Click_Negative);
		this.m_Button_Positive = base.GetControl<UITextButton>("Button_Positive");
		this.m_Button_Positive.Click = new Action<UITextButton>(this.On_Click_Positive);
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	public void SetMode(NewGuild_Flag_Msg_DLG.FlagMode mode, Protocol.Plugin.Define.GUILD_FLAG_INFO info)
	{
		this.m_Mode = mode;
		this.m_FlagInfo = info;
		this.SetInfo();
	}

	public void SetMode(NewGuild_Flag_Msg_DLG.FlagMode mode, int IDX)
	{
		this.m_Mode = mode;
		this.m_SelectIDX = IDX;
		this.SetInfo();
	}

	private void SetInfo()
	{
		if (this.m_Mode == NewGuild_Flag_Msg_DLG.FlagMode.BUY)
		{
			this.m_Label_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2215");
			this.m_Label_TextArea.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2214");
			Guild_Flag_Data flagData = NrTSingleton<GuildFlagManager>.Instance.GetFlagData(this.m_SelectIDX);
			int guildPointCost = 0;
			if (flagData != null)
			{
				// Type 0 loads a flag texture and type 1 a pattern texture; any other type keeps
				// whatever m_MainTexture already held.
				if (flagData.Type == 0)
				{
					this.m_MainTexture = NrTSingleton<GuildFlagManager>.Instance.GetFlagTexture(flagData.BundleName);
					// Recolors the loaded texture with the basic colors for its kind before it is
					// displayed.
					this.m_MainTexture = NrTSingleton<GuildFlagManager>.Instance.SetBasicTextureColor(this.m_MainTexture, this.m_MainTexture.name, GuildFlagManager.FLAG_TYPE.FLAG);
				}
				else if (flagData.Type == 1)
				{
					this.m_MainTexture = NrTSingleton<GuildFlagManager>.Instance.GetPatternTexture(flagData.BundleName);
					this.m_MainTexture = NrTSingleton<GuildFlagManager>.Instance.SetBasicTextureColor(this.m_MainTexture, this.m_MainTexture.name, GuildFlagManager.FLAG_TYPE.PATTERN);
				}
				// The cost is looked up by texture name, not by index; with no flag data the cost
				// stays 0 and the label shows 0.
				guildPointCost = NrTSingleton<GuildFlagManager>.Instance.GetGuildPoint(this.m_MainTexture.name);
				this.m_DT_GFlag.mainTexture = this.m_MainTexture;
			}
			this.m_DT_CostIcn.spriteName = "I_Crown";
			// The n0 format adds group separators, e.g. 12500 shows as 12,500 under an English
			// culture.
			this.m_La_CostNum.text = guildPointCost.ToString("n0");
		}
		else
		{
			this.m_Label_Title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2207");
			this.m_Label_TextArea.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2213");
			NrTSingleton<GuildFlagManager>.Instance.CreateFlagTexture(this.m_FlagInfo, this.m_DT_GFlag);
			this.m_DT_CostIcn.spriteName = "Win_I_GoldS";
			int value = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COMMON_CS_CHARACTER_CHANGE_GOLD);
			this.m_La_CostNum.text = value.ToString();
		}
		// The atlas is found from whichever sprite name the branch above set, so this must run
		// after both branches.
		this.m_DT_CostIcn.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(this.m_DT_CostIcn.spriteName);
	}

	private void On_Click_Negative(UITextButton obj)
	{
		base.Close();
	}

	private void On_Click_Positive(UITextButton obj)
	{
		// Unless the current character passes IsOver_SubMaster, the click does nothing and shows
		// no message.
		if (!NrTSingleton<NewGuildManager>.Instance.IsOver_SubMaster(NrTSingleton<NrCharacterManager>.Instance.GetCharID()))
		{
			return;
		}
		if (this.m_Mode == NewGuild_Flag_Msg_DLG.FlagMode.BUY)
		{
			int guildPoint = NrTSingleton<GuildFlagManager>.Instance.GetGuildPoint(this.m_MainTexture.name);
			// The cost is looked up again by texture name and compared with the guild fund; a cost
			// equal to the fund is allowed through.
			if (guildPoint > NrTSingleton<NewGuildManager>.Instance.GetGuildFund())
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("49"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				return;
			}
			PROTOCOL.GAME.GS_GUILD_FLAG_BUY_REQ request = new PROTOCOL.GAME.GS_GUILD_FLAG_BUY_REQ();
			request.GuildID = NrTSingleton<NewGuildManager>.Instance.GetGuildID();
			request.IDX = this.m_SelectIDX;
			PROTOCOL.SendPacket.GetInstance().SendObject(51392, request);
		}
		else
		{
			// Compares the count of item 700001 with the same constant that SetInfo shows as the
			// cost; a lower count blocks the request with a notice.
			if (Common_Item.GetItemNum(700001L) < COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COMMON_CS_CHARACTER_CHANGE_GOLD))
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("794"), SYSTEM_MESSAGE_TYPE.IMPORTANT_MESSAGE);
				return;
			}
			PROTOCOL.GAME.GS_GUILD_FLAG_SET_REQ request = new PROTOCOL.GAME.GS_GUILD_FLAG_SET_REQ();
			request.info = this.m_FlagInfo;
			PROTOCOL.SendPacket.GetInstance().SendObject(51394, request);
		}
	}
}
