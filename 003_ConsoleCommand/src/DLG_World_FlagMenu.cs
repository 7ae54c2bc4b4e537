/*
 * Builds and runs a popup menu for a selected flag unit on the world map. Create calls
 * CreateControl, which instantiates a prefab under the world main dialog, looks up each widget by
 * name from its DataBindContext and parents most of them under the base texture. SetData stores
 * the unit info that the click handlers and UpdateCoolTime read, fills the coordinate label and
 * picks which resource button to show. The demolish button checks ownership and cooldown, then
 * opens a confirm box whose OK callback sends a destroy request. The area button shows or hides a
 * range grid that is built on first use.
 */
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

/// <summary>
/// A plain object, not a component, that only holds references into the instantiated prefab. Create
/// it through Create, because every widget field stays null until CreateControl has run.
/// </summary>
public class DLG_World_FlagMenu
{
	//텍스쳐 
	public UITexture DT_World_FlagMenu_Base;
	public UISprite DT_World_FlagMenu_Focus;
	public UISprite DrawTexture_CoordinateBG;
	public UILabel Label_Coordinate;
	public UISprite DrawTexture_BookMark;
	public UISprite DrawTexture_Add;
	//버튼
	public UITextButton Button_BookMark;
	public UITextButton BT_Demolish;
	public UILabel La_Demolish;
	public UITextButton BT_Area;
	public UILabel La_Area;
	public UILabel La_Cooltime;
	public UILabel La_Bdinfo1;
	public UITextButton BT_Bdinfo1;

	public UITextButton BT_Resource01;
	public UILabel La_Resource01;
	public UITextButton BT_Resource02;
	public UILabel La_Resource02;
	public UITextButton BT_Resource03;
	public UILabel La_Resource03;
	public UITextButton BT_Resource04;
	public UILabel La_Resource04;
	//-----------------------------------
	// 비공개 변수.
	//-----------------------------------
	private Protocol.Plugin.Define.WORLDMAP_UNIT_INFO m_worldmap_unit_info = null;

	/// <summary>
	/// Built on first use by OnClickArea. OnDemolishOk and HideAreaGrid null-check it, so they work
	/// before the area button has ever been pressed.
	/// </summary>
	private GridQuad			areaGrid = null;
	/// <summary>
	/// Holds the grid state that OnClickArea last asked for. OnDemolishOk sets it back to false,
	/// but HideAreaGrid only hides the grid and leaves this flag as it is.
	/// </summary>
	private bool				isShowGrid;
	/// <summary>
	/// Read through IsUse. Only UseOn and UseOff change it.
	/// </summary>
	private bool				bUse = false;

	// DataBind
	public DataBindContext dataBindContext;
	public GameObject		goDlg;

	public bool IsUse
	{
		get { return bUse; }
	}
	
	/// <summary>
	/// Shows every menu widget, including all four resource pairs, whatever SetData chose before.
	/// Call SetData after this to get back to a single resource pair. The Bdinfo pair is left
	/// hidden.
	/// </summary>
	public void UseOn()
	{
		bUse = true;
		DT_World_FlagMenu_Base.gameObject.SetActive(true);
		DT_World_FlagMenu_Focus.gameObject.SetActive(true);
		DrawTexture_CoordinateBG.gameObject.SetActive(true);
		Label_Coordinate.gameObject.SetActive(true);
		
		DrawTexture_BookMark.gameObject.SetActive(true);
		DrawTexture_Add.gameObject.SetActive(true);
		
		Button_BookMark.gameObject.SetActive(true);
		BT_Demolish.gameObject.SetActive(true);
		La_Demolish.gameObject.SetActive(true);
		BT_Area.gameObject.SetActive(true);
		La_Area.gameObject.SetActive(true);
		La_Cooltime.gameObject.SetActive(true);

		BT_Resource01.gameObject.SetActive(true);
		La_Resource01.gameObject.SetActive(true);

		BT_Resource02.gameObject.SetActive(true);
		La_Resource02.gameObject.SetActive(true);

		BT_Resource03.gameObject.SetActive(true);
		La_Resource03.gameObject.SetActive(true);

		BT_Resource04.gameObject.SetActive(true);
		La_Resource04.gameObject.SetActive(true);

	}

