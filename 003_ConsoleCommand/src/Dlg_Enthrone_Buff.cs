/*
 * Shows the enthrone buffs for one building kind as two scrolling lists plus a separate panel for
 * the single king buff, and lets the character whose ID equals kingCharID assign or take each
 * buff. SetBuildingKind sends a GET request; the code then expects InitEnthroneBuff, one
 * AddEnthroneBuff per entry, and SetEnthroneBuff to build the rows from the collected lists. The
 * static allBuffDic keeps every entry of every building kind and is shared by all instances and by
 * the static helpers. Because the lists and the dictionary hold the same ENTHRONE_BUFF objects,
 * SetTargetBuff and RemoveTargetBuff edits show up in the lists, and RefreshTargetBuffUI repaints
 * the matching row. Update redraws the cool-time labels about every 0.1 seconds.
 */
using System.Collections.Generic;
using System.Text;
using Teldetec.Base;
using Teldetec.Framework.PacketProc;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.Memory;
using ProtoBuf;
using UnityEngine;
using UnityForms;
using Protocol.Plugin.Define;

public class DLG_Enthrone_Buff : EzForm
{
	/// <summary>
	/// Element keys used inside each list item; they must match the names in the item layout,
	/// including the La_BuffExplian spelling.
	/// </summary>
	public class Nlb
	{
		public static string DT_GiveBuffBG = "DT_GiveBuffBG";
		public static string DT_CharImageBG = "DT_CharImageBG";
		public static string DT_CharImage = "DT_CharImage";
		public static string DT_BuffExplianBG = "DT_BuffExplianBG";
		public static string La_BuffExplian = "La_BuffExplian";
		public static string La_PlayerName = "La_PlayerName";
		public static string La_GuildName = "La_GuildName";
		public static string BT_GiveBuff = "BT_GiveBuff";
		public static string La_BuffName = "La_BuffName";
		public static string La_CoolTime = "La_CoolTime";
		
		public static string DT_generalBG = "DT_generalBG";		
		public static string DT_general= "DT_general";
		public static string La_NoGeneral= "La_NoGeneral";
	}

	private Button BT_Close;

	private DrawTexture DT_Emperor;
	private NewListBox NLB_PoBuff;
	private NewListBox NLB_NeBuff;
	private DrawTexture DT_CharImage;
	private Label La_BuffName;
	private Label La_BuffExplain;
	private Label La_PlayerName;
	private Label La_GuildName;

	/// <summary>
	/// Holds the earliest Time.time at which Update may refresh cool times again, not the time of
	/// the last refresh.
	/// </summary>
	private float				lastUpdateTime = 0.0f;
	/// <summary>
	/// Only entries whose buildingKind equals this value go into the lists and kingBuff;
	/// SetBuildingKind replaces it before requesting data.
	/// </summary>
	private int					buildingKind = 1;
	private float				intervalTime = 0.1f;

	private List<ENTHRONE_BUFF>		poBuffList = new List<ENTHRONE_BUFF>();
	private List<ENTHRONE_BUFF>		neBuffList = new List<ENTHRONE_BUFF>();
	/// <summary>
	/// Entry whose table buffType is neither 1 nor 2; if several arrive, the last one added wins.
	/// </summary>
	private ENTHRONE_BUFF			kingBuff;
	/// <summary>
	/// Character allowed to see the give buttons; rows compare it with the local character's ID.
	/// </summary>
	private long					kingCharID = 0;

	/// <summary>
	/// Static, so it outlives the dialog and is shared with IsBuffGet, SetTargetBuff and
	/// RemoveTargetBuff; keyed by buffIdx, one entry per index.
	/// </summary>
	private static Dictionary<int, ENTHRONE_BUFF> allBuffDic = new Dictionary<int, ENTHRONE_BUFF>();

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Enthrone/dlg_Enthrone_Buff_mobile", G_ID.ENTHRONE_BUFF_DLG, false);
		SetScreenCenter();
		ShowBlackBG();

