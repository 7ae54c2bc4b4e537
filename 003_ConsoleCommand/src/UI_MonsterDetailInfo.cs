/// <summary>
/// Dialog that shows a character's generals. ShowInfo records the target, sets the title and OK
/// text, and requests the general list from the server. ShowGeneralTab draws whatever
/// AddGeneralInfo has collected since InitGeneralList cleared the list: it sorts the entries, fills
/// up to six face slots, paints difficulty stars and selects the first face. Selecting a face fills
/// the level, soldier and combat-power labels for that general. When the target is an NPC, OK makes
/// the player walk to it; in every case OK closes the dialog.
/// </summary>
public class UI_MonsterDetailInfo : UnityForms.EzForm
{
	private UnityForms.Label					m_Label_title;
	private UnityForms.Button					m_Button_ok;
	
	private UnityForms.Label					m_Label_Soldier_Value;
	private UnityForms.Label					m_Label_AllCombatPower_Value;
	private UnityForms.Label					m_Label_Level_Value;
	private UnityForms.Label					m_Label_CombatPower_Value;
	
	private NrTextMgr							m_TextMgr = NrTSingleton<NrTextMgr>.Instance;
	private string							m_strCharName = string.Empty;
	private int								m_iCharUnique;
	/// <summary>
	/// -1 means no face is selected; it matches no check-texture index, so every check texture
	/// stays hidden.
	/// </summary>
	private int								m_iSelectFaceIdx = -1;

	private bool							m_bMonster;

	System.Collections.Generic.List<Protocol.Plugin.Define.GENERAL_SIMPLE_INFO> m_listGeneralInfo = new System.Collections.Generic.List<Protocol.Plugin.Define.GENERAL_SIMPLE_INFO>();
	
	static int MAX_GRADE_POINT							= 5;
	
