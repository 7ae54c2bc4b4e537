/*
 * Shows a conquest map dialog: a world-map texture, one Castle entry per NPC guild listed in the
 * guild table, and a detail panel for one selected guild. SetComponent binds the controls, builds
 * the castles keyed by guild ID, then sends a common-info request and a personal-info request for
 * guild 1. The public SetCommonInfo and SetPersonalInfo take protocol data and fill a castle's
 * labels and the detail panel. Clicking a castle button reads the guild ID stored in its Data and
 * requests that guild's details. InitializeComponent sets the resource cache's UseRemoveStack flag
 * and Close clears it, so the two bracket the dialog's lifetime.
 */
using UnityEngine;
using System.Collections.Generic;

public class DLG_Conquer : UnityForms.EzForm
{
	private UnityForms.Button BT_Close = null;
	private UnityForms.DrawTexture DT_Map = null;

	private UnityForms.Label LB_NameInfo = null;
	private UnityForms.Label LB_GuildInfo = null;
	private UnityForms.Label LB_StateInfo = null;
	private UnityForms.Label LB_HostilityInfo = null;
	private UnityForms.Label LB_ConquerPointInfo = null;
	private UnityForms.Label LB_ConquerRankInfo = null;
	private UnityForms.Button BT_ConquerRank = null;
	private UnityForms.ProgressBar PB_Hostitlty = null;

	/// <summary>
	/// Maps NPC guild ID to its Castle; SetCommonInfo ignores any ID that has no entry here.
	/// </summary>
	private Dictionary<int, Castle> castles = new Dictionary<int, Castle>();

	public DLG_Conquer() {}