	/// <summary>
	/// Hides the same widgets that UseOn shows. It does not hide the area grid; use HideAreaGrid
	/// for that.
	/// </summary>
	public void UseOff()
	{
		bUse = false;
		DT_World_FlagMenu_Base.gameObject.SetActive(false);
		DT_World_FlagMenu_Focus.gameObject.SetActive(false);
		DrawTexture_CoordinateBG.gameObject.SetActive(false);
		Label_Coordinate.gameObject.SetActive(false);
		
		DrawTexture_BookMark.gameObject.SetActive(false);
		DrawTexture_Add.gameObject.SetActive(false);
		
		Button_BookMark.gameObject.SetActive(false);
		BT_Demolish.gameObject.SetActive(false);
		La_Demolish.gameObject.SetActive(false);
		BT_Area.gameObject.SetActive(false);
		La_Area.gameObject.SetActive(false);
		La_Cooltime.gameObject.SetActive(false);

		BT_Resource01.gameObject.SetActive(false);
		La_Resource01.gameObject.SetActive(false);	
		
		BT_Resource02.gameObject.SetActive(false);
		La_Resource02.gameObject.SetActive(false);	

		BT_Resource03.gameObject.SetActive(false);
		La_Resource03.gameObject.SetActive(false);	

		BT_Resource04.gameObject.SetActive(false);
		La_Resource04.gameObject.SetActive(false);	
	}

	/// <summary>
	/// Loads the prefab from Resources at "UI/World/DLG_World_FlagMenu_mobile". The world main
	/// dialog must already exist, because its transform is used here without a null check.
	/// </summary>
	public void CreateControl()
	{
		string path = "World/DLG_World_FlagMenu_mobile";


		var rs = Resources.Load(string.Format("UI/{0}", path)) as GameObject;
		goDlg = Object.Instantiate(rs, Vector3.zero, Quaternion.identity) as GameObject;

		World_Main_Dlg main_ui = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		// Passing false keeps the prefab's local layout instead of keeping its world position
		// under the new parent.
		goDlg.transform.SetParent(main_ui.transform, false);
		goDlg.transform.localScale = Vector3.one;
		
		dataBindContext = goDlg.GetComponent<DataBindContext>();
		
		DT_World_FlagMenu_Base = dataBindContext.Get<UITexture>("DT_World_FlagMenu_Base") as UITexture;
		DT_World_FlagMenu_Focus = dataBindContext.Get<UISprite>("DT_World_FlagMenu_Focus") as UISprite;
		// Each widget is moved under the base texture, so SetPos can move the whole menu by moving
		// that one transform.
		DT_World_FlagMenu_Focus.transform.parent = DT_World_FlagMenu_Base.transform;
		
		DrawTexture_CoordinateBG = dataBindContext.Get<UISprite>("DrawTexture_CoordinateBG") as UISprite;
		DrawTexture_CoordinateBG.transform.parent = DT_World_FlagMenu_Base.transform;
		
		Label_Coordinate = dataBindContext.Get<UILabel>("Label_Coordinate") as UILabel;
		Label_Coordinate.transform.parent = DT_World_FlagMenu_Base.transform;
		
		DrawTexture_BookMark = dataBindContext.Get<UISprite>("DrawTexture_BookMark") as UISprite;
		DrawTexture_BookMark.transform.parent = DT_World_FlagMenu_Base.transform;
		
		DrawTexture_Add = dataBindContext.Get<UISprite>("DrawTexture_Add") as UISprite;
		DrawTexture_Add.transform.parent = DT_World_FlagMenu_Base.transform;
		
		Button_BookMark = dataBindContext.Get<UITextButton>("Button_BookMark") as UITextButton;
		Button_BookMark.transform.parent = DT_World_FlagMenu_Base.transform;

		BT_Demolish = dataBindContext.Get<UITextButton>("BT_Demolish") as UITextButton;
		BT_Demolish.transform.parent = DT_World_FlagMenu_Base.transform;

		La_Demolish = dataBindContext.Get<UILabel>("La_Demolish") as UILabel;
		// Label texts come from interface text keys. All four resource labels use the same key,
		// 2569.
		La_Demolish.text = NrTSingleton<TableText>.Instance.GetTextByInterface("397");
		La_Demolish.transform.parent = DT_World_FlagMenu_Base.transform;

		La_Bdinfo1 = dataBindContext.Get<UILabel>("La_Bdinfo1") as UILabel;
		La_Bdinfo1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1810");
		// The Bdinfo label and button are not moved under the base and start hidden. SetData only
		// hides them again.
		La_Bdinfo1.gameObject.SetActive(false);

		BT_Bdinfo1 = dataBindContext.Get<UITextButton>("BT_Bdinfo1") as UITextButton;
		BT_Bdinfo1.gameObject.SetActive(false);


		BT_Area = dataBindContext.Get<UITextButton>("BT_Area") as UITextButton;
		BT_Area.transform.parent = DT_World_FlagMenu_Base.transform;
	
		La_Area = dataBindContext.Get<UILabel>("La_Area") as UILabel;
		La_Area.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2570");
		La_Area.transform.parent = DT_World_FlagMenu_Base.transform;
	
	
		La_Cooltime = dataBindContext.Get<UILabel>("La_Cooltime") as UILabel;
		La_Cooltime.transform.parent = DT_World_FlagMenu_Base.transform;
	

		
		BT_Resource01 = dataBindContext.Get<UITextButton>("BT_Resource01") as UITextButton;
		BT_Resource01.transform.parent = DT_World_FlagMenu_Base.transform;
		
		La_Resource01 = dataBindContext.Get<UILabel>("La_Resource01") as UILabel;
		La_Resource01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2569");
		La_Resource01.transform.parent = DT_World_FlagMenu_Base.transform;
		
		BT_Resource02 = dataBindContext.Get<UITextButton>("BT_Resource02") as UITextButton;
		BT_Resource02.transform.parent = DT_World_FlagMenu_Base.transform;
		
		La_Resource02 = dataBindContext.Get<UILabel>("La_Resource02") as UILabel;
		La_Resource02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2569");
		La_Resource02.transform.parent = DT_World_FlagMenu_Base.transform;
		
		BT_Resource03 = dataBindContext.Get<UITextButton>("BT_Resource03") as UITextButton;
		BT_Resource03.transform.parent = DT_World_FlagMenu_Base.transform;
		
		La_Resource03 = dataBindContext.Get<UILabel>("La_Resource03") as UILabel;
		La_Resource03.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2569");
		La_Resource03.transform.parent = DT_World_FlagMenu_Base.transform;
		
		BT_Resource04 = dataBindContext.Get<UITextButton>("BT_Resource04") as UITextButton;
		BT_Resource04.transform.parent = DT_World_FlagMenu_Base.transform;
		
		La_Resource04 = dataBindContext.Get<UILabel>("La_Resource04") as UILabel;
		La_Resource04.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2569");
		La_Resource04.transform.parent = DT_World_FlagMenu_Base.transform;
	}

