/*
 * Drives a popup that previews a general's next grade, sends the upgrade request, and then shows
 * the result, through either ordinary evolution or awakening. OnInitComponent binds every widget
 * by name and starts on layer 1. SetData or SetAwakeningData stores the general id and fills layer
 * 1 or layer 4 from the character manager and the evolution tables. The click handlers check the
 * player's item counts, disable the evolution button and send a request packet. SetEvolutionResult
 * and SetAwakeningResult then fill layers 2 and 3 and play one shared effect, which OnClose
 * destroys. Each fill, result and click method looks the general up again from m_General_Gid, so
 * SetData or SetAwakeningData has to run first for the lookup to succeed.
 */
using UnityEngine;
using Protocol;
using Protocol.Plugin.Define;

/// <summary>
/// Fields are grouped by the layer they belong to, and a name suffix tells which side of a
/// before/after pair a widget shows.
/// </summary>
public class General_Evolution_Dlg : Form
{	
	/// <summary>
	/// Layer 1 evolution preview. Widgets ending in B are filled from the general's current grade,
	/// and those ending in A from the grade one above it.
	/// </summary>
	UITexture m_DT_GImageB = null;
	UITexture m_DT_GImageA = null;
	/// <summary>
	/// Each star array holds five sprites, bound in OnInitComponent under the names DT_Star0
	/// through DT_Star4 with the matching suffix.
	/// </summary>
	UISprite[]	   m_DT_Star_B	      = new UISprite[5];		
	UISprite[]	   m_DT_Star_A	      = new UISprite[5];		
	/// <summary>
	/// The Star5 and Star6 sprites sit outside the arrays and always get the index 0 star sprite
	/// for their grade.
	/// </summary>
	UISprite	   m_spStar5_B		  = null;		
	UISprite	   m_spStar6_B		  = null;		
	UISprite	   m_spStar5_A		  = null;		
	UISprite	   m_spStar6_A		  = null;		
	UISprite	   DT_icon_awakening_B = null;		
	UILabel		   La_awakening_level_B = null;		
	UISprite	   DT_icon_awakening_A = null;		
	UILabel		   La_awakening_level_A = null;		
	/// <summary>
	/// Each of these labels shows one formatted line built by CTextParser.ReplaceParam from a
	/// text-table template.
	/// </summary>
	UILabel		   m_La_ChangeBP	   = null;		
	UILabel		   m_La_ChangeMaxLv	      = null;		
	UILabel		   m_La_ChangeCMD	      = null;		
	UILabel		   m_La_ChangeSTR	      = null;		
	UILabel		   m_La_ChangeINT	      = null;		
	UILabel		   m_La_ChangePOL	      = null;		
	/// <summary>
	/// On layer 1 this label shows either the gold cost of evolution or the stone cost of
	/// awakening, and DT_GoldIcon changes to match.
	/// </summary>
	UILabel		   m_La_goldnum	  = null;		
	UILabel		   m_La_Evolution_Explain = null;
	UILabel		   La_Awakening_Explain   = null;
	UISprite	   DT_GoldIcon		      = null;		
	UITextButton   m_BT_Evolution	      = null;
	UILabel		   La_Evolution	  = null;
	UILabel		   La_Awakening	  = null;

	/// <summary>
	/// Layer 2 evolution result. SetEvolutionResult fills these from the grade the general has at
	/// the time it runs.
	/// </summary>
	UITexture      m_DT_GImageF		      = null;
	UISprite[]	   m_DT_Star_F	      = new UISprite[5];		
	UISprite	   m_spStar5_F		  = null;		
	UISprite	   m_spStar6_F		  = null;		
	UISprite	   DT_icon_awakening_F = null;		
	UILabel		   La_awakening_level_F = null;

	UILabel		   m_La_ChangeBP2	   = null;		
	UILabel		   m_La_ChangeMaxLv2	  = null;		
	UILabel		   m_La_ChangeCMD2	      = null;		
	UILabel		   m_La_ChangeSTR2	      = null;		
	UILabel		   m_La_ChangeINT2	      = null;		
	UILabel		   m_La_ChangePOL2	      = null;	
	UITextButton   m_BT_OK	              = null;	

	/// <summary>
	/// Layer 3 awakening result, filled by SetAwakeningResult.
	/// </summary>
	UISprite[]	   m_DT_Star_R	      = new UISprite[5];		
	UITexture      DT_GImage_R      = null;
	UISprite	   DT_Star5_R		  = null;		
	UISprite	   DT_Star6_R		  = null;		
	UISprite	   DT_icon_awakening_R = null;		
	UILabel		   La_awakening_level_R = null;		
	UILabel		   La_ChagneMaxLevel_R	   = null;
	UILabel		   La_GetSkillName_R	   = null;
	UISprite	   DT_GetSkillIcon	      = null;
	UITextButton   BT_Awakening_OK	      = null;

	/// <summary>
	/// Layer 4 awakening preview. Widgets ending in 1 are mostly filled from the current grade, and
	/// those ending in 2 from the grade one above it.
	/// </summary>
	UISprite[]	   m_DT_Star_1	      = new UISprite[5];		
	UISprite[]	   m_DT_Star_2	      = new UISprite[5];	
	UITexture      DT_GImage_1      = null;
	UITexture      DT_GImage_2      = null;
	UISprite	   DT_Star5_1		  = null;		
	UISprite	   DT_Star6_1		  = null;	
	UISprite	   DT_Star5_2		  = null;		
	UISprite	   DT_Star6_2		  = null;		
	UISprite	   DT_icon_awakening_1 = null;		
	UILabel		   La_awakening_level_1 = null;		
	UISprite	   DT_icon_awakening_2 = null;		
	UILabel		   La_awakening_level_2 = null;		
	UILabel		   La_ChagneMaxLevel_1	   = null;		
	UILabel		   La_ChagneMaxLevel_2	   = null;	
	UILabel		   La_GetAwakeningSkillName	   = null;
	UISprite	   DT_GetAwakeningSkillIcon	      = null;
	UILabel 		La_Upstone_Num = null;
    UISprite 		DT_IconUpstone = null;
	UITextButton   BT_Awakening	      = null;	
	/// <summary>
	/// Id of the general being shown. It stays 0 until SetData or SetAwakeningData sets it; every
	/// method that uses it logs an error and stops if the character manager has no general for it.
	/// </summary>
	long		   m_General_Gid = 0;   