	public override void InitializeComponent()
	{
		Teldetec.Memory.ResourceCache.UseRemoveStack = true;

		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.WRAP_CONTENT, ref form, "NpcCastle/DLG_Conquer_mobile", G_ID.DLG_CONQUER, false );
	}

	public override void SetComponent()
	{
		BT_Close = GetControl("Button_Close") as UnityForms.Button;
		DT_Map = GetControl("DT_Map_BaseInfoBG") as UnityForms.DrawTexture;

		LB_NameInfo = GetControl("La_Name_info") as UnityForms.Label;
		LB_GuildInfo = GetControl("La_guild_info") as UnityForms.Label;
		LB_StateInfo = GetControl("La_State_info") as UnityForms.Label;
		LB_HostilityInfo = GetControl("La_hostitlty_info") as UnityForms.Label;
		LB_ConquerPointInfo = GetControl("La_ConquerPoint_info") as UnityForms.Label;
		LB_ConquerRankInfo = GetControl("La_ConquerRank_info") as UnityForms.Label;
		BT_ConquerRank = GetControl("BT_ConquerRank") as UnityForms.Button;
		PB_Hostitlty = GetControl("PB_Hostitlty_Gauge") as UnityForms.ProgressBar;

		var guildNum = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetGuildNum();
		// Table rows are fetched as 1..GetGuildNum(), so with 12 guilds GetData(1) through
		// GetData(12) are read. Null rows are skipped and get no castle. Entries are keyed by
		// guildData.guildID, not by the loop index, so two rows with the same guildID leave only
		// the later Castle.
		for(int i=0; i<NrTSingleton<NrTableNpcGuildInfo>.Instance.GetGuildNum(); i++)
		{	
			var guildData = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(i+1);
			if (guildData == null)
				continue;

			castles[guildData.guildID] = new Castle();
			castles[guildData.guildID].SetComponent(this, guildData.guildID);
		}

		if(BT_Close != null)
			SetCloseButton(BT_Close);

		if(DT_Map != null)
		{
			string strTextureName = "Texture/World/worldmap2";
			Texture2D tex = Teldetec.Memory.ResourceCache.LoadFromResources(strTextureName) as Texture2D;
			if( tex != null ) 
				DT_Map.SetTexture(tex);
			else
				TsLog.LogError("Not Found Texture!!!! {0}", strTextureName);
		}

		if(BT_ConquerRank != null)
		{
			BT_ConquerRank.Click = OnClickConquerRank;
		}

		// Both requests go out only after the castles dictionary is filled, because SetCommonInfo
		// drops data for guild IDs without a castle; guild 1 is the initial detail selection.
		CastleCommonInfoReq();
		CastleInfoReq(1);
	}

	/// <summary>
	/// Returns silently on null data or an unknown guild ID; the fixed char arrays are turned into
	/// strings before being passed to the castle.
	/// </summary>
	public void SetCommonInfo(PROTOCOL.NPC_GUILD_COMMON_INFO guildInfo)
	{
		if(guildInfo == null) return;
		if(!castles.ContainsKey(guildInfo.npcGuildID)) return;

		var userName	= TKString.NEWString(guildInfo.szCharName);
		var guildName	= TKString.NEWString(guildInfo.szGuildName);
		var guildSubName= TKString.NEWString(guildInfo.guildSubName);
		
		castles[guildInfo.npcGuildID].SetCastleInfo(userName, guildName, guildSubName);
	}

	public void SetPersonalInfo(ref PROTOCOL.GAME.GS_NPC_GUILD_PERSONAL_INFO_ACK ack)
	{
		if(ack == null)
			return;

		if(LB_NameInfo != null)
			LB_NameInfo.SetText(TKString.NEWString(ack.szCharName));

		string guildName = TKString.NEWString(ack.szGuildName);
		string guildSubName = TKString.NEWString(ack.guildSubName);
		if(LB_GuildInfo != null)
		{
			// A non-empty sub name is prefixed in brackets, e.g. sub name "AB" and guild "Lions"
			// give "[AB] Lions".
			if(string.IsNullOrEmpty(guildSubName) == false)
				guildName = string.Format("[{0}] {1}", guildSubName, guildName);

			LB_GuildInfo.SetText(guildName);
		}

		// Interface text 2885 is chosen when onConquer is true, 2884 otherwise.
		string guildState = ack.onConquer ? NrTSingleton<TableText>.Instance.GetTextByInterface("2885") : NrTSingleton<TableText>.Instance.GetTextByInterface("2884");

		if(LB_StateInfo != null)
			LB_StateInfo.SetText(guildState);

		if(LB_ConquerPointInfo != null)
			LB_ConquerPointInfo.SetText(ack.score.ToString());

		// The rank label takes interface text 2881 with its "NpcCastle" parameter replaced by the
		// guild's localized name. If the guild is missing from the table, the label is set to an
		// empty string.
		var guildData = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(ack.npcGuildID);
		string ConquerRank = string.Empty;
		if(guildData != null)
		{
			ConquerRank = NrTSingleton<TableText>.Instance.GetTextByInterface("2881");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref ConquerRank, ConquerRank, "NpcCastle", NrTSingleton<TableText>.Instance.GetText(guildData.langType, guildData.langIdx));
		}

		if(LB_ConquerRankInfo != null)
			LB_ConquerRankInfo.SetText(ConquerRank);
	}

	private void CastleCommonInfoReq()
	{
		PROTOCOL.GAME.GS_NPC_GUILD_DEFAULT_INFO_REQ req = new PROTOCOL.GAME.GS_NPC_GUILD_DEFAULT_INFO_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_NPC_GUILD_DEFAULT_INFO_REQ, req);		
	}

	private void CastleInfoReq(int guildID)
	{
		PROTOCOL.GAME.GS_NPC_GUILD_PERSONAL_INFO_REQ req = new PROTOCOL.GAME.GS_NPC_GUILD_PERSONAL_INFO_REQ();
		// The request carries the local character's ID along with the chosen guild.
		req.charID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
		req.npcGuildID = guildID;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_NPC_GUILD_PERSONAL_INFO_REQ, req);		
	}
	
	public override void Close()
	{
		base.Close();
		
		// The flag is cleared after base.Close, undoing the setting made in InitializeComponent.
		Teldetec.Memory.ResourceCache.UseRemoveStack = false;
	}

	public void OnClickConquerRank(IUIObject obj)
	{
		NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.DLG_CONQUER_RANKING);
	}

	public void OnClickCastle( IUIObject  obj)
	{
		int guildID = 0;
		try
		{
			// Data must hold a boxed int guild ID (set in Castle.SetComponent). A non-IEZDragDrop
			// sender or other Data throws, the error is logged, and no request is sent.
			guildID = (int) ((IEZDragDrop)obj).Data;
			CastleInfoReq(guildID);
		}
		catch(System.Exception e)
		{
			TsLog.LogError(e);
		}
	}

	/// <summary>
	/// One per NPC guild: holds that guild's name labels and info button, located by a keyword
	/// derived from the guild ID.
	/// </summary>
	private class Castle
	{
		public UnityForms.Label LB_UserName = null;
		public UnityForms.Label LB_GuildName = null;
		public UnityForms.Button BT_Info = null;
		
		public void SetComponent(DLG_Conquer dlg, int guildID)
		{
			string keyWard =	GetKeyward(guildID);

			// Control names are built from the keyword, e.g. guild 3 gives "La_HyungJoo_Name",
			// "La_HyungJoo_GuildName" and "BT_HyungJoo".
			LB_UserName = dlg.GetControl(string.Format("La_{0}_Name", keyWard)) as UnityForms.Label;
			LB_GuildName = dlg.GetControl(string.Format("La_{0}_GuildName", keyWard)) as UnityForms.Label;
			BT_Info = dlg.GetControl(string.Format("BT_{0}", keyWard)) as UnityForms.Button;
			

			if(LB_GuildName == null || LB_UserName == null)
				UnityEngine.Debug.LogError(keyWard);

			if(BT_Info != null)
			{
				// Storing the guild ID on the button lets the shared OnClickCastle handler know
				// which castle was clicked.
				BT_Info.Data = guildID;
				BT_Info.Click = dlg.OnClickCastle;
			}
		}

		public void SetCastleInfo(string userName, string guildName, string guildSubName)
		{
			if(LB_UserName != null)
				LB_UserName.SetText(userName);

			// An empty guild name leaves the label's previous text unchanged, while the user name
			// label is always overwritten.
			if(LB_GuildName != null && (string.IsNullOrEmpty(guildName) == false))
			{
				if(string.IsNullOrEmpty(guildSubName) == false)
					guildName = string.Format("[{0}] {1}", guildSubName, guildName);
				
				LB_GuildName.SetText(guildName);
			}
		}

		private string GetKeyward(int guildID)
		{
			switch(guildID)
			{
				case 1: return "KeeJoo";
				case 2: return "OngJoo";
				case 3: return "HyungJoo";
				case 4: return "YeJoo";
				case 5: return "ByungJoo";
				case 6: return "YooJoo";
				case 7: return "ChungJoo";
				case 8: return "RyangJoo";
				case 9: return "SeoJoo";
				case 10: return "IkJoo";
				case 11: return "GyoJoo";
				case 12: return "YangJoo";
				// IDs outside 1..12 give an empty keyword, so SetComponent looks up names such as
				// "La__Name" and logs an empty keyword if those labels are absent.
				default: return string.Empty;
			}
		}
	}
}
