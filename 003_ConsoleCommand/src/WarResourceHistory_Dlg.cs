/*
 * Displays one war-resource battle record as two side-by-side panels, one for the player's record
 * and one for the opponent's. Each panel shows the side's role, portrait, position, losses,
 * soldier counts and guild, and the dialog also shows the battle outcome, the date and the record
 * number. OnInitComponent binds the named controls first. SetData_Me and SetData_Enemy then store
 * the two records, and ShowInfo fills the labels from them. Filling the opponent panel writes the
 * opponent's coordinates into the bookmark singleton. The Go button then moves to the world map
 * and closes both this dialog and the mailbox.
 */
using System;
using Protocol.Plugin.Define;
using UnityEngine;

public class WarResourceHistory_Dlg : Form
{
	private UITextButton m_BT_Close;

	private UILabel m_La_Day;

	private UILabel m_La_Time;

	private UITextButton m_BT_Detail;

	private UILabel m_Label_Comment01;

	private UISprite m_DrawTexture_Win;

	private UISprite m_DrawTexture_Lose;

	private UILabel m_La_WarHistoryID;

	private UILabel m_La_UserName;

	private UILabel m_La_UserPosition;

	private UILabel m_La_BP_Num1;

	private UILabel m_La_Kill_Num1;

	private UILabel m_La_Injury_Num1;

	private UILabel m_La_Live_Num1;

	private UILabel m_La_Dead_Num1;

	private UILabel m_Label_Role01;

	private UILabel m_La_UserGuildName;

	private UITexture m_DT_User;

	private UILabel m_La_EnemyName;

	private UILabel m_La_EnemyPosition;

	private UILabel m_La_BP_Num2;

	private UILabel m_La_Kill_Num2;

	private UILabel m_La_Injury_Num2;

	private UILabel m_La_Live_Num2;

	private UILabel m_La_Dead_Num2;

	private UILabel m_Label_Role02;

	private UILabel m_La_EnemyGuildName;

	private UITextButton m_BT_GPSGo;

	private UITexture m_DT_Enemy;

	/// <summary>
	/// Player-side record, stored by SetData_Me; ShowLeft_MyAlly, ShowInfo, Set_NewListBox_Reward
	/// and the Detail button all read it.
	/// </summary>
	private WARRESOURCE_HISTORY_INFO m_my_info;

	/// <summary>
	/// Opponent-side record, stored by SetData_Enemy and read only by ShowRight_EnemyAlly.
	/// </summary>
	private WARRESOURCE_HISTORY_INFO m_enemy_info;

	public WarResourceHistory_Dlg()
	{
	}  //constructor

	public override void OnInitComponent()
	{
		// Every field used by the Show methods is assigned here, so this must run before ShowInfo
		// or any button click.
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_BT_Close.Click = new Action<UITextButton>(this.OnClick_Close);
		this.m_La_Day = base.GetControl<UILabel>("La_Day");
		this.m_La_Time = base.GetControl<UILabel>("La_Time");
		this.m_BT_Detail = base.GetControl<UITextButton>("BT_Detail");
		this.m_BT_Detail.Click = new Action<UITextButton>(this.OnClick_BT_Detail);
		this.m_Label_Comment01 = base.GetControl<UILabel>("Label_Comment01");
		this.m_DrawTexture_Win = base.GetControl<UISprite>("DrawTexture_Win");
		this.m_DrawTexture_Lose = base.GetControl<UISprite>("DrawTexture_Lose");
		this.m_La_WarHistoryID = base.GetControl<UILabel>("La_WarHistoryID");
		this.m_La_UserName = base.GetControl<UILabel>("La_UserName");
		this.m_La_UserPosition = base.GetControl<UILabel>("La_UserPosition");
		this.m_La_BP_Num1 = base.GetControl<UILabel>("La_BP_Num1");
		this.m_La_Kill_Num1 = base.GetControl<UILabel>("La_Kill_Num1");
		this.m_La_Injury_Num1 = base.GetControl<UILabel>("La_Injury_Num1");
		this.m_La_Live_Num1 = base.GetControl<UILabel>("La_Live_Num1");
		this.m_La_Dead_Num1 = base.GetControl<UILabel>("La_Dead_Num1");
		this.m_Label_Role01 = base.GetControl<UILabel>("Label_Role01");
		this.m_La_UserGuildName = base.GetControl<UILabel>("La_UserGuildName");
		this.m_DT_User = base.GetControl<UITexture>("DT_User");
		this.m_La_EnemyName = base.GetControl<UILabel>("La_EnemyName");
		this.m_La_EnemyPosition = base.GetControl<UILabel>("La_EnemyPosition");
		this.m_La_BP_Num2 = base.GetControl<UILabel>("La_BP_Num2");
		this.m_La_Kill_Num2 = base.GetControl<UILabel>("La_Kill_Num2");
		this.m_La_Injury_Num2 = base.GetControl<UILabel>("La_Injury_Num2");
		this.m_La_Live_Num2 = base.GetControl<UILabel>("La_Live_Num2");
		this.m_La_Dead_Num2 = base.GetControl<UILabel>("La_Dead_Num2");
		this.m_Label_Role02 = base.GetControl<UILabel>("Label_Role02");
		this.m_La_EnemyGuildName = base.GetControl<UILabel>("La_EnemyGuildName");
		this.m_DT_Enemy = base.GetControl<UITexture>("DT_Enemy");
		this.m_BT_GPSGo = base.GetControl<UITextButton>("BT_GPSGo");
		this.m_BT_GPSGo.Click = new Action<UITextButton>(this.OnClick_Go);
	}  //Method OnInitComponent