		SetBackGround();
	}
	
	/// <summary>
	/// Runs after the layout is loaded in InitializeComponent, since GetControl can only find
	/// DT_PubBG once the form's controls exist; a failed texture load only logs a warning and
	/// leaves the background unchanged.
	/// </summary>
	void SetBackGround()
	{
		string img_Path = "Texture/Territory/";
		Texture2D Img_SilverBG = ResourceCache.LoadFromResources(img_Path + "territory_general_bg") as Texture2D;
		DrawTexture bg = GetControl ("DT_PubBG") as DrawTexture;
		
		if (Img_SilverBG != null)
		{
			bg.SetTexture (Img_SilverBG);
		}
		else
		{
			Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
		}
	}

	/// <summary>
	/// Control names here must exist in the loaded layout; the list boxes are set to reuse rows, so
	/// rows are rebuilt through the scroll delegates rather than kept for every entry.
	/// </summary>
	public override void SetComponent()
	{
		TsLog.Log("Dlg_Enthrone_Buff SetComponent");

		BT_Close = GetControl("BT_Close") as Button;
		BT_Close.Click = OnClickClose;

		DT_Emperor = GetControl("DT_Emperor") as DrawTexture;
		NLB_PoBuff = GetControl("NLB_PoBuff") as NewListBox;
		NLB_NeBuff = GetControl("NLB_NeBuff") as NewListBox;
		DT_CharImage = GetControl("DT_CharImage") as DrawTexture;
		La_BuffName = GetControl("La_BuffName") as Label;
		La_BuffExplain = GetControl("La_BuffExplian") as Label;
		La_PlayerName = GetControl("La_PlayerName") as Label;
		La_GuildName = GetControl("La_GuildName") as Label;
		int charKind = 172;
		
		DT_Emperor.SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Large(charKind));

		NLB_PoBuff.SetReUseScrollDelegate(ReUseScroll_PoBuff);
		NLB_PoBuff.ReUse = true;
		NLB_PoBuff.NonUseBackButton = true;

		NLB_NeBuff.SetReUseScrollDelegate(ReUseScroll_NeBuff);
		NLB_NeBuff.ReUse = true;
		NLB_NeBuff.NonUseBackButton = true;
	}

	void OnClickClose(IUIObject obj)
	{
		Close();
		TsLog.Log("OnClickClose");
	}

	/// <summary>
	/// Clears all buff state, including the static dictionary, and sets kingCharID to 0 until
	/// InitEnthroneBuff is called again with the real king.
	/// </summary>
	public override void OnLoad ()
	{
		base.OnLoad ();

		InitEnthroneBuff(0);
	}
	
	public override void Update ()
	{
		base.Update ();
		
		// Skips frames until the scheduled time passes, so with intervalTime 0.1 the cool-time
		// labels are rebuilt at most ten times a second.
		if(lastUpdateTime > Time.time)
			return;
		
		lastUpdateTime = Time.time + intervalTime;
		
		UpdateCoolTime();
	}

	/// <summary>
	/// Sets the filter before the request goes out, so entries added afterwards are sorted against
	/// the new building kind.
	/// </summary>
	public void SetBuildingKind(int buildingKind)
	{
		this.buildingKind = buildingKind;
		// buildingKind에 권좌 정보를 가져온다.
		GS_ENTHRONE_BUFF_GET_REQ req = new GS_ENTHRONE_BUFF_GET_REQ();
		req.buildingKind = buildingKind;
		PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ENTHRONE_BUFF_GET_REQ, req);
	}

	/// <summary>
	/// Call before a new batch of AddEnthroneBuff calls; it empties the static dictionary as well
	/// as this dialog's lists.
	/// </summary>
	public void InitEnthroneBuff(long kingCharID)
	{
		 this.kingCharID = kingCharID;
		allBuffDic.Clear();
		poBuffList.Clear();
		neBuffList.Clear();
		kingBuff = null;
	}

	/// <summary>
	/// Entries with no table data are dropped entirely; entries from other building kinds are kept
	/// only in the dictionary, which replaces any earlier entry with the same buffIdx.
	/// </summary>
	public void AddEnthroneBuff(ENTHRONE_BUFF buffInfo)
	{
		List<NrDataEnthroneBuff> datas = NrTSingleton<NrTableEnthroneBuff>.Instance.GetData(buffInfo.buffIdx);
		if(datas != null && datas.Count > 0)
		{
			if(buffInfo.buildingKind == buildingKind)
			{
				// Classification uses only the first table row for this buffIdx.
				if(datas[0].buffType == 1)
					poBuffList.Add(buffInfo);
				else if(datas[0].buffType == 2)
					neBuffList.Add(buffInfo);
				else
					kingBuff = buffInfo;
			}

			if(allBuffDic.ContainsKey(buffInfo.buffIdx))
				allBuffDic[buffInfo.buffIdx] = buffInfo;
			else
				allBuffDic.Add(buffInfo.buffIdx, buffInfo);
		}
	}

	/// <summary>
	/// Rebuilds both lists from scratch, skipping entries for which MakeNlbItem returns null, then
	/// fills the king panel; call after all AddEnthroneBuff calls.
	/// </summary>
	public void SetEnthroneBuff()
	{
		NLB_PoBuff.ClearList(true);
		NLB_NeBuff.ClearList(true);

		for(int i=0; i<poBuffList.Count; i++)
		{
			NewListItem item = MakeNlbItem(poBuffList[i], NLB_PoBuff);
			if(item != null)
				NLB_PoBuff.Add(item);
		}
		NLB_PoBuff.RepositionItems();

		for(int i=0; i<neBuffList.Count; i++)
		{
			NewListItem item = MakeNlbItem(neBuffList[i], NLB_NeBuff);
			if(item != null)
				NLB_NeBuff.Add(item);
		}
		NLB_NeBuff.RepositionItems();

		SetKingBuff();
	}


	/// <summary>
	/// Called when a reused row scrolls into view; indexes past the end of the list are ignored.
	/// </summary>
	void ReUseScroll_PoBuff(IUIObject obj, int index)
	{
		if(index >= poBuffList.Count)
			return;

		NewListItem item = MakeNlbItem(poBuffList[index], NLB_PoBuff);

		if(item != null)
			NLB_PoBuff.UpdateContents(index, item);
	}

	void ReUseScroll_NeBuff(IUIObject obj, int index)
	{
		if(index >= neBuffList.Count)
			return;

		NewListItem item = MakeNlbItem(neBuffList[index], NLB_NeBuff);
		
		if(item != null)
			NLB_NeBuff.UpdateContents(index, item);
	}

	/// <summary>
	/// Does nothing when no king buff was added, leaving the panel's previous text in place.
	/// </summary>
	void SetKingBuff()
	{
		if(kingBuff == null)
			return;

		La_PlayerName.Text = TKString.NEWString(kingBuff.targetName);
		La_GuildName.Text = TKString.NEWString(kingBuff.guildName);
		DT_CharImage.SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(kingBuff.targetPortrait));

		List<NrDataEnthroneBuff> datas = NrTSingleton<NrTableEnthroneBuff>.Instance.GetData(kingBuff.buffIdx);

		if(datas.Count <= 0)
			return;
		
		string buffExplain = string.Empty;
		StringBuilder strBuilder = new StringBuilder();
		for(int i=0; i<datas.Count; i++)
		{
			// Integer division rounds the kind down to a multiple of 100, e.g. 1234 becomes 1200,
			// which is the key of the general buff entry; the exact kind is used for the detail
			// row.
			int tableIndex = datas[i].buffKind / 100 * 100;
			BUFF_KIND buff = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData(tableIndex);
			BUFF_DETAIL buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(datas[i].buffKind); 
			
			if(buff != null && buffDetail != null)
			{
				float buffVal = buffDetail.PARAM1;
				// When IsPercent is 0 the parameter is scaled down, e.g. PARAM1 250 shows as 2.5;
				// otherwise PARAM1 is shown as is.
				if(buff.IsPercent == 0)
					buffVal /= 100f;
				
				buffExplain = NrTSingleton<TableText>.Instance.GetTextByMagic(buff.Magic_Text_Lang);
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buffExplain, buffExplain,
				                                                "Value", buffVal);
				strBuilder.Append(buffExplain);
				
				// Joins descriptions with newlines and adds none after the last table row; a row
				// skipped for missing data can leave a trailing newline.
				if(i < datas.Count-1)
					strBuilder.Append("\n");
			}
		}
		La_BuffExplain.Text = strBuilder.ToString();
		
		// The displayed buff name comes from the first table row only.
		buffExplain = NrTSingleton<TableText>.Instance.GetText(datas[0].titleLangType, datas[0].titleLangIdx);
		La_BuffName.Text = buffExplain;
	}

	/// <summary>
	/// Builds one list row; returns null when the buff index has no table rows, which callers treat
	/// as skip.
	/// </summary>
	NewListItem MakeNlbItem(ENTHRONE_BUFF buffInfo, NewListBox nlbBox)
	{
		List<NrDataEnthroneBuff> datas = NrTSingleton<NrTableEnthroneBuff>.Instance.GetData(buffInfo.buffIdx);

		if(datas.Count <= 0)
			return null;

		string buffExplain = string.Empty;
		string explian = string.Empty;
		NewListItem item = new NewListItem(nlbBox);

		for(int i=0; i<datas.Count; i++)
		{
			if(i > 0)
				explian += "\n";

			// Same rounding to a multiple of 100 as in SetKingBuff, but here PARAM1 is always
			// divided by 100 regardless of IsPercent.
			int tableIndex = datas[i].buffKind / 100 * 100;
			BUFF_KIND buff = NrTSingleton<TableBuff_Manager>.Instance.GetBuffData(tableIndex);
			BUFF_DETAIL buffDetail = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(datas[i].buffKind); 

			if(buff != null && buffDetail != null)
			{
				buffExplain = NrTSingleton<TableText>.Instance.GetTextByMagic(buff.Magic_Text_Lang);
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buffExplain, buffExplain,
				                                                "Value", buffDetail.PARAM1 / 100f);
				explian+= buffExplain;
			}
		}

		item.SetListItemData(Nlb.La_BuffExplian, explian);

		// 버프이름
		buffExplain = NrTSingleton<TableText>.Instance.GetText(datas[0].titleLangType, datas[0].titleLangIdx);
		item.SetListItemData(Nlb.La_BuffName, buffExplain);

		// 버프아이콘
		buffExplain = NrTSingleton<NrTableEnthroneBuff>.Instance.GetIcon(buffInfo.buffIdx);
		item.SetListItemData(Nlb.DT_CharImage, 1f, buffExplain);

		// A targetCharID above zero means the buff is currently assigned; the row then shows the
		// target's name, portrait and guild.
		if(buffInfo.targetCharID > 0)
		{
			// 캐릭명(Name)
			buffExplain = TKString.NEWString(buffInfo.targetName);
			item.SetListItemData(Nlb.La_PlayerName, buffExplain);
			item.SetListItemData(Nlb.La_NoGeneral, false);
			
			if(buffInfo.targetPortrait > 0)			
				item.SetListItemData(Nlb.DT_general, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(buffInfo.targetPortrait));
			else
				item.SetTextureKey(Nlb.DT_general, "Win_I_UnknownGeneral");

			// 길드 이름(Guild Name) 
			if(buffInfo.targetGuildID > 0)
			{
				buffExplain = TKString.NEWString(buffInfo.guildName);
				item.SetListItemData(Nlb.La_GuildName, buffExplain);
			}
			else
				item.SetListItemData(Nlb.La_GuildName, NrTSingleton<TableText>.Instance.GetTextByInterface("1478"));

			// The give button carries buffIdx as its data, which OnClickGiveBuff and
			// UpdateCoolTime read back; other viewers get no button and no cool-time label.
			if(kingCharID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
			{
				item.SetListItemData(Nlb.BT_GiveBuff
				                     , NrTSingleton<TableText>.Instance.GetTextByInterface("2350")
				                     , buffInfo.buffIdx
				                     , OnClickGiveBuff);
				item.SetTextureKey(Nlb.BT_GiveBuff, "B_OrangeBtn");
			}
			else
			{
				item.SetListItemData(Nlb.BT_GiveBuff, false);
				item.SetListItemData(Nlb.La_CoolTime, false);
			}
		}
		else
		{
			if(kingCharID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
			{
				item.SetListItemData(Nlb.BT_GiveBuff
				                     , NrTSingleton<TableText>.Instance.GetTextByInterface("2334")
				                     , buffInfo.buffIdx
				                     , OnClickGiveBuff);
				item.SetTextureKey(Nlb.BT_GiveBuff, "B_BrownBtn");
			}
			else
			{
				item.SetListItemData(Nlb.BT_GiveBuff, false);
				item.SetListItemData(Nlb.La_CoolTime, false);
			}
			item.SetTextureKey(Nlb.DT_general, "Win_I_UnknownGeneral");
			item.SetListItemData(Nlb.La_PlayerName, " ");
			item.SetListItemData(Nlb.La_GuildName, " ");
			item.SetListItemData(Nlb.La_NoGeneral, true);
		}
		
		return item;
	}

	/// <summary>
	/// Reads the buffIdx stored on the button; if content is limited or the index is unknown the
	/// click is ignored.
	/// </summary>
	void OnClickGiveBuff(IUIObject obj)
	{
		int idx = (int)((IEZDragDrop)obj).Data;

		TsLog.Log("OnClickGiveBuff " + idx);

        if(!NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONE_BUFF))
            return;

		if(!allBuffDic.ContainsKey(idx))
		{
			return;
		}
		
		// No target yet, so the search dialog is opened with the same buff index and building kind
		// to pick one.
		if(allBuffDic[idx].targetCharID == 0)
		{
			// 검색
			DLG_Select_SearchType dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.SELECT_SEARCHTYPE_DLG) as DLG_Select_SearchType;

			if(dlg != null)
			{
				dlg.OpenAnimation(EzForm.eAnimation.Begin_Left);
				dlg.SetBuffIdx(idx);
				dlg.SetBuildingKind(buildingKind);
			}
		}
		else // 수여하기
		{
			long serverTime = Plugin_Common.GetCurTime();
			// Strictly less, so a cool time equal to the server time still counts as running and
			// shows 0:0:0 remaining.
			if (allBuffDic[idx].changeCoolTime < serverTime)
			{
				List<NrDataEnthroneBuff> datas = NrTSingleton<NrTableEnthroneBuff>.Instance.GetData(idx);
				
				if(datas.Count > 0)
				{
					string buffName = NrTSingleton<TableText>.Instance.GetText(datas[0].titleLangType, datas[0].titleLangIdx);
					string title = NrTSingleton<TableText>.Instance.GetTextByInterface("2350");
					
					
					string msg = NrTSingleton<TableText>.Instance.GetTextByInterface("2352");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref msg
					                                                , msg
					                                                , "username"
					                                                , TKString.NEWString(allBuffDic[idx].targetName)
					                                                , "Buffname"
					                                                , buffName);

					// The buff index is passed through the message box and comes back to
					// OnClickTakeBuffOK as its object argument.
					MsgBox_Dlg.SetMsg(title
					                  , msg
					                  , OnClickTakeBuffOK
					                  , idx);
				}
			}
			else
			{
				List<NrDataEnthroneBuff> datas = NrTSingleton<NrTableEnthroneBuff>.Instance.GetData(idx);
				
				if(datas.Count > 0)
				{
					long leftTime = allBuffDic[idx].changeCoolTime - serverTime;
					// Splits seconds into h/m/s, e.g. 3725 gives hour 1, remainder 125, min 2, sec
					// 5.
					int hour = (int)(leftTime / 3600);
					leftTime = leftTime % 3600;
					int min = (int)(leftTime / 60);
					leftTime = leftTime % 60;
					int sec = (int)leftTime;
					string buffName = NrTSingleton<TableText>.Instance.GetText(datas[0].titleLangType, datas[0].titleLangIdx);
					string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("118");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref msg
					                                                , msg 
					                                                , "Buffname"
					                                                , buffName
					                                                , "hour" 
					                                                , hour
					                                                , "min"
					                                                , min
					                                                , "sec"
					                                                , sec);
					Main_UI_SystemMessage.ADDMessage(msg);
				}
			}
		}
	}

	/// <summary>
	/// Checks the dictionary again because the target can be cleared between opening the box and
	/// confirming; sends the TAKE request only if a target still exists.
	/// </summary>
	void OnClickTakeBuffOK(object obj)
	{
		int idx = (int)obj;

		TsLog.Log("OnClickTakeBuff " + idx);

		if(allBuffDic.ContainsKey(idx) && allBuffDic[idx].targetCharID > 0)
		{
			GS_ENTHRONE_BUFF_TAKE_REQ req = new GS_ENTHRONE_BUFF_TAKE_REQ();
			req.targetBuffIdx = idx;
			req.targetCharID = allBuffDic[idx].targetCharID;
			req.buildingKind = this.buildingKind;
			PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ENTHRONE_BUFF_TAKE_REQ, req);
		}
	}

	/// <summary>
	/// Searches every stored entry of every building kind; a charID of 0 never matches because of
	/// the positive check.
	/// </summary>
	public static bool IsBuffGet(long charID)
	{
		foreach(ENTHRONE_BUFF buffInfo in allBuffDic.Values)
		{
			if(buffInfo.targetCharID > 0 && buffInfo.targetCharID == charID)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Updates the shared object in place, so the same entry in poBuffList or neBuffList sees the
	/// change; unknown indexes are ignored.
	/// </summary>
	public static void SetTargetBuff(int buffIdx, long targetCharID, char[] targetName, long targetGuildID, char[] guildName, int targetPortrait, long changeCoolTime)
	{
		if(allBuffDic.ContainsKey(buffIdx))
		{
			allBuffDic[buffIdx].targetCharID = targetCharID;
			allBuffDic[buffIdx].targetName = targetName;
			allBuffDic[buffIdx].targetGuildID = targetGuildID;
			allBuffDic[buffIdx].guildName = guildName;
			allBuffDic[buffIdx].targetPortrait = targetPortrait;
			allBuffDic[buffIdx].changeCoolTime = changeCoolTime;
		}
	}

	/// <summary>
	/// Returns the name that was cleared, or an empty string when the index is unknown; zeroing
	/// changeCoolTime makes the cool-time label go blank.
	/// </summary>
	public static string RemoveTargetBuff(int buffIdx)
	{
		string rmuserName = string.Empty;
		if(allBuffDic.ContainsKey(buffIdx))
		{
			rmuserName = TKString.NEWString(allBuffDic[buffIdx].targetName);
			allBuffDic[buffIdx].targetCharID = 0;
			allBuffDic[buffIdx].targetName = TKString.StringChar(string.Empty);
			allBuffDic[buffIdx].targetGuildID = 0;
			allBuffDic[buffIdx].guildName = TKString.StringChar(string.Empty);
			allBuffDic[buffIdx].targetPortrait = 0;
			allBuffDic[buffIdx].changeCoolTime = 0;
		}

		return rmuserName;
	}

	/// <summary>
	/// Finds the entry's row by matching buffIdx in the list for its buffType and repaints it in
	/// place; king buffs and unknown indexes are not repainted.
	/// </summary>
	public void RefreshTargetBuffUI(int buffIdx)
	{
		if(allBuffDic.ContainsKey(buffIdx))
		{
			List<NrDataEnthroneBuff> datas = NrTSingleton<NrTableEnthroneBuff>.Instance.GetData(allBuffDic[buffIdx].buffIdx);
			if(datas != null && datas.Count > 0)
			{
				if(datas[0].buffType == 1)
				{
					for(int i=0; i<poBuffList.Count; i++)
					{
						if(poBuffList[i].buffIdx == buffIdx)
						{
							ChangeNlbTargetBuff(NLB_PoBuff, poBuffList, i);
							break;
						}
					}
				}
				else if(datas[0].buffType == 2)
				{
					for(int i=0; i<neBuffList.Count; i++)
					{
						if(neBuffList[i].buffIdx == buffIdx)
						{
							ChangeNlbTargetBuff(NLB_NeBuff, neBuffList, i);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Edits the controls of the existing row at idx instead of rebuilding it; each missing control
	/// is skipped.
	/// </summary>
	void ChangeNlbTargetBuff(NewListBox nlbBox, List<ENTHRONE_BUFF> buffList, int idx)
	{
		string tile = string.Empty;
		// 캐릭명
		Label laPlayerName = nlbBox.Get_Element<Label>(idx, Nlb.La_PlayerName);

		if(laPlayerName != null)
		{
			tile = TKString.NEWString(buffList[idx].targetName);
			// An empty name becomes a single space, the same placeholder MakeNlbItem uses for
			// unassigned rows.
			if(tile == string.Empty)
				laPlayerName.Text = " ";
			else
				laPlayerName.Text = tile;
		}


		// 길드명
		Label laGuildName = nlbBox.Get_Element<Label>(idx, Nlb.La_GuildName);
		
		if(laGuildName != null)
		{
			// Guild name when the target has a guild, an interface text when assigned without a
			// guild, a blank when unassigned.
			if(buffList[idx].targetGuildID > 0)
			{
				tile = TKString.NEWString(buffList[idx].guildName);
				laGuildName.Text = tile;
			}
			else if(buffList[idx].targetCharID > 0)
			{
				tile = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
				laGuildName.Text = tile;
			}
			else
			{
				tile = " ";
				laGuildName.Text = tile;
			}
		}


		// 장수수여안됨.
		Label laNoGeneral = nlbBox.Get_Element<Label>(idx, Nlb.La_NoGeneral);
		
		if(laNoGeneral != null)
		{
			if(buffList[idx].targetCharID > 0)
			{
				laNoGeneral.Visible = false;
			}
			else
			{
				laNoGeneral.Visible = true;
			}
		}



		// 장수초상화
		DrawTexture dtGeneral = nlbBox.Get_Element<DrawTexture>(idx, Nlb.DT_general);
		
		if(dtGeneral != null)
		{
			if(buffList[idx].targetPortrait > 0)
			{
				dtGeneral.SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(buffList[idx].targetPortrait));
			}
			else
			{
				dtGeneral.SetTextureKey("Win_I_UnknownGeneral");
			}
		}



		EzUIButton btGiveBuff = nlbBox.Get_Element<EzUIButton>(idx, Nlb.BT_GiveBuff);
		
		if(btGiveBuff != null)
		{
			// Button text and texture follow the same assigned or unassigned rules as MakeNlbItem.
			if(kingCharID == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
			{
				btGiveBuff.Visible = true;
				
				if(buffList[idx].targetCharID > 0)
				{
					btGiveBuff.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("2350");
					btGiveBuff.SetTextureKey("B_OrangeBtn");
				}
				else
				{
					btGiveBuff.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("2334");
					btGiveBuff.SetTextureKey("B_BrownBtn");
				}
			}
			else
			{
				btGiveBuff.Visible = false;
			}
		}
	}

	/// <summary>
	/// Both loops read one server time per call; a row's label is touched only when its button
	/// still carries the same buffIdx as the list entry, so a reused row showing another entry is
	/// left alone.
	/// </summary>
	void UpdateCoolTime()
	{
		long leftTime = 0;
		int hour = 0;
		int min = 0;
		int sec = 0;
		long serverTime = Plugin_Common.GetCurTime();
		string str = string.Empty;

		// 정치
		for(int i=0; i<poBuffList.Count; i++)
		{
			EzUIButton button = NLB_PoBuff.Get_Element<EzUIButton>(i, Nlb.BT_GiveBuff);

			if(button != null && button.Data != null)
			{
				int idx = (int)button.Data;
				
				if(idx == poBuffList[i].buffIdx)
				{
					Label label = NLB_PoBuff.Get_Element<Label>(i, Nlb.La_CoolTime);
					if(label != null)
					{
						// Three states: a future cool time shows the countdown, a past nonzero one
						// shows a zero time with the second prefix, and zero shows a blank.
						if(poBuffList[i].changeCoolTime > serverTime)
						{
							leftTime = poBuffList[i].changeCoolTime - serverTime;
							hour = (int)(leftTime / 3600);
							leftTime = leftTime % 3600;
							min = (int)(leftTime / 60);
							leftTime = leftTime % 60;
							sec = (int)leftTime;
							str = NrTSingleton<TableText>.Instance.GetTextByInterface("57");
							NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str
							                                                , str
							                                                , "hour"
							                                                , hour
							                                                , "min"
							                                                , min
							                                                , "sec"
							                                                , sec);
							// leftTime is at least 1 here, so at least one part is nonzero and the
							// first prefix is used.
							if(hour > 0 || min > 0 || sec > 0)
							{
								str = string.Format("{0}{1}", "[FF7C00]", str);
							}
							else
							{
								str = string.Format("{0} 0 : 00 : 00", "[AB5B08]");
							}
						}
						else if(poBuffList[i].changeCoolTime > 0)
						{
							str = string.Format("{0} 0 : 00 : 00", "[AB5B08]");
						}
						else
						{
							str = " ";
						}
						label.Text = str;
					}
				}
			}
		}

		// 지명구역
		for(int i=0; i<neBuffList.Count; i++)
		{
			EzUIButton button = NLB_NeBuff.Get_Element<EzUIButton>(i, Nlb.BT_GiveBuff);
			
			if(button != null && button.Data != null)
			{
				int idx = (int)button.Data;

				if(idx == neBuffList[i].buffIdx)
				{
					Label label = NLB_NeBuff.Get_Element<Label>(i, Nlb.La_CoolTime);
					if(label != null)
					{
						// Same three states and h/m/s split as the first loop, applied to
						// neBuffList.
						if(neBuffList[i].changeCoolTime > serverTime)
						{
							leftTime = neBuffList[i].changeCoolTime - serverTime;
							hour = (int)(leftTime / 3600);
							leftTime = leftTime % 3600;
							min = (int)(leftTime / 60);
							leftTime = leftTime % 60;
							sec = (int)leftTime;
							str = NrTSingleton<TableText>.Instance.GetTextByInterface("57");
							NrTSingleton<CTextParser>.Instance.ReplaceParam(ref str
							                                                , str
							                                                , "hour"
							                                                , hour
							                                                , "min"
							                                                , min
							                                                , "sec"
							                                                , sec);
							if(hour > 0 || min > 0 || sec > 0)
							{
								str = string.Format("{0}{1}", "[FF7C00]", str);
							}
							else
							{
								str = string.Format("{0} 0 : 00 : 00", "[AB5B08]");
							}
						}
						else if(neBuffList[i].changeCoolTime > 0)
						{
							str = string.Format("{0} 0 : 00 : 00", "[AB5B08]");
						}
						else
						{
							str = " ";
						}
						label.Text = str;
					}
				}
			}
		}
	}
}