	/// <summary>
	/// A null argument returns early and keeps the unit info that was stored before.
	/// </summary>
	public void SetData(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
	{
		if (unit_info == null)
		{
			return;
		}

		m_worldmap_unit_info = unit_info;

		string tmp_format = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
		// Replaces the "x" and "y" placeholders in the coordinate format with the unit's cell
		// position. For a unit at (12, 34), x becomes 12 and y becomes 34.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tmp_format, tmp_format
													, "x", this.m_worldmap_unit_info.pos.m_iPosX
													, "y", this.m_worldmap_unit_info.pos.m_iPosY);
		Label_Coordinate.text = tmp_format;

		// NEXCASH shows pair 01, DIA pair 02, MONEY pair 03 and BLOOD_DIA pair 04, and hides the
		// other three. Any other resource type leaves widget visibility as it was.
		switch (unit_info.enthrone_flag_info.resource_type)
		{
			case (int)resource_item_name.NEXCASH:
				{
					BT_Resource01.gameObject.SetActive(true);
					La_Resource01.gameObject.SetActive(true);
					
					BT_Resource02.gameObject.SetActive(false);
					La_Resource02.gameObject.SetActive(false);
					
					BT_Resource03.gameObject.SetActive(false);
					La_Resource03.gameObject.SetActive(false);
					
					BT_Resource04.gameObject.SetActive(false);
					La_Resource04.gameObject.SetActive(false);
					
					BT_Bdinfo1.gameObject.SetActive(false);
					La_Bdinfo1.gameObject.SetActive(false);
				}
				break;
			case (int)resource_item_name.DIA:
				{
					BT_Resource01.gameObject.SetActive(false);
					La_Resource01.gameObject.SetActive(false);
					
					BT_Resource02.gameObject.SetActive(true);
					La_Resource02.gameObject.SetActive(true);
					
					BT_Resource03.gameObject.SetActive(false);
					La_Resource03.gameObject.SetActive(false);
					
					BT_Resource04.gameObject.SetActive(false);
					La_Resource04.gameObject.SetActive(false);
					
					BT_Bdinfo1.gameObject.SetActive(false);
					La_Bdinfo1.gameObject.SetActive(false);
				}
				break;
			case (int)resource_item_name.MONEY:
				{
					BT_Resource01.gameObject.SetActive(false);
					La_Resource01.gameObject.SetActive(false);
					
					BT_Resource02.gameObject.SetActive(false);
					La_Resource02.gameObject.SetActive(false);
					
					BT_Resource03.gameObject.SetActive(true);
					La_Resource03.gameObject.SetActive(true);
					
					BT_Resource04.gameObject.SetActive(false);
					La_Resource04.gameObject.SetActive(false);
					
					BT_Bdinfo1.gameObject.SetActive(false);
					La_Bdinfo1.gameObject.SetActive(false);
				}
				break;
			case (int)resource_item_name.BLOOD_DIA:
				{
					BT_Resource01.gameObject.SetActive(false);
					La_Resource01.gameObject.SetActive(false);
					
					BT_Resource02.gameObject.SetActive(false);
					La_Resource02.gameObject.SetActive(false);
					
					BT_Resource03.gameObject.SetActive(false);
					La_Resource03.gameObject.SetActive(false);
					
					BT_Resource04.gameObject.SetActive(true);
					La_Resource04.gameObject.SetActive(true);
					
					BT_Bdinfo1.gameObject.SetActive(false);
					La_Bdinfo1.gameObject.SetActive(false);
				}
				break;
		}
	}
	
