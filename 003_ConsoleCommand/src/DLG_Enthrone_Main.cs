/*
 * Shows one enthroned castle's name, its occupant's portrait and title, and three buttons that
 * open the buff, reward and flag dialogs. SetBuildingKind stores the castle kind, labels the
 * castle from the castle-info table and sends an occupation request while a loading spinner shows.
 * SetOccupation copies the server's reply into the fields that every click handler reads. Until a
 * reply is applied occupyCharID stays zero, so the buff and reward buttons only post a notice. The
 * select-emperor button shows only when no character occupies the castle, the occupying guild is
 * the player's and the player is its master.
 */
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using UnityForms;

public class DLG_Enthrone_Main : Form
{
	private UITextButton BT_Close;

	private UILabel La_CastleName;

	private UITexture DT_Emperor;

	private UILabel La_Emperor;

	private UITextButton BT_Buff01;

	private UITextButton BT_Reward02;

	private UITextButton BT_Func03;

	private UISprite DT_bt01;

	private UISprite DT_bt02;

	private UISprite DT_bt03;

	private UITextButton BT_SelectEmperor;

	private long reignTimeStart;

	private long reignTimeEnd;

	private long occupyCharID;

	private int occupyCharPortrait;

	private string occupyCharName;

	private long occupyGuildID;

	private string occupyGuildName;

	/// <summary>
	/// Starts at 1. SetOccupation ignores replies while this is zero or less, and otherwise
	/// replaces it with the reply's kind. The buff button opens its dialog only for kind 1.
	/// </summary>
	private int buildingKind = 1;

	/// <summary>
	/// Runs SetBackGround, which looks up the DT_PubBG control itself and does not depend on the
	/// fields bound in OnInitData.
	/// </summary>
	public override void OnInitComponent()
	{
		SetBackGround();
	}

