using UnityEngine;
using Protocol.Plugin.Define;

/// <summary>
/// The panel over an army on the world map (WarMoveGeneral): the general's portrait, level and
/// grade stars and the time left to arrival, placed along the march line by its progress. Layer 0
/// is the general, layer 1 the buttons opened by Button_OtherInfo, layer 2 the info balloon; the
/// world map keeps the panel whose buttons are open (World_Main_Dlg.lastWorldGeneralDlg).
/// </summary>
public class World_General_Dlg : Form
{
	/// <summary>
	/// Column spacing of one line of soldiers per weapon type, and the most lines a type draws,
	/// as the army column is laid out on the map (Tutorial_Troop_Dlg's troops); slot 0 is the
	/// commander's single line.
	/// </summary>
	private static readonly float[] UNIT_DISTANCE = { 40f, 40f, 40f, 60f, 65f };
	private const int MAX_LINE_PER_UNIT = 10;
	private const int STAR_COUNT = 5;

	private UITexture m_DT_GImage128;
	private UILabel m_La_GeneralLv;
	private UILabel m_La_Time;
	private UISprite[] m_DT_Star = new UISprite[STAR_COUNT];
	private UITextButton m_Button_OtherInfo;

	private BATTLE_INFO m_move_info;
	private WAR_OTHERS_INFO m_others_move_info;

	/// <summary>
	/// The length of an army's column on the map: the commander's line plus every drawn line of
	/// soldiers (at most MAX_LINE_PER_UNIT a type). For example 3 lines of the first type and 1
	/// of the fourth give 40 + 3*40 + 60 = 220.
	/// </summary>
	public static float GetArmyDistance(byte[] army_Species)
	{
		if (army_Species == null)
			return 0f;

		float distance = 0f;
		int count = Mathf.Min(army_Species.Length, UNIT_DISTANCE.Length);
		for (int i = 0; i < count; ++i)
		{
			int lines = (i == 0) ? 1 : Mathf.Min(MAX_LINE_PER_UNIT, (int)army_Species[i]);
			distance += lines * UNIT_DISTANCE[i];
		}
		return distance;
	}

	public override void OnInitComponent()
	{
		this.uiType = UI_TYPE.UI_MENU;
		container.isFormBg = false;

		m_DT_GImage128 = dataBindContext.Get<UITexture>("DT_GImage128");
		m_La_GeneralLv = dataBindContext.Get<UILabel>("La_GeneralLv");
		m_La_Time = dataBindContext.Get<UILabel>("La_Time");
		for (int i = 0; i < STAR_COUNT; ++i)
		{
			m_DT_Star[i] = dataBindContext.Get<UISprite>(string.Format("DT_Star{0}", i));
		}
		m_Button_OtherInfo = dataBindContext.Get<UITextButton>("Button_OtherInfo");
		m_Button_OtherInfo.Click = OnClickOtherInfo;

		SetShowLayer(1, false);
		SetShowLayer(2, false);
	}

	public override void OnInitData()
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

	/// <summary>
	/// One of the player's own armies; depth is the gap between the unit and the picture.
	/// </summary>
	public void Set(BATTLE_INFO _move_info, float depth)
	{
		if (_move_info == null)
			return;

		m_move_info = _move_info;
		m_others_move_info = null;
		SetGeneral(_move_info.general_kind, _move_info.general_level, _move_info.general_grade, depth);
		UpdateDLG();
	}

	/// <summary>
	/// Another player's army.
	/// </summary>
	public void Set(WAR_OTHERS_INFO _move_info, float depth)
	{
		if (_move_info == null)
			return;

		m_others_move_info = _move_info;
		m_move_info = null;
		SetGeneral(_move_info.general_kind, _move_info.general_level, _move_info.general_grade, depth);
		UpdateDLG();
	}