	public void SetPos(Vector2 _pos)
	{
		// Only x and y are given, so the base's local z is set to 0.
		DT_World_FlagMenu_Base.transform.localPosition = new Vector3(_pos.x, _pos.y);
	}

	public void SetPosZ(float _z)
	{
	}

	/// <summary>
	/// Factory that returns a menu with its widgets already loaded.
	/// </summary>
	static public DLG_World_FlagMenu Create()
	{
		DLG_World_FlagMenu Dlg = new DLG_World_FlagMenu();
		Dlg.CreateControl();

		return Dlg;
	}

	public void OnClickBookMark(UITextButton obj)
	{
		// The bookmark dialog opens before the unit info is checked. With no stored unit, the
		// dialog stays open but gets no data.
		World_BookMark_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG, string.Empty);
		if (null != dlg)
		{
			if( null == m_worldmap_unit_info )
				return;

			int x = m_worldmap_unit_info.pos.m_iPosX;
			int y = m_worldmap_unit_info.pos.m_iPosY;
			string desc = NrTSingleton<TableText>.Instance.GetTextByInterface("2295");
			// Sends the flag's cell coordinates, a fixed description from text key 2295 and the
			// unit type to the bookmark dialog.
			dlg.SetData( x, y, desc, (eWORLDMAP_UNIT_TYPE)m_worldmap_unit_info.unit_type );
		}
	}

	public void OnClickDemolish(UITextButton obj)
	{
		// When no unit info is stored, both checks are skipped and the confirm box opens straight
		// away.
		if (m_worldmap_unit_info != null)
		{
			// Only the owner may demolish. Any other character gets notify message 184 and no
			// confirm box.
			if (m_worldmap_unit_info.enthrone_flag_info.char_id != NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID)
			{
				string tmp = NrTSingleton<TableText>.Instance.GetTextByNotify("184");
				Main_UI_SystemMessage.ADDMessage(tmp, SYSTEM_MESSAGE_TYPE.IMPORTANT_TYPE);

				return;
			}

			// cool_time is an absolute time, so the remaining time is cool_time minus now. For
			// example, cool_time 1000 and now 940 leave 60, which blocks demolition with notify
			// message 205.
			long remain_cooltime = (m_worldmap_unit_info.enthrone_flag_info.cool_time - Plugin_Common.GetCurTime());

			if (0 < remain_cooltime)
			{
				string tmp = NrTSingleton<TableText>.Instance.GetTextByNotify("205");
				Main_UI_SystemMessage.ADDMessage(tmp, SYSTEM_MESSAGE_TYPE.IMPORTANT_TYPE);
				return;
			}
		}

		MsgBoxUI msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOX_DLG, string.Empty);

		if (null != msgBox)
		{
			string title = NrTSingleton<TableText>.Instance.GetTextByInterface("397");
			string msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("91");
			// OnDemolishOk is passed only as the first callback of the OK/Cancel box.
			msgBox.SetMsg(new System.Action<MsgBoxUI, object>(OnDemolishOk), null, null, null, title, msg, string.Empty, eMsgType.MB_OK_CANCEL);
			msgBox.Open<MsgBoxUI>();
		}
	}

	/// <summary>
	/// Sends the destroy request for the stored unit's id. It hides the grid locally at once,
	/// without waiting for the server's reply.
	/// </summary>
	void OnDemolishOk(MsgBoxUI a_cthis, object a_oObject)
	{
		GS_WORLD_ENTHRONE_FLAG_DESTROY_REQ req = new GS_WORLD_ENTHRONE_FLAG_DESTROY_REQ();
		req.i64EnthroneFlagID = m_worldmap_unit_info.unit_id;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_DESTROY_REQ, req);

		if (areaGrid != null)
		{
			isShowGrid = false;
			areaGrid.ShowGrid(false);
		}
	}


	/// <summary>
	/// Each press flips the grid between shown and hidden, building the grid first if it does not
	/// exist yet.
	/// </summary>
	public void OnClickArea(UITextButton obj)
	{
		if(areaGrid == null)
		{
			CreateAreaGrid();
		}
		
		isShowGrid = !isShowGrid;
		areaGrid.ShowGrid(isShowGrid);
		
		if (m_worldmap_unit_info != null)
		{
			// Cell coordinates are turned into grid space: x is posX times CELL_WIDTH and y is
			// negative posY times CELL_HEIGHT. Depth comes from the main dialog's object buffer
			// layer. The position is updated on both show and hide.
			Vector3 v = new Vector3(m_worldmap_unit_info.pos.m_iPosX*WorldCellManager.CELL_WIDTH, -m_worldmap_unit_info.pos.m_iPosY*WorldCellManager.CELL_HEIGHT, World_Main_Dlg.BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT));
			areaGrid.Position = v;
		}
	}



	/// <summary>
	/// Hides the grid without building one, and leaves isShowGrid unchanged.
	/// </summary>
	public void HideAreaGrid()
	{
		if(areaGrid != null)
		{
			areaGrid.ShowGrid(false);
		}
	}

	public void OnClickResource(UITextButton obj)
	{
		// Fills the "Resourcename" placeholder of notify message 191 with the resource name for
		// the flag's resource type, then shows it as a blessing-type system message. It reads
		// m_worldmap_unit_info, so SetData must have stored a unit first.
		string tmp_format = NrTSingleton<TableText>.Instance.GetTextByNotify("191");
		string tmp_message = string.Empty;
		string resource_name = Plugin_Common.get_resource_item_name(m_worldmap_unit_info.enthrone_flag_info.resource_type);
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tmp_message, tmp_format, "Resourcename", resource_name);
		
		Main_UI_SystemMessage.ADDMessage(tmp_message, SYSTEM_MESSAGE_TYPE.BLESSING_TYPE);
	}

	void CreateAreaGrid()
	{
		// Reads the two eRADIUS columns from the enthrone constant table. They are cast to int and
		// used as the grid's width and height in cells.
		Vector2 v = new Vector2(NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue((int)EnthroneConstantType.eRADIUS, (int)EnthroneConstantColumnType.eVALUE_INDEX_0)
		                        , NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue((int)EnthroneConstantType.eRADIUS, (int)EnthroneConstantColumnType.eVALUE_INDEX_1));
		
		areaGrid = new GridQuad((int)v.x, (int)v.y, WorldCellManager.CELL_WIDTH, true);
		
		// Android and iPhone add their own bundle suffix. On any other platform the suffix stays
		// empty, which gives the path "bundle/world/enthrone_line2".
		string plat = string.Empty;
		if (TsPlatform.IsAndroid)
		{
			plat = "_mobile_and.assetbundle";
		}
		else if (TsPlatform.IsIPhone)
		{
			plat = "_mobile_ios.assetbundle";
		}

		string fPath = string.Format("bundle/world/enthrone_line2{0}", plat);
		Texture texture = TsPlatform.Operator.GetTextureAtFile(fPath);
		areaGrid.SetGridTexture(texture);
		
		World_Main_Dlg main_ui = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		// The grid is parented under the main dialog's form only when that dialog exists.
		// Otherwise it keeps its default parent.
		if (null != main_ui)
		{
			areaGrid.Parent = main_ui.container.formUI.transform;
		}
	}

	/// <summary>
	/// Recomputes the remaining cooldown each time it is called, so it needs to be called
	/// repeatedly. While time remains, the label shows the detailed time text and is turned on if
	/// it was off. Once the remaining time reaches 0 or less, the label is hidden and its last text
	/// is left as it was.
	/// </summary>
	public void UpdateCoolTime()
	{
		if (m_worldmap_unit_info == null)
		{
			return;
		}

		long remain_cooltime = (m_worldmap_unit_info.enthrone_flag_info.cool_time - Plugin_Common.GetCurTime());

		if (0 < remain_cooltime)
		{
			La_Cooltime.text = Plugin_Common.TimeToText_Detail(remain_cooltime);
		}

		if( 0 < remain_cooltime && La_Cooltime.gameObject.activeSelf == false)
		{
			La_Cooltime.gameObject.SetActive(true);
		}

		if ( 0 >= remain_cooltime)
		{
			La_Cooltime.gameObject.SetActive(false);
		}
	}
}