	/// <summary>
	/// Binds each control by its name in the form layout and wires the four click handlers. The
	/// fields here are null until this runs, so SetBuildingKind and SetOccupation need it first.
	/// </summary>
	public override void OnInitData()
	{
		TsLog.Log("Dlg_Enthrone_Buff SetComponent");
		BT_Close = GetControl<UITextButton>("BT_Close");
		BT_Close.Click = OnClickClose;
		La_CastleName = GetControl<UILabel>("La_CastleName");
		DT_Emperor = GetControl<UITexture>("DT_Emperor");
		La_Emperor = GetControl<UILabel>("La_Emperor");
		BT_Buff01 = GetControl<UITextButton>("BT_Buff01");
		BT_Buff01.Click = OnClickBuff;
		BT_Reward02 = GetControl<UITextButton>("BT_Reward02");
		BT_Reward02.Click = OnClickReward;
		BT_Func03 = GetControl<UITextButton>("BT_Func03");
		BT_Func03.Click = OnClickFunc;
		DT_bt01 = GetControl<UISprite>("DT_bt01");
		DT_bt02 = GetControl<UISprite>("DT_bt02");
		DT_bt03 = GetControl<UISprite>("DT_bt03");
		BT_SelectEmperor = GetControl<UITextButton>("BT_SelectEmperor");
		BT_SelectEmperor.Click = OnClickSelectEmperor;
		// Hidden until SetOccupation checks the guild and the master rights.
		BT_SelectEmperor.gameObject.SetActive(value: false);
		// The three button sprites start gray. SetOccupation calls DirectionObject.Release on the
		// ones the player may use.
		DT_bt01.color = Color.gray;
		DT_bt02.color = Color.gray;
		DT_bt03.color = Color.gray;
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

	private void SetBackGround()
	{
		string path = "Texture/Territory/";
		// The as-cast gives null for a missing asset or one that is not a Texture2D. In that case
		// a warning is logged and the background is left unchanged.
		Texture2D bgTexture = ResourceCache.LoadFromResources(path + "territory_general_bg") as Texture2D;
		UITexture control = GetControl<UITexture>("DT_PubBG");
		if (bgTexture != null)
		{
			control.mainTexture = bgTexture;
		}
		else
		{
			Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
		}
	}

	private void OnClickClose(UITextButton obj)
	{
		Close();
		TsLog.Log("OnClickClose");
	}

	public void SendOccupationGet()
	{
		// The request carries the current buildingKind. SetOccupation takes the matching ACK type.
		GS_ENTHRONE_OCCUPATION_GET_REQ req = new GS_ENTHRONE_OCCUPATION_GET_REQ();
		req.buildingKind = buildingKind;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ENTHRONE_OCCUPATION_GET_REQ, req);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void SetBuildingKind(int buildingKind)
	{
		this.buildingKind = buildingKind;
		// With no table row the castle label keeps its old text, but the request is still sent.
		NrDataEnthroneCastleInfo data = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
		if (data != null)
		{
			string castleName = NrTSingleton<TableText>.Instance.GetText(data.langType, data.langIdx);
			// A fixed interface text is appended after the castle name.
			castleName += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
			La_CastleName.text = castleName;
		}
		SendOccupationGet();
	}

	public int GetBuildingKind()
	{
		return buildingKind;
	}

	public void SetOccupation(GS_ENTHRONE_OCCUPATION_GET_ACK Ack)
	{
		// Tests the stored kind, not the reply's kind, so a dialog whose kind was set to zero or
		// less drops replies.
		if (buildingKind <= 0)
		{
			return;
		}
		buildingKind = Ack.buildingKind;
		reignTimeStart = Ack.reignTimeStart;
		reignTimeEnd = Ack.reignTimeEnd;
		occupyCharID = Ack.occupyCharID;
		occupyCharPortrait = Ack.occupyCharPortrait;
		// The packet's name fields are turned into strings with TKString.NEWString before they are
		// stored.
		occupyCharName = TKString.NEWString(Ack.occupyCharName);
		occupyGuildID = Ack.occupyGuildID;
		occupyGuildName = TKString.NEWString(Ack.occupyGuildName);
		// occupyCharID of zero or less means no character holds the castle. Example: no occupant,
		// the guild IDs match and the player is master, so the button shows and the portrait and
		// title label are left as they were.
		if (occupyCharID <= 0 && occupyGuildID == NrTSingleton<NewGuildManager>.Instance.GetGuildID() && NrTSingleton<NewGuildManager>.Instance.IsMaster(NrTSingleton<NrCharacterManager>.Instance.GetCharID()))
		{
			BT_SelectEmperor.gameObject.SetActive(value: true);
		}
		else
		{
			BT_SelectEmperor.gameObject.SetActive(value: false);
			if (occupyCharID <= 0)
			{
				// With no occupant a fixed portrait index is shown and La_Emperor is not changed.
				int portrait = 172;
				DT_Emperor.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Large(portrait);
			}
			else
			{
				string emperorTitle = string.Empty;
				NrDataEnthroneCastleInfo data = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
				if (data != null)
				{
					// Kind 1 uses one interface text as its title. Other kinds use the castle name
					// plus a suffix. The trailing space separates the title from the character's
					// name. With no table row the label shows only the name.
					if (buildingKind == 1)
					{
						emperorTitle += NrTSingleton<TableText>.Instance.GetTextByInterface("2488");
					}
					else
					{
						emperorTitle += NrTSingleton<TableText>.Instance.GetText(data.langType, data.langIdx);
						emperorTitle += NrTSingleton<TableText>.Instance.GetTextByInterface("2683");
					}
					emperorTitle += " ";
				}
				La_Emperor.text = emperorTitle + occupyCharName;
				DT_Emperor.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Large(occupyCharPortrait);
			}
		}
		// With no occupant no sprite is released, so all three stay gray.
		if (occupyCharID <= 0)
		{
			return;
		}
		NrDataEnthroneCastleInfo castleInfo = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
		if (castleInfo != null)
		{
			// Type 5 castles can release all three sprites. Other types never release the buff
			// sprite. The third sprite is released only when the local character is the occupant.
			if (castleInfo.type == 5)
			{
				if (NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONE_BUFF))
				{
					DirectionObject.Release(DT_bt01.gameObject);
				}
				if (NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONE_REWARD))
				{
					DirectionObject.Release(DT_bt02.gameObject);
				}
				if (occupyCharID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
				{
					DirectionObject.Release(DT_bt03.gameObject);
				}
			}
			else
			{
				if (NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONE_REWARD))
				{
					DirectionObject.Release(DT_bt02.gameObject);
				}
				if (occupyCharID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
				{
					DirectionObject.Release(DT_bt03.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Checks run in order: content limit, then occupant, then kind. Example: kind 2 with an
	/// occupant and the content open posts notice "203" and opens nothing.
	/// </summary>
	public void OnClickBuff(UITextButton obj)
	{
		TsLog.Log("OnClickBuff");
		if (!NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONE_BUFF))
		{
			string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("193");
			Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
		else if (occupyCharID <= 0)
		{
			string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("187");
			Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
		else if (buildingKind != 1)
		{
			string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("203");
			Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
		else
		{
			if (NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.ENTHRONE_BUFF_DLG) is DLG_Enthrone_Buff buffDlg)
			{
				buffDlg.SetBuildingKind(buildingKind);
			}
		}
	}

	/// <summary>
	/// The reward needs only the content limit and an occupant, whatever the kind.
	/// </summary>
	public void OnClickReward(UITextButton obj)
	{
		TsLog.Log("OnClickReward");
		if (!NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONE_REWARD))
		{
			string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("193");
			Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
		else if (occupyCharID <= 0)
		{
			string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("187");
			Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
		else if (NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.ENTHRONE_REWARD_DLG) is DLG_Enthrone_Reward rewardDlg)
		{
			rewardDlg.SetBuildingKind(buildingKind);
		}
	}

	/// <summary>
	/// Checks run in order: the flag content limit, the local character must be the occupant, and
	/// no flag may already exist for this kind. Only then does it show the flag on the world map,
	/// open the flag menu for this kind and close this dialog and the isles view.
	/// </summary>
	public void OnClickFunc(UITextButton obj)
	{
		if (!NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONE_FLAG))
		{
			string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("193");
			Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
		else if (occupyCharID != NrTSingleton<NrCharacterManager>.Instance.GetCharID())
		{
			string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("192");
			Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
		else if (NrTSingleton<WorldCellManager>.Instance.GetEnthroneFlagInfoByBuildingKind(buildingKind) != null)
		{
			string notifyText = NrTSingleton<TableText>.Instance.GetTextByNotify("204");
			Main_UI_SystemMessage.ADDMessage(notifyText, SYSTEM_MESSAGE_TYPE.EVENT_MESSAGE);
		}
		else
		{
			if (MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty) is World_Main_Dlg worldMainDlg)
			{
				worldMainDlg.ShowEnthroneFlag();
			}
			// The flag menu is loaded and given the kind before this dialog closes, so
			// buildingKind is read while the dialog is still open.
			if (NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.WORLD_FLAG_SET_MENU) is DLG_World_Flag_SetMenu flagMenuDlg)
			{
				flagMenuDlg.SetBuildingKind(buildingKind);
			}
			MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.DLG_ENTHRONE_MAIN, string.Empty);
			MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.WORLD_ISLESVIEW_DLG, string.Empty);
		}
	}

	public void OnClickSelectEmperor(UITextButton obj)
	{
		TsLog.Log("OnClickSelectEmperor");
		// Opens the search-type dialog in king-select mode for this castle kind. No ownership
		// check is made here; the button is shown only in SetOccupation's case.
		if (NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.DLG_SELECT_SEARCHTYPE) is DLG_Select_SearchType searchTypeDlg)
		{
			searchTypeDlg.OpenAnimation(UnityForms.EzForm.eAnimation.DEFAULT);
			searchTypeDlg.SetKingSel();
			searchTypeDlg.SetBuildingKind(buildingKind);
		}
	}
}
