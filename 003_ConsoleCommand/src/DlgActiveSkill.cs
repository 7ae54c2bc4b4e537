/*
 * Shows the character's active skills as a scrolling list and lets the player use one. Update
 * calls SetListData at most once per unit of Plugin_Common.GetCurTime. SetListData rebuilds the
 * list, records each skill kind's row position in dicSkillIdx, and turns effect slots 1 and 2 on
 * or off from two character-detail flags. The list's OnChange callback, SetNLB_ActiveSkillItem,
 * fills each row with the lock state, cooldown and name colour. A click runs CheckActiveSkill and
 * then opens a confirmation dialog with OnUseActiveSkill as its callback. OnUseActiveSkill checks
 * again before sending the use request. ActiveEffect uses dicSkillIdx to find the row where it
 * plays a one-off effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

//------------------------------------------------------------------------------------------
// 구슬 서버 - 능력 사용 메뉴
//------------------------------------------------------------------------------------------
public class DlgActiveSkill : Form, IUpdateable
{
	/// <summary>
	/// Sets the length of both effect arrays, so it is the number of effect positions, not a limit
	/// on the list rows.
	/// </summary>
	const int			MAX_ACTIVE_SKILL	= 7;
	/// <summary>
	/// Slot i sits at x = EFFECT_FIRST_X + i * EFFECT_X_INTERVAL: slot 0 at -340, slot 1 at -230,
	/// slot 2 at -120 and slot 6 at 320.
	/// </summary>
	const int			EFFECT_FIRST_X		= -340;
	const int			EFFECT_X_INTERVAL	= 110;
	
	/// <summary>
	/// Effect handle per slot; null means no effect is shown there. SetListData only writes indices
	/// 1 and 2.
	/// </summary>
	BaseEffect[] 		m_effect			= new BaseEffect[MAX_ACTIVE_SKILL];
	/// <summary>
	/// Filled once in OnInitComponent; SetListData reads entries 1 and 2 as the effect offsets.
	/// </summary>
	Vector3[]			m_vEffectPos		= new Vector3[MAX_ACTIVE_SKILL];
	
	#region 컨트롤 변수

	/// <summary>
	/// Background sprite that OnInitComponent turns into a close button.
	/// </summary>
	UISprite				m_DT_BG;
	BindScrollView			m_NLB_ActiveSkill;

	#endregion

	/// <summary>
	/// Time of the next list rebuild. It starts at 0, so the first Update rebuilds at once.
	/// </summary>
	long					m_i64NextUpdateTime = 0;
	/// <summary>
	/// Shared scratch buffer; every use sets Length to 0 before appending.
	/// </summary>
	StringBuilder			m_sbTemp			= new StringBuilder();

	/// <summary>
	/// Maps SKILL_KIND to the row index given in SetListData, where only active skills are counted.
	/// Each rebuild writes the entries again.
	/// </summary>
	Dictionary<int, int>	dicSkillIdx			= new Dictionary<int, int>();
	//------------------------------------------------------------------------------------------
	public DlgActiveSkill() {}

	//------------------------------------------------------------------------------------------
	// 로딩할때 한번 호출된다.
	public override void OnInitComponent()
	{
		container.isFitBg = true;
		m_DT_BG = GetControl<UISprite>( "DT_BG" );

		// The sprite needs a collider before the added UIButton can receive clicks.
		NGUITools.AddWidgetCollider(m_DT_BG.gameObject);
		UIButton btn = m_DT_BG.gameObject.AddComponent<UIButton>();
		btn.tweenTarget = m_DT_BG.gameObject;
		// A click anywhere on the background closes the dialog.
		btn.onClick.Add(new EventDelegate(delegate() {
			Close();
		}));

		m_NLB_ActiveSkill = GetControl<BindScrollView>("nlb_ActiveSkill");
		m_NLB_ActiveSkill.Init( container.depth, ( int )UnityDefine.TsLayer.GUI );
		// The scroll view calls this for each row it binds, passing the GOONZU_SKILL_KIND added in
		// SetListData.
		m_NLB_ActiveSkill.OnChange += SetNLB_ActiveSkillItem;
		
		for(int i = 0; i < MAX_ACTIVE_SKILL; ++i)
		{
			m_vEffectPos[i] = new Vector3(EFFECT_FIRST_X + (i * EFFECT_X_INTERVAL), 0.0f, 0.0f);
		}
	}

	//------------------------------------------------------------------------------------------
	// 데이터 초기화(한번만 초기화 된다.)
	public override void OnInitData() { }

	//------------------------------------------------------------------------------------------
	public override void OnShow()
	{
		// depth
		m_NLB_ActiveSkill.depth		= container.depth;
	}

	//------------------------------------------------------------------------------------------
	public override void OnHide() { }

	//------------------------------------------------------------------------------------------
	// 폼(Form)이 열릴 때 호출된다(단, Form 이 닫혀 있을 때 처음으로 한 번 호출된다).
	public override void OnEnter() { }

	//------------------------------------------------------------------------------------------
	// Form 이 닫힐 때 호출된다.
	public override void OnClose() { }

	//------------------------------------------------------------------------------------------
	// Form 이 열려 있을 때 Game Message에 의해 갱신될 때 호출된다.
	public override void OnRefresh() { }

	//------------------------------------------------------------------------------------------
	// 스킬 리스트를 설정한다.
	private void SetListData()
	{
		// Cleared first so the rebuild on every Update tick does not add duplicate rows.
		m_NLB_ActiveSkill.Clear();
		
		NrMyCharInfo	charInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		// With no character info, the list stays empty and both effect slots keep their current
		// state.
		if(charInfo == null)
			return;
		
		int index = 0;
		Dictionary<int, GOONZU_SKILL_KIND>.ValueCollection values = NrTSingleton<NrGoonzuSkillManager>.Instance.GetList();
		foreach( GOONZU_SKILL_KIND itemInfo in values )
		{
			// Only kinds with SKILL_ACTIVE == 1 are added and counted. If the first such kind is
			// the third in the table, it still gets index 0, matching its row position.
			if (itemInfo.SKILL_ACTIVE != 1)
				continue;
			
			dicSkillIdx[itemInfo.SKILL_KIND] = index;

			// 리스트에 추가
			m_NLB_ActiveSkill.AddItem(itemInfo);
			++index;
		}
		
		// Sorting
		m_NLB_ActiveSkill.Repostiion();

		// 구슬깎기 Effect
		if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(GameDefine.GS_CHARDETAILINFO_TYPE.CD_PLOT_EFFECT_ACTIVE_SKILL_1) == 1)
		{
			// Created only when the slot is empty, so repeated rebuilds do not stack instances.
			// The key "1" + name is rebuilt the same way below to remove it.
			if(m_effect[1] == null)
			{
				m_sbTemp.Length = 0;
				m_sbTemp.AppendFormat("{0}{1}",1, "fx_UI_button_square01");
				m_effect[1] = BaseEffectManager.GetInstance().MakeInstantEffect(m_sbTemp.ToString(), "fx_UI_button_square01", m_NLB_ActiveSkill.gameObject, -1f, m_vEffectPos[1]);
			}
		}
		else
		{
			// The flag is no longer 1, so the effect is removed by the same key and the slot is
			// cleared for re-creation.
			if(m_effect[1] != null)
			{
				m_sbTemp.Length = 0;
				m_sbTemp.AppendFormat("{0}{1}",1, "fx_UI_button_square01");
				BaseEffectManager.GetInstance().RemoveInstantEffect(m_sbTemp.ToString());
				m_effect[1] = null;
			}
		}
		
		// 초고속 작업 Effect
		if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(GameDefine.GS_CHARDETAILINFO_TYPE.CD_PLOT_EFFECT_ACTIVE_SKILL_2) == 1)
		{
			// Same pattern for slot 2, keyed "2" + name and placed at x = -120.
			if(m_effect[2] == null)
			{
				m_sbTemp.Length = 0;
				m_sbTemp.AppendFormat("{0}{1}",2, "fx_UI_button_square01");
				m_effect[2] = BaseEffectManager.GetInstance().MakeInstantEffect(m_sbTemp.ToString(), "fx_UI_button_square01", m_NLB_ActiveSkill.gameObject, -1f, m_vEffectPos[2]);
			}
		}
		else
		{
			if(m_effect[2] != null)
			{
				m_sbTemp.Length = 0;
				m_sbTemp.AppendFormat("{0}{1}",2, "fx_UI_button_square01");
				BaseEffectManager.GetInstance().RemoveInstantEffect(m_sbTemp.ToString());
				m_effect[2] = null;
			}
		}
	}
	//------------------------------------------------------------------------------------------
	// NGUI Skill Item
	private void SetNLB_ActiveSkillItem( LoopBaseItem _item, object _data )
	{
		GOONZU_SKILL_KIND		itemInfo		= (GOONZU_SKILL_KIND)_data;

		NrMyCharInfo			charInfo		= NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		GoonzuSkill				myCharSkill		= charInfo.GetGoonzuSkill( itemInfo.SKILL_KIND );

		// A skill counts as locked unless the character owns it at level 1 or higher.
		bool					bLock			= true;
		if(myCharSkill != null && 0 < myCharSkill.GetLevel())
			bLock = false;

		// 상세 정보는 보유하지 않은 상태라도 첫 레벨의 정보를 사용한다 (UI에 표시를 위해)
		GOONZU_SKILL_DETAIL		itemDetail		= null;
		// Uses detail for the owned level, falling back to level 1. An unowned skill can still
		// show a cooldown value.
		if(myCharSkill != null)
			itemDetail = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo( itemInfo.SKILL_KIND, myCharSkill.GetLevel() );
		if(itemDetail == null)
			itemDetail = NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo( itemInfo.SKILL_KIND, 1 );

		// SKill 버튼
		UITextButton btnActiveSkill = _item.Get<UITextButton>( "BT_Skill", itemInfo.SKILL_KIND, OnClickActiveSkill );
		btnActiveSkill.Init_BgSprite(itemInfo.ICON_PATH);

		// 쿨타임
		long	i64cooltime				= 0;
		long	i64coolwait				= 0;
		bool	bCoolTime				= false;
		if( myCharSkill != null )
		{
			// Remaining times relative to now; zero or less means that phase has ended.
			i64cooltime					= myCharSkill.GetCompleteTime() - Plugin_Common.GetCurTime();
			i64coolwait					= myCharSkill.GetWaitCompleteTime() - Plugin_Common.GetCurTime();
		}

		long	i64time					= itemDetail.COOLTIME;
		// The running phase wins over the wait phase. With 30 left on the effect and 90 on the
		// wait, the label shows 30. With neither running, i64time keeps the table COOLTIME but the
		// label stays hidden.
		if(i64cooltime > 0)
		{
			i64time						= i64cooltime;
			bCoolTime					= true;
		}
		else if(i64coolwait > 0)
		{
			i64time						= i64coolwait;
			bCoolTime					= true;
		}

		// 스킬 FG
		UISprite sprSkillFG				= _item.Get<UISprite>( "DT_SkillFG" );
		// The overlay is shown in the wait phase, after the effect has finished, or when the skill
		// is locked. It is hidden while the effect runs or when the skill is ready.
		if(i64cooltime <= 0 && i64coolwait > 0)
			sprSkillFG.gameObject.SetActive( true );
		else if( bLock )
			sprSkillFG.gameObject.SetActive( true );
		else
			sprSkillFG.gameObject.SetActive( false );

		i64time							= System.Math.Max(0, i64time);

		// 이름
		m_sbTemp.Length					= 0;
		// i64coolwait can only be positive when myCharSkill exists, so the colour depends only on
		// ownership: 1603 for owned skills and 1102 otherwise.
		if(i64cooltime <= 0 && i64coolwait > 0)
			m_sbTemp.AppendFormat("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1603"), NrTSingleton<TableText>.Instance.GetText(itemInfo.LANG_TYPE, itemInfo.LANG_IDX));
		else if(myCharSkill != null)
			m_sbTemp.AppendFormat("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1603"), NrTSingleton<TableText>.Instance.GetText(itemInfo.LANG_TYPE, itemInfo.LANG_IDX));
		else
			m_sbTemp.AppendFormat("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1102"), NrTSingleton<TableText>.Instance.GetText(itemInfo.LANG_TYPE, itemInfo.LANG_IDX));

		_item.Get<UILabel>( "La_Skillname" ).text	= m_sbTemp.ToString();

		UILabel labelCoolTime				= _item.Get<UILabel>( "La_Cooltime" );
		labelCoolTime.gameObject.SetActive( bCoolTime );

		// 남은 시간
		if(bCoolTime)
			labelCoolTime.text	= Plugin_Common.TimeToText_Simple( i64time );
	}

	//------------------------------------------------------------------------------------------
	// 구슬 능력 클릭했을 때 처리.
	void OnClickActiveSkill(UITextButton button)
	{
		// data holds the SKILL_KIND that SetNLB_ActiveSkillItem passed when it bound the button.
		int illust			= (int)button.data;

		// 사용 조건 체크
		if(CheckActiveSkill(illust) == false)
			return;

		// Opens only after the checks pass. SetData hands OnUseActiveSkill to the dialog as its
		// callback.
		DlgMsgBoxUseActiveSkill frm		= MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgMsgBoxUseActiveSkill>( G_ID.DLG_MSGBOX_USE_ACTIVE_SKILL, string.Empty );
		if(frm != null)
		{
			frm.SetData(illust, OnUseActiveSkill, null);
		}
	}
	//------------------------------------------------------------------------------------------
	// 사용 조건 체크
	bool CheckActiveSkill(int i32SkillKind)
	{
		NrMyCharInfo	charInfo		= NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if(charInfo == null)
			return false;

		GoonzuSkill myCharSkill = charInfo.GetGoonzuSkill( i32SkillKind );
		// Checks run in order and stop at the first failure, posting a notify text. An unowned
		// skill or one at level 0 gives text 848.
		if(myCharSkill == null || 0 >= myCharSkill.GetLevel())
		{
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("848");
			Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_MESSAGE_2);
			return false;
		}

		// 능력 효과 중인 능력들
		GOONZU_SKILL_DETAIL		itemDetail	= NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo( i32SkillKind, 1 );
		// The buff kind comes from level-1 detail. BUFF_FUNCTION 32800 is refused while flag 2 is
		// set, and 17200 while flag 1 is set; these are the flags SetListData uses for effect
		// slots 2 and 1.
		if(itemDetail != null)
		{
			// 구슬깎기
			if(itemDetail.BUFF_FUNCTION == 32800 && NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(GameDefine.GS_CHARDETAILINFO_TYPE.CD_PLOT_EFFECT_ACTIVE_SKILL_2) == 1)
			{
				string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("847");
				Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_MESSAGE_2);
				return false;
			}
			// 초고속 작업
			if(itemDetail.BUFF_FUNCTION == 17200 && NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail(GameDefine.GS_CHARDETAILINFO_TYPE.CD_PLOT_EFFECT_ACTIVE_SKILL_1) == 1)
			{
				string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("847");
				Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_MESSAGE_2);
				return false;
			}
		}

		// A running effect is checked before the wait phase, so a skill in both phases reports 847
		// rather than 846.
		if(myCharSkill.GetCompleteTime() > Plugin_Common.GetCurTime())
		{
			// 이미 사용중입니다.
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("847");
			Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_MESSAGE_2);
			return false;
		}

		if(myCharSkill.GetWaitCompleteTime() > Plugin_Common.GetCurTime())
		{
			// 쿨타임 중입니다.
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("846");
			Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_MESSAGE_2);
			return false;
		}

		// A missing table row or level detail fails without any message.
		GOONZU_SKILL_KIND itemInfo		= NrTSingleton<NrGoonzuSkillManager>.Instance.Get( i32SkillKind );
		if(itemInfo == null)
			return false;

		GOONZU_SKILL_DETAIL itemDetailInfo	= NrTSingleton<NrGoonzuSkillManager>.Instance.GetDetailInfo( i32SkillKind, myCharSkill.GetLevel() );
		if(itemDetailInfo == null)
			return false;

		// 능력구슬
		if(itemInfo.SKILL_ACTIVE != 1)
			return false;

		// 진행중인 전투
		if(itemDetailInfo.BUFF_FUNCTION == 17000)
		{
			// BUFF_FUNCTION 17000 needs at least one entry in the war list; otherwise text 850 is
			// shown.
			MyWarInfoClient[] warList		= NrTSingleton<WarManager>.Instance.GetWarListArray();
			if(warList.Length <= 0)
			{
				// 진행중인 전투 메시지를 Display 합니다.
				string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("850");
				Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_MESSAGE_2);
				return false;
			}
		}
		else if(itemDetailInfo.BUFF_FUNCTION == 17400)
		{
			// 에너지가 MAX 일 때
			if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetNewMaxActionPow() <= NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetNewActionPow())
			{
				// 에너지가 충분합니다.
				string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("851");
				// For BUFF_FUNCTION 17400, use is refused with text 851 when current action power
				// already equals or exceeds the maximum.
				Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.NOTIFY_MESSAGE_2);
				return false;
			}
		}

		return true;
	}
	//------------------------------------------------------------------------------------------
	// 구슬 능력 사용
	void OnUseActiveSkill(int i32SkillKind)
	{
		// Checked again because the state can change while the confirmation dialog is open.
		if(CheckActiveSkill(i32SkillKind) == false)
			return;

		PROTOCOL.GAME.GS_GOONZU_ACTIVE_SKILL_USE_REQ GoonzuActiveSkillUseReq		= new PROTOCOL.GAME.GS_GOONZU_ACTIVE_SKILL_USE_REQ();

		GoonzuActiveSkillUseReq.i32SkillKind = i32SkillKind;

		// The request carries only the skill kind.
		PROTOCOL.SendPacket.GetInstance().SendObject(51200, GoonzuActiveSkillUseReq);
	}

	//------------------------------------------------------------------------------------------
	// IUpdateable Interface
	//------------------------------------------------------------------------------------------
	public void Update()
	{
		// If GetCurTime returns 100, the list is rebuilt and the next rebuild waits until it
		// reaches 101.
		if(m_i64NextUpdateTime <= Plugin_Common.GetCurTime())
		{
			// 리스트 설정
			SetListData();

			m_i64NextUpdateTime = Plugin_Common.GetCurTime() + 1;
		}
	}
	//------------------------------------------------------------------------------------------
	// 구슬 능력 이펙트
	//------------------------------------------------------------------------------------------
	public void ActiveEffect(int skillKind, long completeTime, long waitTime)
	{
		// Kinds not yet seen by SetListData are ignored.
		if(dicSkillIdx.ContainsKey(skillKind) == false)
			return;

		int loopIndex	= dicSkillIdx[skillKind];
		// Only the rows currently held in itemScripts are compared by index. If the skill's row is
		// not among them, nothing plays.
		for(int i = 0; i < m_NLB_ActiveSkill.loopManager.itemScripts.Count; ++i)
		{
			LoopBaseItem item = m_NLB_ActiveSkill.loopManager.itemScripts[i];
			if(loopIndex != item.index)
				continue;

			UITextButton btnActiveSkill = item.Get<UITextButton>( "BT_Skill" );
			if(btnActiveSkill != null)
			{
				string effkey = NrTSingleton<NrEffectPFUnitManager>.Instance.GetEffectKey(GameDefine.GS_EFFECT_TYPE.GS_EFFECT_TYPE_ACTIVE_SKILL10);
				// The key is the effect key plus skillKind, so each skill gets its own instance
				// name.
				BaseEffectManager.GetInstance().MakeInstantEffect(container.formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, effkey + skillKind, effkey, btnActiveSkill.gameObject, 5.0f, Vector3.zero);
				NrSound.ImmedatePlay("UI_SFX", "ETC", "SQUARE");
			}
		}
	}
}