	/// <summary>
	/// The six slots are indexed by list position, but SetComponent binds only indices 0 through 4,
	/// so slot 5 stays null in all three arrays.
	/// </summary>
	UnityForms.DrawTexture[] m_dtxGeneral_Check			= new UnityForms.DrawTexture[6];
	UnityForms.Button[] m_btGeneral_Face				= new UnityForms.Button[6];
	UnityForms.DrawTexture[] m_dtxGeneral_Face			= new UnityForms.DrawTexture[6];
	UnityForms.DrawTexture[] m_dtxGeneral_GradeStar		= new UnityForms.DrawTexture[MAX_GRADE_POINT];
	
	
	// Use this for initialization
	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "DLG_MonsterDetailInfo", G_ID.DLG_MONSTERDETAILINFO, true);
		SetScreenCenter();
		ShowBlackBG();
	}
	
	public override void SetComponent ()
	{
		m_Label_title								= GetControl( "Label_title" ) as UnityForms.Label;		
		m_Button_ok									= GetControl( "Button_ok" ) as UnityForms.Button;
		m_Button_ok.Click 							+= ClickOKBtn;
		
		m_Label_Soldier_Value						= GetControl( "Label_Soldier_Value" ) as UnityForms.Label;		
		
		m_dtxGeneral_Face[0] 						= GetControl("DrawTexture_1DrawTexture20") as UnityForms.DrawTexture;
		m_btGeneral_Face[0]	 						= GetControl("Button_1Button01") as UnityForms.Button;
		
		m_dtxGeneral_Face[1]						= GetControl("DrawTexture_1DrawTexture21") as UnityForms.DrawTexture;	
		m_btGeneral_Face[1] 						= GetControl("Button_1Button02") as UnityForms.Button;	
				
		m_dtxGeneral_Check[1]						= GetControl("DrawTexture_Monster2") as UnityForms.DrawTexture;		
		
		m_dtxGeneral_Face[3] 						= GetControl("DrawTexture_1DrawTexture23") as UnityForms.DrawTexture;	
		m_dtxGeneral_Face[2] 						= GetControl("DrawTexture_1DrawTexture22") as UnityForms.DrawTexture;	
		m_btGeneral_Face[3]	 						= GetControl("Button_1Button04") as UnityForms.Button;
		
		m_dtxGeneral_Face[4]	 					= GetControl("DrawTexture_1DrawTexture24") as UnityForms.DrawTexture;
		m_btGeneral_Face[4] 						= GetControl("Button_1Button05") as UnityForms.Button;
		
		m_btGeneral_Face[2] 						= GetControl("Button_1Button03") as UnityForms.Button;
		
		m_Label_AllCombatPower_Value				= GetControl( "Label_AllCombatPower_Value" ) as UnityForms.Label;	
		
		m_dtxGeneral_Check[0]						= GetControl("DrawTexture_Monster1") as UnityForms.DrawTexture;			
		m_dtxGeneral_Check[2]						= GetControl("DrawTexture_Monster3") as UnityForms.DrawTexture;
		
		m_dtxGeneral_Check[3]						= GetControl("DrawTexture_Monster4") as UnityForms.DrawTexture;
		m_dtxGeneral_Check[4]						= GetControl("DrawTexture_Monster5") as UnityForms.DrawTexture;
		
		m_dtxGeneral_GradeStar[0]					= GetControl("DrawTexture_MonsterDifficulty1") as UnityForms.DrawTexture;
		m_dtxGeneral_GradeStar[1]					= GetControl("DrawTexture_MonsterDifficulty2") as UnityForms.DrawTexture;
		m_dtxGeneral_GradeStar[2] 					= GetControl("DrawTexture_MonsterDifficulty3") as UnityForms.DrawTexture;	
		m_dtxGeneral_GradeStar[3] 					= GetControl("DrawTexture_MonsterDifficulty4") as UnityForms.DrawTexture;
		m_dtxGeneral_GradeStar[4] 					= GetControl("DrawTexture_MonsterDifficulty5") as UnityForms.DrawTexture;
		
		m_Label_Level_Value							= GetControl( "Label_Level_Value" ) as UnityForms.Label;	
		
		m_Label_CombatPower_Value					= GetControl( "Label_CombatPower_Value" ) as UnityForms.Label;	
				
		// The loop covers all six slots with null checks because slot 5 is never assigned; every
		// selection check texture starts hidden.
		for(int i=0; i<6; i++)
		{
			if(m_btGeneral_Face[i] != null)
				m_btGeneral_Face[i].Click			+= ClickSoldierFace;
			if(m_dtxGeneral_Check[i] != null)
				m_dtxGeneral_Check[i].Visible		= false;
		}
	}
	
	public void ShowInfo(int charunique, string charname)
	{
		m_iCharUnique = charunique;
		
		// The unique id is narrowed to short both here and in the packet, so values outside the
		// short range wrap.
		NrCharBase kMonsterChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique((short)charunique);
		
		if(kMonsterChar == null)
			return;
		
		// Returns before setting the title or sending the request when GetChar(1) yields null.
		NrCharBase kMyChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
		
		if(kMyChar == null)
			return;
				
		
		// The title uses m_strCharName, taken from the charname parameter.
		m_strCharName = charname;
		m_Label_title.SetText(m_strCharName);
						
		PROTOCOL.GAME.GS_LOAD_MONSTER_GENERAL_BASEINFO_REQ packet = new PROTOCOL.GAME.GS_LOAD_MONSTER_GENERAL_BASEINFO_REQ();
		packet.i16CharUnique						= (short)m_iCharUnique;
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_LOAD_MONSTER_GENERAL_BASEINFO_REQ, packet );
		
		// Only NPC targets set m_bMonster, which makes ClickOKBtn move the player; any other
		// target just closes on OK.
		if(kMonsterChar.IsCharKindATB((long)DefineGlobal.CHARACTER_ATB.NPC))
		{
			m_bMonster								= true;		
			m_Button_ok.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("2337"));
		}
		else
		{
			m_bMonster								= false;		
			m_Button_ok.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("10"));
		}
	}
	
	public void InitGeneralList()
	{
		m_listGeneralInfo.Clear();
	}
	
	public void AddGeneralInfo(Protocol.Plugin.Define.GENERAL_SIMPLE_INFO a_monsterinfo)
	{
		Protocol.Plugin.Define.GENERAL_SIMPLE_INFO generalInfo = new Protocol.Plugin.Define.GENERAL_SIMPLE_INFO();
		
		// The list stores the caller's own object, so later changes to a_monsterinfo also show up
		// here.
		generalInfo	= a_monsterinfo;              
		
		m_listGeneralInfo.Add(generalInfo);
	}
	
	public void ShowGeneralTab()
	{
		Show();
		
		// Sorting by CharKind fixes the order, so face slot i matches list index i; SelectSolFace
		// relies on this when it maps a face index back to an entry.
		m_listGeneralInfo.Sort(CompareIdx);
		
		int i = 0;
		
		foreach(Protocol.Plugin.Define.GENERAL_SIMPLE_INFO one in m_listGeneralInfo)
		{		
			CHARKIND_INFO kCharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO (one.CharKind);
			
			m_dtxGeneral_Face[i].SetTexture(kCharKindInfo.GetCharImg(eCHAR_IMG_TYPE.IMG_FACE_S));
			
			m_dtxGeneral_Face[i].gameObject.SetActive(true);
			m_btGeneral_Face[i].controlIsEnabled = true;
			m_btGeneral_Face[i].ToolTip	= kCharKindInfo.GetName();
			
			i++;
		}
		
		// Remaining slots get a placeholder texture and a disabled button; null slots are skipped.
		for(int j=i; j<6; j++)
		{
			if(m_dtxGeneral_Face[j] == null || m_btGeneral_Face[j] == null)
				continue;
			m_dtxGeneral_Face[j].SetTextureKey("Main_I_ExtraI04");
			m_btGeneral_Face[j].controlIsEnabled = false;
		}		
		
		for(i=0; i<MAX_GRADE_POINT; ++i)
		{
			m_dtxGeneral_GradeStar[i].Visible = true;
			
			// The player's difficulty picks each star's texture. A difficulty of 3 gives
			// Com_I_Star25 to stars 0, 1 and 2, and Com_I_Star22 to stars 3 and 4.
			if(i < NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty())
			{
				m_dtxGeneral_GradeStar[i].SetTexture("Com_I_Star25");
			}
			else
			{
				m_dtxGeneral_GradeStar[i].SetTexture("Com_I_Star22");
			}
		}
		
		// Selecting the first face fills the detail labels. With an empty list, check texture 0 is
		// shown, no entry is found, a warning is logged and the labels keep their old text.
		ClickSoldierFace( m_btGeneral_Face[0] );
	}
	
	private long GetTotalCombatPow()
	{
		int iIndex = 0;
			
		long lTotalPower = 0;
		
		foreach(Protocol.Plugin.Define.GENERAL_SIMPLE_INFO one in m_listGeneralInfo)
		{		
			lTotalPower += one.CombatPower;

			iIndex += 1;
		}
		
		return lTotalPower;
	}
	
	void SelectSolFace()
	{		
		int iIndex = 0;
		
		// Shows the check texture only at the selected index; null slots still advance iIndex, so
		// indices stay aligned with the array.
		foreach(UnityForms.DrawTexture one in m_dtxGeneral_Check)
		{
			if(one != null)
			{
				if(iIndex == m_iSelectFaceIdx)
					one.Visible = true;
				else
					one.Visible = false;
			}
			
			iIndex += 1;
		}
		
		iIndex 									= 0;
		Protocol.Plugin.Define.GENERAL_SIMPLE_INFO CurrentGeneralInfo 	= null;
		
		// Finds the entry at the same position in the sorted list as the selected face.
		foreach(Protocol.Plugin.Define.GENERAL_SIMPLE_INFO one in m_listGeneralInfo)
		{		
			if(iIndex == m_iSelectFaceIdx)
			{
				CurrentGeneralInfo = one;
				break;
			}
			
			iIndex += 1;
		}
		
		if(CurrentGeneralInfo == null)
		{
			TsLog.LogWarning("UI_OtherDetailInfo--SetData()-NrGeneralInfo DATA == NULL");
			return;
		}
		
		string tmpString										= string.Empty;					
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tmpString, NrTSingleton<TableText>.Instance.GetTextByInterface("1031"), "count", CurrentGeneralInfo.Level.ToString());
		m_Label_Level_Value.SetText(tmpString);
		
		tmpString = string.Empty;					
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tmpString, NrTSingleton<TableText>.Instance.GetTextByInterface("1118"), "count1", ANNUALIZED.Convert(CurrentGeneralInfo.Sol_Good), "count2", ANNUALIZED.Convert(CurrentGeneralInfo.SolMAX));	
		m_Label_Soldier_Value.SetText(tmpString);
		
		m_Label_CombatPower_Value.SetText(ANNUALIZED.Convert(CurrentGeneralInfo.CombatPower));
		
		// The total is recomputed on every selection from all entries, whichever face is chosen.
		m_Label_AllCombatPower_Value.SetText(ANNUALIZED.Convert(GetTotalCombatPow()));
	}
	
	private void ClickOKBtn(IUIObject sender)
	{				
		if(m_bMonster)
		{
			NrCharBase kUserChar = NrTSingleton<NrCharacterManager>.Instance.GetChar();
			
			NrCharBase kMonsterChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique((short)m_iCharUnique);
			
			
			// The move happens only if both the player and the target still exist; otherwise a
			// system notice is shown. The dialog closes either way.
			if(kUserChar != null && kMonsterChar != null)
			{
				kMonsterChar.Get3DGraphicData().SetIlluminationCurrentValue(6.0f);
				kMonsterChar.Get3DGraphicData().FadeOutIllumination();
				
				kUserChar.m_kCharMove.SetTargetChar(kMonsterChar);

				kUserChar.MoveTo(kMonsterChar.GetCharObject().transform.position);
			}
			else
			{		
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("613"), SYSTEM_MESSAGE_TYPE.FARM_INFO);
			}
		}
		
		Close();
	}
	
	private void ClickSoldierFace(IUIObject obj)
	{
		int iIdx = 0;
		// Buttons are matched by control name, not by reference; if none matches, the previous
		// selection index stays and the labels are refreshed for it.
		foreach(UnityForms.Button one in m_btGeneral_Face)
		{
			if(one.name == obj.name)
			{
				m_iSelectFaceIdx = iIdx;
				break;
			}
			
			iIdx += 1;
		}
		 
		SelectSolFace();
	}
	
	/// <summary>
	/// Returns 1 when x has the larger CharKind, 0 only when x == y, and -1 otherwise, including
	/// for distinct entries with equal CharKind.
	/// </summary>
	private static int CompareIdx(Protocol.Plugin.Define.GENERAL_SIMPLE_INFO x, Protocol.Plugin.Define.GENERAL_SIMPLE_INFO y)
	{
		if (x.CharKind > y.CharKind)
			return 1;
		else if (x == y)
			return 0;
		else 
			return -1;
	}
}