	public override void OnInitData()
	{
	}  //Method OnInitData

	public override void OnShow()
	{
	}  //Method OnShow

	public override void OnHide()
	{
	}  //Method OnHide

	public override void OnEnter()
	{
	}  //Method OnEnter

	public override void OnClose()
	{
	}  //Method OnClose

	public override void OnRefresh()
	{
	}  //Method OnRefresh

	private void OnClick_Close(UITextButton obj)
	{
		this.Close();
	}  //Method OnClick_Close

	private void OnClick_BT_Detail(UITextButton _obj)
	{
		// Requests the soldier breakdown for this battle by its history ID, so SetData_Me must
		// have been called with a non-null record first.
		NrTSingleton<WarHistoryManager>.Instance.Send_GS_WARRESOURCE_HISTORY_SOLDIER_REQ(this.m_my_info.WarHistoryID);
	}  //Method OnClick_BT_Detail

	private void OnClick_Go(UITextButton obj)
	{
		//맵이동 연결
		if (Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.WORLD) != false)
		{
			// Inside the world scene the move goes through the HUD's left menu; if the HUD or its
			// menu is absent, nothing moves but the dialogs below still close.
			Hud_Dlg hudDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);

			if (hudDlg != null && hudDlg.leftMenu != null)
			{
				hudDlg.leftMenu.MoveWorld();
				NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
			}
		}
		else
		{
			// Outside the world scene the bookmark manager handles the move; its POS_X/POS_Y were
			// last set by ShowRight_EnemyAlly.
			NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
		}

		// The mailbox dialog is closed as well, so that both windows are gone once the map move
		// starts.
		this.Close();
		MailBox_Dlg mailBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);

		if (mailBoxDlg != null)
		{
			mailBoxDlg.Close();
		}
	}  //Method OnClick_Go

	public void SetData_Me(WARRESOURCE_HISTORY_INFO _info)
	{
		// Only stores the reference; nothing is redrawn until ShowInfo or ShowLeft_MyAlly runs.
		this.m_my_info = _info;
	}  //Method SetData_Me

	public void SetData_Enemy(WARRESOURCE_HISTORY_INFO _info)
	{
		this.m_enemy_info = _info;
	}  //Method SetData_Enemy

	public void ShowLeft_MyAlly()
	{
		// With no player record the whole left panel keeps its previous contents.
		if (this.m_my_info == null)
		{
			return;
		}

		// Only IsAttack == 1 takes the attacker branch; every other value is shown with the other
		// role text and a resource image.
		if (this.m_my_info.IsAttack == 1)
		{
			this.m_Label_Role01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1260");

			// A positive PortraitCharKind selects a character portrait; zero or negative falls
			// back to the nation portrait for Country.
			if (0 < this.m_my_info.PortraitCharKind)
				this.m_DT_User.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(this.m_my_info.PortraitCharKind, eCHAR_IMG_TYPE.SIZE_107X116);
			else
				this.m_DT_User.mainTexture = Common_General.GetNationGeneralPortrait((eCOUNTRY)this.m_my_info.Country);
		}
		else
		{
			this.m_Label_Role01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1261");
			// For the non-attacker the image is loaded from a bundle chosen by ResourceType; an
			// empty or null path leaves the texture as it was.
			string sPath = Plugin_Common.get_resource_bundle256_path(this.m_my_info.ResourceType);

			if (string.IsNullOrEmpty(sPath) == false)
				BundleLoadManager.Load(this.m_DT_User, sPath, this);
		}

		// IsWin == 1 shows the win sprite and any other value shows the lose sprite, so exactly
		// one of the two is active.
		if (this.m_my_info.IsWin == 1)
		{
			this.m_DrawTexture_Win.gameObject.SetActive(true);
			this.m_DrawTexture_Lose.gameObject.SetActive(false);
		}
		else
		{
			this.m_DrawTexture_Lose.gameObject.SetActive(true);
			this.m_DrawTexture_Win.gameObject.SetActive(false);
		}

		// The date and time come only from the player's record; the opponent panel has no time
		// labels.
		string dayText = Plugin_Common.GetDueDatetoString(this.m_my_info.WarTime);
		this.m_La_Day.text = dayText;
		string timeText = Plugin_Common.GetDueDateString_HMS(this.m_my_info.WarTime);
		this.m_La_Time.text = timeText;
		this.m_La_UserName.text = TKString.NEWString(this.m_my_info.CharName);
		string Position = string.Empty;
		// Fills the position text by substituting the X and Y parameters of the text template with
		// the record's coordinates.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Position, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
			"X",
			this.m_my_info.Pos_X,
			"Y",
			this.m_my_info.Pos_Y
		});
		this.m_La_UserPosition.text = Position;
		// Negates LoseBP in the stored record itself, so each call flips its sign: 500 becomes
		// -500 on the first call and 500 again on a second call.
		this.m_my_info.LoseBP *= -1L;
		this.m_La_BP_Num1.text = Plugin_Common.Number_Format(this.m_my_info.LoseBP);
		// Soldier counts are widened to long to match the Number_Format overload used for LoseBP.
		this.m_La_Kill_Num1.text = Plugin_Common.Number_Format((long)this.m_my_info.Total_SolKillCnt);
		this.m_La_Injury_Num1.text = Plugin_Common.Number_Format((long)this.m_my_info.Total_SolWoundCnt);
		this.m_La_Live_Num1.text = Plugin_Common.Number_Format((long)this.m_my_info.Total_SolAliveCnt);
		this.m_La_Dead_Num1.text = Plugin_Common.Number_Format((long)this.m_my_info.Total_SolDeadCnt);

		// A GuildID above zero means the side has a guild; zero or negative shows the fallback
		// text instead.
		if (this.m_my_info.GuildID > 0L)
		{
			string Guild_Name = TKString.NEWString(this.m_my_info.GuildName);
			string Guild_SubName = TKString.NEWString(this.m_my_info.GuildSubName);

			if (Guild_SubName != string.Empty)
			{
				// A non-empty sub-name is put in brackets before the name, e.g. sub-name AB and
				// name Foo give "[AB] Foo".
				Guild_Name = string.Format("[{0}] {1}", Guild_SubName, Guild_Name);
			}

			this.m_La_UserGuildName.text = Guild_Name;
		}
		else
		{
			this.m_La_UserGuildName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
		}
	}  //Method ShowLeft_MyAlly 

	public void ShowRight_EnemyAlly()
	{
		// With no opponent record the right panel and the bookmark coordinates are left unchanged.
		if (this.m_enemy_info == null)
		{
			return;
		}

		if (this.m_enemy_info.IsAttack == 1)
		{
			this.m_Label_Role02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1260");

			if (0 < this.m_enemy_info.PortraitCharKind)
				this.m_DT_Enemy.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(this.m_enemy_info.PortraitCharKind, eCHAR_IMG_TYPE.SIZE_107X116);
			else
				this.m_DT_Enemy.mainTexture = Common_General.GetNationGeneralPortrait((eCOUNTRY)this.m_enemy_info.Country);
		}
		else
		{
			this.m_Label_Role02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1261");
			string sPath = Plugin_Common.get_resource_bundle256_path(this.m_enemy_info.ResourceType);

			if (string.IsNullOrEmpty(sPath) == false)
				BundleLoadManager.Load(this.m_DT_Enemy, sPath, this);
		}

		this.m_La_EnemyName.text = TKString.NEWString(this.m_enemy_info.CharName);
		string Position = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Position, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
			"X",
			this.m_enemy_info.Pos_X,
			"Y",
			this.m_enemy_info.Pos_Y
		});
		this.m_La_EnemyPosition.text = Position;
		// Stores the opponent's coordinates on the bookmark singleton, where they stay for the Go
		// button's map move.
		NrTSingleton<BookMarkManager>.Instance.POS_X = this.m_enemy_info.Pos_X;
		NrTSingleton<BookMarkManager>.Instance.POS_Y = this.m_enemy_info.Pos_Y;
		// Same in-place sign flip as on the player side, so repeated calls alternate the sign of
		// the opponent's LoseBP.
		this.m_enemy_info.LoseBP *= -1L;
		this.m_La_BP_Num2.text = Plugin_Common.Number_Format(this.m_enemy_info.LoseBP);
		this.m_La_Kill_Num2.text = Plugin_Common.Number_Format((long)this.m_enemy_info.Total_SolKillCnt);
		this.m_La_Injury_Num2.text = Plugin_Common.Number_Format((long)this.m_enemy_info.Total_SolWoundCnt);
		this.m_La_Live_Num2.text = Plugin_Common.Number_Format((long)this.m_enemy_info.Total_SolAliveCnt);
		this.m_La_Dead_Num2.text = Plugin_Common.Number_Format((long)this.m_enemy_info.Total_SolDeadCnt);

		if (this.m_enemy_info.GuildID > 0L)
		{
			string Guild_Name = TKString.NEWString(this.m_enemy_info.GuildName);
			string Guild_SubName = TKString.NEWString(this.m_enemy_info.GuildSubName);

			if (Guild_SubName != string.Empty)
			{
				Guild_Name = string.Format("[{0}] {1}", Guild_SubName, Guild_Name);
			}

			this.m_La_EnemyGuildName.text = Guild_Name;
		}
		else
		{
			this.m_La_EnemyGuildName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
		}
	}  //Method ShowRight_EnemyAlly

	public void ShowInfo()
	{
		// The template text is both the target and the first parameter, and the num parameter is
		// replaced by the record's history ID.
		string Name = NrTSingleton<TableText>.Instance.GetTextByInterface("2704");

		// m_my_info is dereferenced here without a null check, so SetData_Me must be called before
		// ShowInfo.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Name, new object[]
		{
			Name,
			"num",
			this.m_my_info.WarHistoryID
		});
		this.m_La_WarHistoryID.text = Name;
		// Fills the left panel, then the right panel, then the outcome comment; each step skips
		// itself when its record is null.
		this.ShowLeft_MyAlly();
		this.ShowRight_EnemyAlly();
		this.Set_NewListBox_Reward();
	}  //Method ShowInfo

	private void Set_NewListBox_Reward()
	{
		if (this.m_my_info == null)
		{
			return;
		}

		// The comment is chosen from four texts by role and result; here IsAttack == 0 is the
		// defending branch, so any nonzero value is treated as attacking.
		if (this.m_my_info.IsAttack == 0)
		{
			if (this.m_my_info.IsWin == 1)
			{
				this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1678");
			}
			else
			{
				this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1679");
			}
		}
		else if (this.m_my_info.IsWin == 1)
		{
			this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1680");
		}
		else
		{
			this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1681");
		}
	}  //Method Set_NewListBox_Reward 

	private void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
	{
		// Stops if the container is already destroyed, so no texture is written to a torn-down UI.
		if (this.container.isDestory)
		{
			return;
		}

		Texture2D mTexture = null;

		// A missing asset is only logged with its path, and the target texture keeps its previous
		// image.
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", new object[] { wItem.assetPath });
		}
		else
		{
			// The cast yields null when the asset is not a Texture2D, which would clear the
			// target's texture.
			mTexture = (wItem.mainAsset as Texture2D);
			UITexture texture = obj as UITexture;

			if (texture != null)
			{
				texture.mainTexture = mTexture;
			}

			// Marks the downloaded item for immediate unloading once its texture has been handed
			// to the UI.
			wItem.unloadImmediate = true;
		}
	}  //Method _OnImageProcess
}  //Class WarResourceHistory_Dlg