	/// <summary>
	/// The portrait sits depth in front of the panel, over the army's own units.
	/// </summary>
	void SetGeneral(int charKind, int level, int grade, float depth)
	{
		Vector3 portraitPos = m_DT_GImage128.transform.localPosition;
		portraitPos.z = depth;
		m_DT_GImage128.transform.localPosition = portraitPos;

		if (charKind > 0)
		{
			m_DT_GImage128.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(charKind, eCHAR_IMG_TYPE.LARGE);
			SetShowLayer(0, true);
		}
		else
		{
			SetShowLayer(0, false);
		}

		m_La_GeneralLv.text = Plugin_Common.Get_Lv(level);

		// One star per grade, up to the five the panel has.
		for (int i = 0; i < STAR_COUNT; ++i)
		{
			if (m_DT_Star[i] != null)
				m_DT_Star[i].gameObject.SetActive(i < grade);
		}
	}

	/// <summary>
	/// Places the panel on the march line: moveFactor of the way from start to end, in the world
	/// map's client space (a cell's server position plus one cell, y downwards), centred above
	/// the point.
	/// </summary>
	public void SetPosition(CELL_POS _line_startpos, CELL_POS _line_endpos, float _pictureDepth, float moveFactor, float remainTime)
	{
		if (_line_startpos == null || _line_endpos == null)
			return;

		Vector2 start = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(_line_startpos.m_iPosX, _line_startpos.m_iPosY);
		Vector2 end = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(_line_endpos.m_iPosX, _line_endpos.m_iPosY);
		start.x += WorldCellManager.CELL_WIDTH;
		start.y += WorldCellManager.CELL_HEIGHT;
		end.x += WorldCellManager.CELL_WIDTH;
		end.y += WorldCellManager.CELL_HEIGHT;

		Vector2 point = start + (end - start) * Mathf.Clamp01(moveFactor);
		Vector3 pos = new Vector3(point.x - size.x / 2f, -(point.y - size.y), _pictureDepth);
		container.formUI.transform.localPosition = pos;

		m_La_Time.text = Plugin_Common.CustomConvertTime((long)remainTime);
	}

	/// <summary>
	/// The time left to arrival, from the march's arrive time and the server clock.
	/// </summary>
	public void UpdateDLG()
	{
		long arriveTime = 0;
		if (m_move_info != null)
			arriveTime = m_move_info.arrive_time;
		else if (m_others_move_info != null)
			arriveTime = m_others_move_info.arrive_time;
		else
			return;

		long remain = arriveTime - Plugin_Common.GetCurTime();
		if (remain < 0)
			remain = 0;
		m_La_Time.text = Plugin_Common.CustomConvertTime(remain);
	}

	/// <summary>
	/// Before the panel closes: lets go of the portrait and of the world map's hold on it, so no
	/// closed panel is asked to close its buttons later.
	/// </summary>
	public void ResourceCheck()
	{
		m_DT_GImage128.mainTexture = null;

		World_Main_Dlg world = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		if (world != null && world.lastWorldGeneralDlg == this)
		{
			world.lastWorldGeneralDlg = null;
		}
	}

	/// <summary>
	/// Hides the info balloon.
	/// </summary>
	public void MoveOff()
	{
		SetShowLayer(2, false);
	}

	/// <summary>
	/// Folds the buttons and the balloon away.
	/// </summary>
	public void CloseOtherButton()
	{
		SetShowLayer(1, false);
		SetShowLayer(2, false);
	}

	/// <summary>
	/// Opens this panel's buttons; the panel that had them open folds its own first.
	/// </summary>
	void OnClickOtherInfo(UITextButton obj)
	{
		World_Main_Dlg world = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		if (world != null)
		{
			if (world.lastWorldGeneralDlg != null && world.lastWorldGeneralDlg != this)
			{
				world.SetCloseGeneralDlg();
			}
			world.lastWorldGeneralDlg = this;
		}
		SetShowLayer(1, true);
	}
}