	/// <summary>
	/// Shared by SetEvolutionResult and SetAwakeningResult. It is created on first use, replayed on
	/// later uses, and released in OnClose.
	/// </summary>
	BaseEffect m_EvolutionEffect = null; // 이펙트

	public General_Evolution_Dlg() {}

    /// <summary>
    /// Binds each widget by its control name and wires the click handlers. If the layout lacks a
    /// name, the first dereference of that control here or later fails.
    /// </summary>
    public override void OnInitComponent()
	{
		UITextButton uiTextBtn_Close = GetControl<UITextButton>("BT_Close");
		uiTextBtn_Close.Click = delegate (UITextButton obj) { Close(); };

		m_DT_GImageB = GetControl<UITexture>("DT_GImageB");
		m_DT_GImageA = GetControl<UITexture>("DT_GImageA");

		// One loop binds all six five-star arrays, because their control names differ only in the
		// index and the suffix.
		for(int i=0; i<5; i++)
		{
			string name = string.Format("DT_Star{0}_B", i);					
			m_DT_Star_B[i] = GetControl<UISprite>(name);		
			
			name = string.Format("DT_Star{0}_A", i);					
			m_DT_Star_A[i] = GetControl<UISprite>(name);		

			name = string.Format("DT_Star{0}_F", i);
			m_DT_Star_F[i] = GetControl<UISprite>(name);	

			name = string.Format("DT_Star{0}_R", i);					
			m_DT_Star_R[i] = GetControl<UISprite>(name);		

			name = string.Format("DT_Star{0}_1", i);					
			m_DT_Star_1[i] = GetControl<UISprite>(name);	

			name = string.Format("DT_Star{0}_2", i);					
			m_DT_Star_2[i] = GetControl<UISprite>(name);	
		}

		m_spStar5_B = GetControl<UISprite>("DT_Star5_B");					
		m_spStar6_B = GetControl<UISprite>("DT_Star6_B");								
		m_spStar5_A = GetControl<UISprite>("DT_Star5_A");								
		m_spStar6_A = GetControl<UISprite>("DT_Star6_A");

		m_spStar5_F = GetControl<UISprite>("DT_Star5_F");					
		m_spStar6_F = GetControl<UISprite>("DT_Star6_F");	
		
		DT_icon_awakening_B = GetControl<UISprite>("DT_icon_awakening_B");			
		La_awakening_level_B = GetControl<UILabel>("La_awakening_level_B");			
		DT_icon_awakening_A = GetControl<UISprite>("DT_icon_awakening_A");			
		La_awakening_level_A = GetControl<UILabel>("La_awakening_level_A");	

		DT_icon_awakening_F = GetControl<UISprite>("DT_icon_awakening_F");			
		La_awakening_level_F = GetControl<UILabel>("La_awakening_level_F");	

		m_La_ChangeBP = GetControl<UILabel>("La_ChagneBP");								
		m_La_ChangeMaxLv = GetControl<UILabel>("La_ChagneMaxLv");					
		m_La_ChangeCMD = GetControl<UILabel>("La_ChangeCMD");								
		m_La_ChangeSTR = GetControl<UILabel>("La_ChangeSTR");								
		m_La_ChangeINT = GetControl<UILabel>("La_ChangeINT");								
		m_La_ChangePOL = GetControl<UILabel>("La_ChangePOL");								
		m_La_goldnum = GetControl<UILabel>("La_GoldNum");	
		DT_GoldIcon = GetControl<UISprite>("DT_GoldIcon");	
		
		m_La_Evolution_Explain = GetControl<UILabel>("La_Evolution_Explain");
		La_Awakening_Explain = GetControl<UILabel>("La_Awakening_Explain");

		// The evolution button starts the ordinary grade request, while BT_Awakening below starts
		// the awakening request.
		m_BT_Evolution = GetControl<UITextButton>("BT_Evolution");
		m_BT_Evolution.Click = OnClickGeneralUpgrade;

		La_Evolution = GetControl<UILabel>("La_Evolution");
		La_Awakening = GetControl<UILabel>("La_Awakening");

		m_DT_GImageF   = GetControl<UITexture>("DT_GImageF");

		m_La_ChangeBP2 = GetControl<UILabel>("La_ChagneBP2");								
		m_La_ChangeMaxLv2 = GetControl<UILabel>("La_ChagneMaxLv2");					
		m_La_ChangeCMD2 = GetControl<UILabel>("La_ChangeCMD2");								
		m_La_ChangeSTR2 = GetControl<UILabel>("La_ChangeSTR2");								
		m_La_ChangeINT2 = GetControl<UILabel>("La_ChangeINT2");								
		m_La_ChangePOL2 = GetControl<UILabel>("La_ChangePOL2");	

		// BT_OK and BT_Awakening_OK share OnClickEvolutionCheck, so both result layers are
		// dismissed by the same logic.
		m_BT_OK = GetControl<UITextButton>("BT_OK");
		m_BT_OK.Click = OnClickEvolutionCheck;

		DT_GImage_R       = GetControl<UITexture>("DT_GImage_R");
		DT_Star5_R = GetControl<UISprite>("DT_Star5_R");					
		DT_Star6_R = GetControl<UISprite>("DT_Star6_R");					
		DT_icon_awakening_R = GetControl<UISprite>("DT_icon_awakening_R");			
		La_awakening_level_R = GetControl<UILabel>("La_awakening_level_R");			
		La_ChagneMaxLevel_R        = GetControl<UILabel>("La_ChagneMaxLevel_R");
		La_GetSkillName_R          = GetControl<UILabel>("La_GetSkillName_R");
		DT_GetSkillIcon = GetControl<UISprite>("DT_GetSkillIcon");

		BT_Awakening_OK = GetControl<UITextButton>("BT_Awakening_OK");
		BT_Awakening_OK.Click = OnClickEvolutionCheck;

		DT_GImage_1       = GetControl<UITexture>("DT_GImage_1");
		DT_GImage_2       = GetControl<UITexture>("DT_GImage_2");

		DT_Star5_1 = GetControl<UISprite>("DT_Star5_1");					
		DT_Star6_1 = GetControl<UISprite>("DT_Star6_1");	
		DT_Star5_2 = GetControl<UISprite>("DT_Star5_2");					
		DT_Star6_2 = GetControl<UISprite>("DT_Star6_2");	

		DT_icon_awakening_1 = GetControl<UISprite>("DT_icon_awakening_1");			
		La_awakening_level_1 = GetControl<UILabel>("La_awakening_level_1");	
		// The awakening-level labels on layer 4 are hidden here, and nothing in this class turns
		// them back on; only the icons carry the level on that layer.
		La_awakening_level_1.gameObject.SetActive(false);
		DT_icon_awakening_2 = GetControl<UISprite>("DT_icon_awakening_2");			
		La_awakening_level_2 = GetControl<UILabel>("La_awakening_level_2");		
		La_awakening_level_2.gameObject.SetActive(false);	

		La_ChagneMaxLevel_1        = GetControl<UILabel>("La_ChagneMaxLevel_1");
		La_ChagneMaxLevel_2        = GetControl<UILabel>("La_ChagneMaxLevel_2");

		La_GetAwakeningSkillName   = GetControl<UILabel>("La_GetAwakeningSkillName");
		DT_GetAwakeningSkillIcon = GetControl<UISprite>("DT_GetAwakeningSkillIcon");

		La_Upstone_Num = GetControl<UILabel>("La_Upstone_Num");
		DT_IconUpstone = GetControl<UISprite>("DT_IconUpstone");

		BT_Awakening = GetControl<UITextButton>("BT_Awakening");
		BT_Awakening.Click = OnClickGeneralAwakening;


		// The dialog opens on layer 1 with the other three hidden, until a SetData or result call
		// picks a layer.
		SetShowLayer(1,true);
    	SetShowLayer(2,false);
		SetShowLayer(3,false);
		SetShowLayer(4,false);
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

    /// <summary>
    /// SetDestroyTime(0f) releases the effect, and nulling the field makes the next result call
    /// create a fresh one instead of replaying the released one.
    /// </summary>
    public override void OnClose()
	{
		if (this.m_EvolutionEffect != null)
		{
			this.m_EvolutionEffect.SetDestroyTime(0f);
			this.m_EvolutionEffect = null;
		}
	}

 
    public override void OnRefresh() 
    {
    }


	/// <summary>
	/// Entry point for the evolution preview. It stores the id, then refills layer 1.
	/// </summary>
	public void SetData(long gid)
	{
		m_General_Gid = gid;
		SetGeneralData();
	}

	/// <summary>
	/// Fills layer 1 with the current grade and the grade one above it. It picks the evolution or
	/// the awakening variant of the cost and labels, depending on level and grade.
	/// </summary>
	void SetGeneralData()
	{
		SetShowLayer(1, true);
		SetShowLayer(2, false);
		SetShowLayer(3, false);
		SetShowLayer(4,false);

		// The layer switch above happens before this lookup, so if the general is missing, layer 1
		// stays visible with whatever it held before.
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral( m_General_Gid );

		if( general == null )
		{
			TsLog.LogError("Error!!!!! Not Find General. GID={0}", m_General_Gid);
			return;
		}

		// Both sides use the same half-body portrait of the general's kind; only the stars and
		// numbers differ between them.
		m_DT_GImageB.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( general.GetCharKind() , eCHAR_IMG_TYPE.HALF );
		m_DT_GImageA.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( general.GetCharKind(), eCHAR_IMG_TYPE.HALF );

		// GetGeneralStarSpriteName receives the star index and the grade, so the five sprites of
		// the A row are chosen for grade + 1 while the B row uses the current grade.
		for (int i = 0; i < 5; i++)
			m_DT_Star_B[i].spriteName = Common_General.GetGeneralStarSpriteName(i, general.GetGrade());

		for (int i = 0; i < 5; i++)
			m_DT_Star_A[i].spriteName = Common_General.GetGeneralStarSpriteName(i, general.GetGrade() + 1);

		m_spStar5_B.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());						
		m_spStar6_B.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());						
		m_spStar5_A.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade() + 1);		
		m_spStar6_A.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade() + 1);						

		// The awakening marker shows only when GetGeneralUnitsDigit is above 5, and the label
		// shows that value minus 5. A value of 7 shows "2", while 5 or below hides both widgets.
		if (Common_General.GetGeneralUnitsDigit(general.GetGrade()) > 5)
		{
			DT_icon_awakening_B.gameObject.SetActive(true);
			La_awakening_level_B.gameObject.SetActive(true);	
			La_awakening_level_B.text = string.Format("{0}",(Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5)); 
		}
		else
		{
			DT_icon_awakening_B.gameObject.SetActive(false);
			La_awakening_level_B.gameObject.SetActive(false);	
		}

		// The same rule applied to grade + 1. A current value of 5 therefore hides the B marker
		// but shows the A marker with "1", if the next grade's value is 6.
		if (Common_General.GetGeneralUnitsDigit(general.GetGrade() + 1) > 5)
		{
			DT_icon_awakening_A.gameObject.SetActive(true);
			La_awakening_level_A.gameObject.SetActive(true);	
			La_awakening_level_A.text = string.Format("{0}",(Common_General.GetGeneralUnitsDigit(general.GetGrade() + 1) - 5)); 
		}
		else
		{
			DT_icon_awakening_A.gameObject.SetActive(false);
			La_awakening_level_A.gameObject.SetActive(false);
		}

		// ReplaceParam fills the placeholders BPB and BPA of a text-table template with the combat
		// power at the current grade and the one NextCalcCombatPower computes for grade + 1.
		string combatPowerText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref combatPowerText, NrTSingleton<TableText>.Instance.GetTextByInterface("591")
														, "BPB", general.CalcCombatPower(), "BPA", general.NextCalcCombatPower( general.GetGrade() + 1 ));
		m_La_ChangeBP.text = combatPowerText;

		// Max level comes from NrLevelMgr for both grades, so the label shows how far the level
		// cap moves.
		string maxLevel = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref maxLevel, NrTSingleton<TableText>.Instance.GetTextByInterface("592")
			, "LVB", NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade()), "LVA", NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade() + 1));
		m_La_ChangeMaxLv.text = maxLevel;

		// For each stat, the left value is the general's own Get_CMD/Get_STR/Get_INT/Get_POL at
		// the current grade, and the right value is the evolution table's figure for grade + 1.
		string CMD = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref CMD, NrTSingleton<TableText>.Instance.GetTextByInterface("593")
			, "CMDB", general.Get_CMD( general.GetGrade(), 1), "CMDA", NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolution_CMD( general.GetGrade() + 1));
		m_La_ChangeCMD.text = CMD;

		string STR = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref STR, NrTSingleton<TableText>.Instance.GetTextByInterface("594")
			, "STRB", general.Get_STR( general.GetGrade(),1 ), "STRA", NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolution_STR(general.GetGrade() + 1));
		m_La_ChangeSTR.text = STR;

		string INT = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref INT, NrTSingleton<TableText>.Instance.GetTextByInterface("595")
			, "INTB", general.Get_INT( general.GetGrade(), 1), "INTA", NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolution_INT(general.GetGrade() + 1));
		m_La_ChangeINT.text = INT;

		string POL = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref POL, NrTSingleton<TableText>.Instance.GetTextByInterface("596")
			, "POLB", general.Get_POL(general.GetGrade(), 1), "POLA", NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolution_POL(general.GetGrade() + 1));
		m_La_ChangePOL.text = POL;

		// Awakening is offered only when all three hold: the value is at least 5, the general's
		// level equals the current grade's max level, and grade + 1 has a higher max level. For
		// example, level 50 with max 50 now and 60 next takes this branch; level 49, or a next max
		// of 50, falls through to evolution.
		if(Common_General.GetGeneralUnitsDigit(general.GetGrade()) >= 5 && NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade()) == general.GetLevel()
			&& NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade()) < NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade() + 1))
		{			
			int country = 0;
			country = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind());

			// The explain labels and the button caption are swapped as a pair, so exactly one of
			// the evolution or awakening texts is visible.
			m_La_Evolution_Explain.gameObject.SetActive(false);
			La_Awakening_Explain.gameObject.SetActive(true);
			La_Evolution.gameObject.SetActive(false);
			La_Awakening.gameObject.SetActive(true);
			// The cost text and the icon on the next line follow the general's nation.
			// OnClickGeneralAwakening checks the cost for each nation
			// separately.
			m_La_goldnum.text = GetMoohonStoneCostText(general);
			DT_GoldIcon.spriteName = Common_General.GetNationMoohonStoneImageName( (eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind()));			
			// Returning here skips the gold-cost lines below, which would otherwise overwrite the
			// stone cost and icon.
			return;
		}
		else
		{
			// Ordinary evolution shows the gold cost for the current grade with a fixed silver
			// icon; OnClickGeneralUpgrade checks the same cost again.
			m_La_Evolution_Explain.gameObject.SetActive(true);
			La_Awakening_Explain.gameObject.SetActive(false);
			La_Evolution.gameObject.SetActive(true);
			La_Awakening.gameObject.SetActive(false);
			m_La_goldnum.text = NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionGoldCost(general.GetGrade()).ToString();	
			DT_GoldIcon.spriteName = "Win_I_SilverS";			
		}
	}

	/// <summary>
	/// Entry point for the awakening preview. It stores the id, then fills layer 4.
	/// </summary>
	public void SetAwakeningData(long gid)
	{
		m_General_Gid = gid;
		SetAwakeningGeneralData();
	}

	/// <summary>
	/// Shows only layer 4 and fills it with star, icon, max level, new skill and stone cost for the
	/// current grade and the grade one above it.
	/// </summary>
	void SetAwakeningGeneralData()
	{
		SetShowLayer(1, false);
		SetShowLayer(2, false);
		SetShowLayer(3, false);
		SetShowLayer(4,true);
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral( m_General_Gid );

		if( general == null )
		{
			TsLog.LogError("Error!!!!! Not Find General. GID={0}", m_General_Gid);
			return;
		}

		DT_GImage_1.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( general.GetCharKind() , eCHAR_IMG_TYPE.HALF );
		DT_GImage_2.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( general.GetCharKind(), eCHAR_IMG_TYPE.HALF );

		for (int i = 0; i < 5; i++)
			m_DT_Star_1[i].spriteName = Common_General.GetGeneralStarSpriteName(i, general.GetGrade());

		for (int i = 0; i < 5; i++)
			m_DT_Star_2[i].spriteName = Common_General.GetGeneralStarSpriteName(i, general.GetGrade() + 1);

		DT_Star5_1.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());						
		DT_Star5_2.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());						
		DT_Star6_1.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade() + 1);		
		DT_Star6_2.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade() + 1);	

		// These two sprite names are set again below from ev, so the later assignments are the
		// ones that take effect.
		DT_icon_awakening_1.spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5);
		DT_icon_awakening_2.spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit(general.GetGrade() + 1) - 5);

		// Character info is looked up by the kind's string form; without it the skill list can't
		// be read, and the method stops with the skill, level and cost widgets unfilled.
		CHARKIND_INFO charInfo = NrTSingleton<NrBaseTableManager>.Instance.GetCharKindInfo(general.GetCharKind().ToString());

		if(charInfo == null)
		{	
			TsLog.LogError("charInfo in null.");
			return;
		}

		int[] evlSkillId = charInfo.GetEvolutionSkillIds();

		int ev = 0;
		// ev is the current value minus 5, used both as the awakening level of the icons and as
		// the offset into the skill id list.
		ev = Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5;

		// With ev 0, icon 1 is hidden and icon 2 shows level 1. With ev 2, icon 1 shows level 2
		// and icon 2 shows level 3.
		if(ev == 0)
			DT_icon_awakening_1.gameObject.SetActive(false);
		else
		{
			DT_icon_awakening_1.gameObject.SetActive(true);
			DT_icon_awakening_1.spriteName = string.Format("icon_awakening_lv{0}", ev);
		}
			DT_icon_awakening_2.spriteName = string.Format("icon_awakening_lv{0}", ev + 1);

		// The ability of the grade chooses which common constant is added to ev as the base index
		// into evlSkillId. With ev 1 and a base of c, entry c + 1 is read. Each branch then sets
		// the skill name, icon and the atlas that holds that icon, in that order, because the
		// atlas is looked up by the sprite name just assigned.
		switch(Common_General.GetGeneralAbility(general.GetGrade()))
		{
			case eGeneralAbility.GENERAL_ABILITY_NULL:
					DataEvolutionSkillKind skillKindNull = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evlSkillId[ev + COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SKILL_ABOUT)]);
					La_GetAwakeningSkillName.text = NrTSingleton<TableText>.Instance.GetTextByMagic(skillKindNull.SkillNameKey);
					DT_GetAwakeningSkillIcon.spriteName = skillKindNull.SkillIconStyle;
					DT_GetAwakeningSkillIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_GetAwakeningSkillIcon.spriteName);
				break;
			case eGeneralAbility.GENERAL_ABILITY_STR:
					DataEvolutionSkillKind skillKindStr = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evlSkillId[ev + COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SKILL_STR)]);
					La_GetAwakeningSkillName.text = NrTSingleton<TableText>.Instance.GetTextByMagic(skillKindStr.SkillNameKey);
					DT_GetAwakeningSkillIcon.spriteName = skillKindStr.SkillIconStyle;
					DT_GetAwakeningSkillIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_GetAwakeningSkillIcon.spriteName);
				break;
			case eGeneralAbility.GENERAL_ABILITY_INT:
					DataEvolutionSkillKind skillKindInt = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evlSkillId[ev + COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SKILL_INT)]);
					La_GetAwakeningSkillName.text = NrTSingleton<TableText>.Instance.GetTextByMagic(skillKindInt.SkillNameKey);
					DT_GetAwakeningSkillIcon.spriteName = skillKindInt.SkillIconStyle;
					DT_GetAwakeningSkillIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_GetAwakeningSkillIcon.spriteName);
				break;
			case eGeneralAbility.GENERAL_ABILITY_POL:
					DataEvolutionSkillKind skillKindPol = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evlSkillId[ev + COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SKILL_POL)]);
					La_GetAwakeningSkillName.text = NrTSingleton<TableText>.Instance.GetTextByMagic(skillKindPol.SkillNameKey);
					DT_GetAwakeningSkillIcon.spriteName = skillKindPol.SkillIconStyle;
					DT_GetAwakeningSkillIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_GetAwakeningSkillIcon.spriteName);
				break;
		}
		// Max levels are shown with a "Lv." prefix here, while the layer 2 and layer 3 labels show
		// the bare number.
		La_ChagneMaxLevel_1.text = "Lv." + NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade()).ToString();
		La_ChagneMaxLevel_2.text = "Lv." + NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade() + 1).ToString();

		// Cost text and stone icon use the same nation lookup as the awakening branch of
		// SetGeneralData.
		La_Upstone_Num.text = GetMoohonStoneCostText(general);
		DT_IconUpstone.spriteName = Common_General.GetNationMoohonStoneImageName( (eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind()));
	}
	
	/// <summary>
	/// Checks the held count of item 600041 against the evolution gold cost for the current grade.
	/// On shortage it shows the table message and plays the fail sound; otherwise it disables the
	/// evolution button and sends the grade-set request for m_General_Gid.
	/// </summary>
	void OnClickGeneralUpgrade(UITextButton obj)
	{
		// The click sound is requested before any check, so it plays even when the request is
		// refused.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_General_Gid);

		if (general == null)
		{
			TsLog.LogError("Error!!!!! Not Find General. GID={0}", m_General_Gid);
			return;
		}

		// 진급 할 골드가 부족할 때
		if (Common_Item.GetItemNum(600041L) < NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionGoldCost(general.GetGrade()))
		{
			string shortageText = NrTSingleton<TableText>.Instance.GetTextByInterface("1433");
			Main_UI_SystemMessage.ADDMessage(shortageText, SYSTEM_MESSAGE_TYPE.INFO_1);
			NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");

			return;
		}

		// The button is disabled before sending so that a second click can't send a second
		// request. Nothing in this class sets it back to true, which leaves that to callers of
		// SetEnabledEvolutionButton.
		SetEnabledEvolutionButton(false);

		// 진급 하기
		PROTOCOL.GAME.GS_GENERAL_GRADE_SET_REQ req = new PROTOCOL.GAME.GS_GENERAL_GRADE_SET_REQ();
		req.m_i64GeneralID = m_General_Gid;
		PROTOCOL.SendPacket.GetInstance().SendObject(51066, req);
	}

	/// <summary>
	/// Checks the stone item that belongs to the general's nation against that nation's awakening
	/// cost, then sends the awakening request. The four branches differ only in the item id, the
	/// cost getter and the shortage text key.
	/// </summary>
	void OnClickGeneralAwakening(UITextButton obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_General_Gid);

		if( general == null )
		{
			TsLog.LogError("Error!!!!! Not Find General. GID={0}", m_General_Gid);
			return;
		}

		// The country number from the kind info is cast straight to eCOUNTRY, and the switch below
		// dispatches on it.
		eCOUNTRY countryID = 0;
		countryID = (eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind());

		// This switch has no default branch, so a country value other than the four listed sends
		// nothing and shows no message.
		switch (countryID)
		{
			case eCOUNTRY.eCOUNTRY_WEI:

				if (Common_Item.GetItemNum(700904L) < NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionMoohonStoneWICost(general.GetGrade()))
				{
					string shortageText = NrTSingleton<TableText>.Instance.GetTextByInterface("awaken_stone_wei");
					Main_UI_SystemMessage.ADDMessage(shortageText, SYSTEM_MESSAGE_TYPE.INFO_1);
					NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");

					return;
				}

				// Disables m_BT_Evolution, the same button the evolution path disables, before the
				// request is sent.
				SetEnabledEvolutionButton(false);
				PROTOCOL.GAME.GS_GENERAL_AWAKEN_REQ reqWI = new PROTOCOL.GAME.GS_GENERAL_AWAKEN_REQ();
				reqWI.m_i64GeneralID = m_General_Gid;
				PROTOCOL.SendPacket.GetInstance().SendObject(51500, reqWI);
				break;
			case eCOUNTRY.eCOUNTRY_SHU:

				if (Common_Item.GetItemNum(700905L) < NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionMoohonStoneSHUCost(general.GetGrade()))
				{
					string shortageText = NrTSingleton<TableText>.Instance.GetTextByInterface("awaken_stone_shu");
					Main_UI_SystemMessage.ADDMessage(shortageText, SYSTEM_MESSAGE_TYPE.INFO_1);
					NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");

					return;
				}
				SetEnabledEvolutionButton(false);
				PROTOCOL.GAME.GS_GENERAL_AWAKEN_REQ reqSHU = new PROTOCOL.GAME.GS_GENERAL_AWAKEN_REQ();
				reqSHU.m_i64GeneralID = m_General_Gid;
				PROTOCOL.SendPacket.GetInstance().SendObject(51500, reqSHU);
				break;
			case eCOUNTRY.eCOUNTRY_WU:
				if (Common_Item.GetItemNum(700906L) < NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionMoohonStoneWUCost(general.GetGrade()))
				{
					string shortageText = NrTSingleton<TableText>.Instance.GetTextByInterface("awaken_stone_wu");
					Main_UI_SystemMessage.ADDMessage(shortageText, SYSTEM_MESSAGE_TYPE.INFO_1);
					NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");

					return;
				}
				SetEnabledEvolutionButton(false);
				PROTOCOL.GAME.GS_GENERAL_AWAKEN_REQ reqWU = new PROTOCOL.GAME.GS_GENERAL_AWAKEN_REQ();
				reqWU.m_i64GeneralID = m_General_Gid;
				PROTOCOL.SendPacket.GetInstance().SendObject(51500, reqWU);
			break;
			case eCOUNTRY.OTHER:
				if (Common_Item.GetItemNum(700907L) < NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionMoohonStoneGUNCost(general.GetGrade()))
				{
					string shortageText = NrTSingleton<TableText>.Instance.GetTextByInterface("awaken_stone_other");
					Main_UI_SystemMessage.ADDMessage(shortageText, SYSTEM_MESSAGE_TYPE.INFO_1);
					NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");

					return;
				}
				SetEnabledEvolutionButton(false);
				PROTOCOL.GAME.GS_GENERAL_AWAKEN_REQ reqGUN = new PROTOCOL.GAME.GS_GENERAL_AWAKEN_REQ();
				reqGUN.m_i64GeneralID = m_General_Gid;
				PROTOCOL.SendPacket.GetInstance().SendObject(51500, reqGUN);
			break;
		}
	}

	/// <summary>
	/// Public so that code outside this dialog can turn the evolution button back on or off.
	/// </summary>
	public void SetEnabledEvolutionButton(bool value)
	{
		m_BT_Evolution.isEnabled = value;
	}

	/// <summary>
	/// Returns the awakening stone cost for the general's current grade as text, choosing the cost
	/// getter by the general's nation.
	/// </summary>
	private string GetMoohonStoneCostText(NrGeneral general)
	{
		switch ((eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind()))
		{
			case eCOUNTRY.eCOUNTRY_WEI:
				return NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionMoohonStoneWICost(general.GetGrade()).ToString();
			case eCOUNTRY.eCOUNTRY_SHU:
				return NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionMoohonStoneSHUCost(general.GetGrade()).ToString();
			case eCOUNTRY.eCOUNTRY_WU:
				return NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionMoohonStoneWUCost(general.GetGrade()).ToString();
			// The default branch covers OTHER and any other country value, so this method always
			// returns a cost text.
			default:
				return NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolutionMoohonStoneGUNCost(general.GetGrade()).ToString();
		}
	}

	/// <summary>
	/// Shows layer 2 and fills it from the general's grade at call time, then plays the shared
	/// effect and the evolution sound. It leaves layer 4's visibility unchanged.
	/// </summary>
	public void SetEvolutionResult()
	{
		SetShowLayer(1, false);
		SetShowLayer(2, true);
		SetShowLayer(3, false);
	
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral( m_General_Gid );

		if( general == null )
		{
			TsLog.LogError("Error!!!!! Not Find General. GID={0}", m_General_Gid);
			return;
		}

		m_DT_GImageF.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( general.GetCharKind() , eCHAR_IMG_TYPE.HALF );

		// Only one set of stars is filled here, because layer 2 shows a single general state
		// rather than a before/after pair.
		for (int i = 0; i < 5; i++)
			m_DT_Star_F[i].spriteName = Common_General.GetGeneralStarSpriteName(i, general.GetGrade());

		m_spStar5_F.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());						
		m_spStar6_F.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());						

		// Combat power and max level are plain numbers here, not parsed templates like on layer 1.
		m_La_ChangeBP2.text =  general.CalcCombatPower().ToString();
		m_La_ChangeMaxLv2.text = NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade()).ToString();

		// Same rule as on layer 1: a value of 6 shows "1", and 5 or below hides the marker.
		if (Common_General.GetGeneralUnitsDigit(general.GetGrade()) > 5)
		{
			DT_icon_awakening_F.gameObject.SetActive(true);
			La_awakening_level_F.gameObject.SetActive(true);	
			// The text shows the units digit of the current grade minus 5, on the result layer
			// widgets.
			La_awakening_level_F.text = string.Format("{0}",(Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5)); 
		}
		else
		{
			DT_icon_awakening_F.gameObject.SetActive(false);
			La_awakening_level_F.gameObject.SetActive(false);
		}

		// Uses the same templates as layer 1, but the right value comes from the evolution table
		// for the current grade, not grade + 1.
		string CMD = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref CMD, NrTSingleton<TableText>.Instance.GetTextByInterface("593")
			, "CMDB", general.Get_CMD( general.GetGrade(), 1), "CMDA", NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolution_CMD( general.GetGrade() ));
		m_La_ChangeCMD2.text = CMD;

		string STR = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref STR, NrTSingleton<TableText>.Instance.GetTextByInterface("594")
			, "STRB", general.Get_STR( general.GetGrade(),1 ), "STRA", NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolution_STR(general.GetGrade()));
		m_La_ChangeSTR2.text = STR;

		string INT = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref INT, NrTSingleton<TableText>.Instance.GetTextByInterface("595")
			, "INTB", general.Get_INT( general.GetGrade(), 1), "INTA", NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolution_INT(general.GetGrade()));
		m_La_ChangeINT2.text = INT;

		string POL = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref POL, NrTSingleton<TableText>.Instance.GetTextByInterface("596")
			, "POLB", general.Get_POL(general.GetGrade(), 1), "POLA", NrTSingleton<NrTableEvolutionManager>.Instance.GetEvolution_POL(general.GetGrade()));
		m_La_ChangePOL2.text = POL;

		// The effect is created once with an infinite lifetime on the result portrait. Later calls
		// only replay the Animation found under its object.
		if (m_EvolutionEffect == null)
		{
			m_EvolutionEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_GImageF.gameObject, "fx_advancement", Mathf.Infinity);
		}
		else
		{
			GameObject effectObject = m_EvolutionEffect.GetEffect();
			// If the effect object is gone, the method returns here, skipping the layer, the
			// position and the sound below.
			if (null == effectObject) return;
			Animation effectAnim = effectObject.transform.GetComponentInChildren<Animation>();
			if (null != effectAnim)
				effectAnim.Play();
		}

		// The layer and position are applied on both the create path and the replay path, so a
		// reused effect is moved back over the portrait.
		if (m_EvolutionEffect != null)
		{
			m_EvolutionEffect.Layer = (int)UnityDefine.TsLayer.NPC;
			m_EvolutionEffect.SetPosition(m_DT_GImageF.gameObject.transform.position);
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "GENERAL_EVOLUTION", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		
	}

	/// <summary>
	/// Shows only layer 3 and fills it with the general's grade at call time, the awakening icon,
	/// the max level and the skill gained, then plays the shared effect and sound.
	/// </summary>
	public void SetAwakeningResult()
	{
		SetShowLayer(1, false);
		SetShowLayer(2, false);
		SetShowLayer(3, true);
		SetShowLayer(4,false);
		
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral( m_General_Gid );

		if( general == null )
		{
			TsLog.LogError("Error!!!!! Not Find General. GID={0}", m_General_Gid);
			return;
		}

		DT_GImage_R.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( general.GetCharKind() , eCHAR_IMG_TYPE.HALF );

		for (int i = 0; i < 5; i++)
			m_DT_Star_R[i].spriteName = Common_General.GetGeneralStarSpriteName(i, general.GetGrade());

		DT_Star5_R.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());						
		DT_Star6_R.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());							

		// The icon name uses the value minus 5 without the zero check of the preview, so a value
		// of 6 gives "icon_awakening_lv1".
		DT_icon_awakening_R.spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5);
		La_ChagneMaxLevel_R.text = NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade()).ToString();

		// If this lookup fails, the method returns before the skill widgets, the effect and the
		// sound.
		CHARKIND_INFO charInfo = NrTSingleton<NrBaseTableManager>.Instance.GetCharKindInfo(general.GetCharKind().ToString());

		if(charInfo == null)
		{	
			TsLog.LogError("charInfo in null.");
			return;
		}

		int[] evlSkillId = charInfo.GetEvolutionSkillIds();

		int ev = 0;
		ev = Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5;

		// The index is (ev - 1) plus the ability's base constant. If the grade rose by exactly one
		// since the preview, ev is one higher here, and (ev - 1) reads the same entry the preview
		// showed; for example, preview ev 1 and result ev 2 both read base + 1.
		switch(Common_General.GetGeneralAbility(general.GetGrade()))
		{
				case eGeneralAbility.GENERAL_ABILITY_NULL:
					DataEvolutionSkillKind skillKindNull = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evlSkillId[(ev - 1) + COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SKILL_ABOUT)]);
					La_GetSkillName_R.text = NrTSingleton<TableText>.Instance.GetTextByMagic(skillKindNull.SkillNameKey);
					DT_GetSkillIcon.spriteName = skillKindNull.SkillIconStyle;
					DT_GetSkillIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_GetSkillIcon.spriteName);
				break;
			case eGeneralAbility.GENERAL_ABILITY_STR:
					DataEvolutionSkillKind skillKindStr = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evlSkillId[(ev - 1) + COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SKILL_STR)]);
					La_GetSkillName_R.text = NrTSingleton<TableText>.Instance.GetTextByMagic(skillKindStr.SkillNameKey);
					DT_GetSkillIcon.spriteName = skillKindStr.SkillIconStyle;
					DT_GetSkillIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_GetSkillIcon.spriteName);
				break;
			case eGeneralAbility.GENERAL_ABILITY_INT:
					DataEvolutionSkillKind skillKindInt = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evlSkillId[(ev - 1) + COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SKILL_INT)]);
					La_GetSkillName_R.text = NrTSingleton<TableText>.Instance.GetTextByMagic(skillKindInt.SkillNameKey);
					DT_GetSkillIcon.spriteName = skillKindInt.SkillIconStyle;
					DT_GetSkillIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_GetSkillIcon.spriteName);
				break;
			case eGeneralAbility.GENERAL_ABILITY_POL:
					DataEvolutionSkillKind skillKindPol = NrTSingleton<TableEvolutionSkillKind>.Instance.GetEvolutionSkillKind(evlSkillId[(ev - 1) + COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.EVOLUTION_SKILL_POL)]);
					La_GetSkillName_R.text = NrTSingleton<TableText>.Instance.GetTextByMagic(skillKindPol.SkillNameKey);
					DT_GetSkillIcon.spriteName = skillKindPol.SkillIconStyle;
					DT_GetSkillIcon.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_GetSkillIcon.spriteName);
				break;
		}

		// The effect lifecycle is the same as in SetEvolutionResult, and here too the effect is
		// created on, and positioned over, m_DT_GImageF.
		if (m_EvolutionEffect == null)
		{
			m_EvolutionEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_GImageF.gameObject, "fx_advancement", Mathf.Infinity);
		}
		else
		{
			GameObject effectObject = m_EvolutionEffect.GetEffect();
			if (null == effectObject) return;
			Animation effectAnim = effectObject.transform.GetComponentInChildren<Animation>();
			if (null != effectAnim)
				effectAnim.Play();
		}

		if (m_EvolutionEffect != null)
		{
			m_EvolutionEffect.Layer = (int)UnityDefine.TsLayer.NPC;
			m_EvolutionEffect.SetPosition(m_DT_GImageF.gameObject.transform.position);
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "GENERAL_EVOLUTION", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	/// <summary>
	/// Handles the OK buttons of both result layers. It reopens the evolution preview when the
	/// general can evolve again, and otherwise closes the dialog.
	/// </summary>
	void OnClickEvolutionCheck(UITextButton obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_General_Gid);

		if( general == null )
		{
			TsLog.LogError("Error!!!!! Not Find General. GID={0}", m_General_Gid);
			return;
		}

		// Only a general whose value is below 5 is checked for more evolution; at 5 or above the
		// dialog closes.
		if(Common_General.GetGeneralUnitsDigit(general.GetGrade()) < 5)
		{
			long lNeedExp = NrTSingleton<NrTableEvolutionManager>.Instance.GetNeedEvolutionExp( general.GetGrade() );
				long lNeedExpGrade = NrTSingleton<NrTableEvolutionManager>.Instance.GetNeedEvolutionNextExp( general.GetGrade() );

				// Integer division of longs, so the quotient is 1 or more only when the experience
				// above the current threshold covers the whole step. With need 100 and next 300,
				// an experience of 300 gives 200/200 = 1 and reopens layer 1, while 299 gives
				// 199/200 = 0 and closes.
				if ((general.GetEvolutionExp() - lNeedExp) / (lNeedExpGrade - lNeedExp) >= 1)
				{
					// The layers are reset here before SetGeneralData also sets them, so the
					// preview shows even if the general lookup inside fails.
					SetShowLayer(1,true);
					SetShowLayer(2,false);
					SetShowLayer(3,false);
					SetShowLayer(4,false);
					SetGeneralData();
				}
				else
				{
					// Closing runs OnClose, which releases the result effect.
					Close();
				}
		}
		else
		{
			Close();
		}

	}
}
