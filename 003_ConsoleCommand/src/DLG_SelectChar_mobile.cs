/*
 * Builds the mobile character-selection screen: it loads a 1280x720 layout, binds three character
 * slots and a selection marker, and moves backgrounds into place for HD modes. Callers fill the
 * slots through SetCharName and the visibility setters. SetSelectChar moves the marker and sets
 * the shader gray mode so only the chosen character gets 1. Update polls a short timer until the
 * main camera sits under a parent whose name contains "Field". It then applies the per-resolution
 * camera and backdrop layout once and stops the timer. CSelectedControl groups the marker
 * textures, which are hidden at start and later shown at the chosen slot's x.
 */
using UnityEngine;
using UnityForms;

public class SelectCharDlg_Mobile : EzForm
{
	public Button		create_button;
	public Button		delete_button;
	public Button		access_button;
	public CCharUnit[]	m_cCharUnit;
	public bool			createNow;
	public bool			creationInProcess;
	public bool			renderedPreviousFrameForCreation;
	public bool			deleteNow;
	public bool			deletionInProcess;
	public bool			renderedPreviousFrameForDeletion;
	public bool			accessNow;
	public bool			accessInProcess;
	public bool			renderedPreviousFrameForAccess;
	//1280 720
	public DrawTexture		DrawTexture_SubBG;
	public DrawTexture		DrawTexture_Black1;
	public DrawTexture		DrawTexture_Black2;
	public DrawTexture		DrawTexture_Black3;
	public DrawTexture		DrawTexture_Black4;
	public Label			Label_Title;
	
	
	/// <summary>
	/// Created and hidden in SetComponent and moved and shown in SetSelectChar, so SetComponent
	/// must run first.
	/// </summary>
	CSelectedControl		m_cSeletedControl;
	
	/// <summary>
	/// Created once with 0.01 in SetComponent and polled in Update; it is stopped only after the
	/// scene setup has run.
	/// </summary>
	CTimeAnimate CTA_WaitForMainCameraLoad;
	
	DrawTexture DrawTexture_Line1;
	DrawTexture DrawTexture_lineV1;
	public DrawTexture DrawTexture_ServerBg1;
	public DrawTexture DrawTexture_ServerBg2;
	public DrawTexture DrawTexture_ServerBg3;
	public DrawTexture DrawTexture_ServerBg4;
	public DrawTexture DrawTexture_ServerBg5;
	
	public override void InitializeComponent()
	{
		UIBaseFileManager manager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		manager.LoadFileAll(eUIOsType._1280x720, ref form, "SelectChar/DLG_SelectChar_mobile", G_ID.SELECTCHAR_DLG, false);
	}
	
	public override void SetComponent()
	{
		//1280 720
		DrawTexture_SubBG		= GetControl("DrawTexture_SubBG") as DrawTexture;
		Label_Title				= GetControl("Label_server") as Label;
		
		create_button			= GetControl("Button_Button0") as Button;
		delete_button			= GetControl("Button_Button2") as Button;
		access_button			= GetControl("Button_Button1") as Button;
		
		DrawTexture_Black1		= GetControl("DrawTexture_Black1") as DrawTexture;
		DrawTexture_Black2		= GetControl("DrawTexture_Black2") as DrawTexture;
		DrawTexture_Black3		= GetControl("DrawTexture_Black3") as DrawTexture;
		DrawTexture_Black4		= GetControl("DrawTexture_Black4") as DrawTexture;
		
		// Offsets the layer so the 1280x720 layout sits centred on any screen; on 1920x1080 the
		// offset is (320, 180).
		SetLayerPosition(-1, (GUICamera.width - 1280.0f)/2.0f, (GUICamera.height - 720.0f)/2.0f);
		
		DrawTexture_Black1.SetLocation(103.0f, 85.0f);
		// Right-side pieces are placed against the screen edge from the texture size, reaching 2
		// units past it, while the left ones stay at x 103.
		DrawTexture_Black2.SetLocation(GUICamera.width - DrawTexture_Black2.width + 2.0f, 85.0f);
		DrawTexture_Black3.SetLocation(103.0f, GUICamera.height - DrawTexture_Black3.height + 2.0f);
		DrawTexture_Black4.SetLocation(GUICamera.width - DrawTexture_Black2.width + 2.0f, GUICamera.height - DrawTexture_Black3.height + 2.0f);
		
		m_cSeletedControl		= new CSelectedControl();
		
		m_cSeletedControl.m_dtSelectL	= GetControl("DrawTexture_selectL") as DrawTexture;
		m_cSeletedControl.m_dtSelectR	= GetControl("DrawTexture_selectR") as DrawTexture;
		m_cSeletedControl.DrawTexture_BG	= GetControl("DrawTexture_BG") as DrawTexture;
		
		m_cSeletedControl.SelectedInit();
		
		//1280 720
		
		m_cCharUnit = new CCharUnit[3];
		
		for (int i = 0; i < 3; i++)
		{
			m_cCharUnit[i] = new CCharUnit();
			
			m_cCharUnit[i].m_dtMonachBG		= GetControl("DrawTexture_MonachBG" + (i+1).ToString()) as DrawTexture;
			m_cCharUnit[i].m_lbUserName		= GetControl("Label_Monach_Name" + (i+1).ToString()) as Label;
			m_cCharUnit[i].m_lbUserLevel		= GetControl("Label_Monach_Lv" + (i+1).ToString()) as Label;
			m_cCharUnit[i].m_lbMonach_Alliance	= GetControl("Label_Monach_Alliance" + (i+1).ToString()) as Label;
			
			m_cCharUnit[i].m_lbMonach_Alliance.SetText(string.Empty);
			
			m_cCharUnit[i].m_btSelect		= GetControl("CharSelection" + (i+1).ToString() +"_Button") as Button;
			m_cCharUnit[i].m_btSelect.SetText(string.Empty);
			
			m_cCharUnit[i].m_lbHelpFont	= GetControl("Label_HelpFont" + (i+1).ToString()) as Label;
		}
		
		DrawTexture_Line1		= GetControl("DrawTexture_Line1") as DrawTexture;
		DrawTexture_lineV1		= GetControl("DrawTexture_lineV1") as DrawTexture;
		// In HD modes the title is lifted to 12 units above the first slot button, the
		// sub-background is inset by 8 on every side, and the server backgrounds are raised by
		// their own height. In non-HD mode InitData centres the form instead.
		if(TsPlatform.HDMode != TsPlatform.eHDMode.None)
		{
			// Example: a button y of 300 and a title height of 40 give a title y of 300 - 52 =
			// 248.
			float Location = m_cCharUnit[0].m_btSelect.GetLocationY() - (Label_Title.GetSize().y+12);
			Label_Title.SetLocation_Inverse(Label_Title.GetLocation().x, Location);
			
			DrawTexture_SubBG.SetSize(GUICamera.width - 16.0f, GUICamera.height - 16.0f);
			DrawTexture_SubBG.SetLocation_Inverse(8.0f, 8.0f);
			
			DrawTexture_Line1.SetLocation_Inverse(DrawTexture_Line1.GetLocation().x, 0);
			DrawTexture_lineV1.SetLocation_Inverse(DrawTexture_lineV1.GetLocation().x, GUICamera.height - DrawTexture_lineV1.GetSize().y);
			
			DrawTexture_ServerBg1	= GetControl("DrawTexture_severBG1") as DrawTexture;
			DrawTexture_ServerBg2	= GetControl("DrawTexture_severBG2") as DrawTexture;
			DrawTexture_ServerBg3	= GetControl("DrawTexture_severBG3") as DrawTexture;
			DrawTexture_ServerBg4	= GetControl("DrawTexture_severBG4") as DrawTexture;
			DrawTexture_ServerBg5	= GetControl("DrawTexture_severBG5") as DrawTexture;
			
			// All five server backgrounds take the y computed from the first one, so they line up
			// in one row.
			float dtServerBg_y = DrawTexture_ServerBg1.GetLocationY() - DrawTexture_ServerBg1.GetSize().y;
			DrawTexture_ServerBg1.SetLocation(DrawTexture_ServerBg1.GetLocation().x, dtServerBg_y);
			DrawTexture_ServerBg2.SetLocation(DrawTexture_ServerBg2.GetLocation().x, dtServerBg_y);
			DrawTexture_ServerBg3.SetLocation(DrawTexture_ServerBg3.GetLocation().x, dtServerBg_y);
			DrawTexture_ServerBg4.SetLocation(DrawTexture_ServerBg4.GetLocation().x, dtServerBg_y);
			DrawTexture_ServerBg5.SetLocation(DrawTexture_ServerBg5.GetLocation().x, dtServerBg_y);
		}
		
		// Keeps the timer and its running state from being recreated if SetComponent runs again.
		if(null == CTA_WaitForMainCameraLoad)
		{
			CTA_WaitForMainCameraLoad = new CTimeAnimate(0.01f);
			CTA_WaitForMainCameraLoad.SetAnimateStart(true);
		}
	}
	
	public override void InitData()
	{
		if(TsPlatform.HDMode == TsPlatform.eHDMode.None)
		{
			SetScreenCenter();
		}
	}
	
	void OnGUI()
	{
	}

	//아래 캐릭터 이름 세팅
	public void SetAllianceStr(int Pos, NrCharBase _charBase)
	{
		// Pos is 1-based here, so 1..3 maps to slots 0..2 and anything else returns.
		Pos-=1;

		if ((Pos < 0) || (Pos > 2))
		{
			return;
		}

		if (_charBase.Get_GuildID() > 0)
		{
		}
	}
	public void SetCharName(int Pos, string name, int Level, int nBodyStyle)
	{
		// Pos is 0-based (0..2); out-of-range positions and slots whose labels did not bind are
		// ignored.
		if(Pos < 0 || Pos > 2)
			return;
		
		if (null == m_cCharUnit[Pos].m_lbUserName || null == m_cCharUnit[Pos].m_lbUserLevel)
		{
			return;
		}

		// Each call also refreshes the title with the server name from the player's character
		// info.
		Label_Title.SetText(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_szServerName);
		m_cCharUnit[Pos].m_lbUserName.SetText(name);
		m_cCharUnit[Pos].m_lbUserLevel.SetText("Lv." + Level);
	}
	
	public void SetChar1NameVisible(bool bTrue)
	{
		m_cCharUnit[0].SlotVisible(bTrue);
	}
	
	public void SetChar2NameVisible(bool bTrue)
	{
		m_cCharUnit[1].SlotVisible(bTrue);
	}
	
	public void SetChar3NameVisible(bool bTrue)
	{
		m_cCharUnit[2].SlotVisible(bTrue);
	}
	
	/// <summary>
	/// Returns the 0-based index of the first slot whose name matches. When no slot matches it also
	/// returns 0, so a result of 0 does not tell a match in slot 0 from no match.
	/// </summary>
	public int GetCharUnitToName(string _name)
	{
		int retval = 0;
		int count = 0;
		bool bFind = false;
		
		foreach (CCharUnit temp in m_cCharUnit)
		{
			if (temp.IsSameCharName(_name) == true)
			{
				bFind = true;
				break;
			}
			count++;
		}
		
		if (bFind == true)
		{
			retval = count;
		}
		else
		{
			retval = 0;
		}
		
		return retval;
	}
	
	public void SetSelectChar(int index)
	{
		// index must be 0..2 with bound slots, as it is used unchecked here; characters are looked
		// up by the 1-based id index+1.
		m_cSeletedControl.SetLocation(m_cCharUnit[index].m_btSelect.GetLocation());
		
		NrCharBase charBase = null;
		// Each slot except the chosen one gets _GrayMode 0, and the chosen one gets 1; slots with
		// no character are skipped.
		for (int i = 0; i < 3; ++i)
		{
			if (index == i)
			{
				continue;
			}
			
			charBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(i + 1);
			if (charBase != null )
			{
				charBase.SetFloatMaterialInCharShader("_GrayMode", 0.0f);
			}
		}
		
		charBase = NrTSingleton<NrCharacterManager>.Instance.GetChar(index + 1);
		if (charBase != null)
		{
			charBase.SetFloatMaterialInCharShader("_GrayMode", 1.0f);

			NrCharUser charUser = charBase as NrCharUser;
			if (charUser != null)
			{
				NrCharDefine.eCharAnimationType animType = charUser.ConvertToRideState(NrCharDefine.eCharAnimationType.STAND_WAIT);

				charUser.SetAnimation(animType);
			}
		}
	}
	
	public override void OnClose()
	{
		base.OnClose();
	}
	
	///////////////////mobile
	public static void SetScene_Mobile()
	{
		// Only HD_1080 and HD_720 set values; in any other mode they stay zero and the second
		// switch does nothing.
		float camera_Z = 0.0f;
		float sceneOldCamera_Z = 0.0f;
		Vector3 vScale = Vector3.zero;
		switch (TsPlatform.HDMode)
		{
		case TsPlatform.eHDMode.HD_1080:
			camera_Z = 160.0f;
			sceneOldCamera_Z = 140.0f;
			// Only HD_1080 sets a scale. HD_720 leaves vScale at zero, which the checks below take
			// as "keep the current scale".
			vScale = new Vector3(7.0f, 4.33f, 30.0f);
			break;
		case TsPlatform.eHDMode.HD_720:
			camera_Z = 157.0f;
			sceneOldCamera_Z = 140.0f;
			break;
		}
		
		switch (TsPlatform.HDMode)
		{
		case TsPlatform.eHDMode.HD_1080:
		case TsPlatform.eHDMode.HD_720:
			if (null != Camera.main)
			{
				Camera mainCamera = Camera.main;
				mainCamera.fieldOfView = 36.0f;
				// Only the camera's z changes and x and y keep their local values; for HD_1080 the
				// camera goes to z 160 and the backdrops to z 140.
				mainCamera.transform.localPosition = new Vector3(mainCamera.transform.localPosition.x, mainCamera.transform.localPosition.y, camera_Z);
				
				//입장 조절
				GameObject ground = GameObject.Find("custm_select_bg");
				if (null != ground)
				{
					Vector3 pos = ground.transform.localPosition;
					ground.transform.localPosition = new Vector3(pos.x, pos.y, sceneOldCamera_Z);
					
					if (vScale != Vector3.zero)
						ground.transform.localScale = vScale;
				}
				
				GameObject building = GameObject.Find("custm_character_bg");
				if (null != building)
				{
					Vector3 pos = building.transform.localPosition;
					building.transform.localPosition = new Vector3(pos.x, pos.y, sceneOldCamera_Z);
					
					if (vScale != Vector3.zero)
						building.transform.localScale = vScale;
				}
			}
			break;
		}
	}
	
	public void SetServerNameTitle(string ServerName)
	{
		Label_Title.SetText(ServerName);
	}
	
	public override void Update()
	{
		// The check repeats until the main camera exists and its parent's name contains "Field".
		// Only then are the scene values applied and the timer stopped, so SetScene_Mobile runs
		// once from here.
		if (null != CTA_WaitForMainCameraLoad && CTA_WaitForMainCameraLoad.AnimateUpdate() == true)
		{
			if (null != Camera.main)
			{
				Camera kMainCam = Camera.main;
				if (null != kMainCam.transform.parent && kMainCam.transform.parent.ToString().Contains("Field") == true)
				{
					SetScene_Mobile();
					CTA_WaitForMainCameraLoad.SetAnimateStart(false);
				}
			}
		}
	}
}

/// <summary>
/// Holds the selection marker textures (left, right and background); any of them may be null and is
/// then skipped.
/// </summary>
public class CSelectedControl
{
	public DrawTexture m_dtSelectL;
	public DrawTexture m_dtSelectR;
	public DrawTexture DrawTexture_BG;
	
	public CSelectedControl()
	{
		
	}
	
	public void SelectedInit()
	{
		// A null left marker returns early and leaves the right marker and background as they
		// were; a null right marker likewise leaves the background untouched.
		if (null == m_dtSelectL)
		{
			return;
		}
		
		m_dtSelectL.Visible = false;
		
		if (null == m_dtSelectR)
		{
			return;
		}
		
		m_dtSelectR.Visible = false;
		
		if (DrawTexture_BG != null)
			DrawTexture_BG.Visible	= false;
	}
	
	/// <summary>
	/// Moves each marker that is present to the given x, keeps its own y, and shows it.
	/// </summary>
	public void SetLocation(Vector2 vecLoca)
	{
		if (null != m_dtSelectL)
		{
			m_dtSelectL.SetLocation(vecLoca.x, m_dtSelectL.GetLocationY());
			m_dtSelectL.Visible = true;
		}
		
		if (null != m_dtSelectR)
		{
			m_dtSelectR.SetLocation(vecLoca.x, m_dtSelectR.GetLocationY());
			m_dtSelectR.Visible = true;
		}
		
		if (DrawTexture_BG != null)
		{
			DrawTexture_BG.SetLocation(vecLoca.x, DrawTexture_BG.GetLocationY());
			DrawTexture_BG.Visible	= true;
		}
	}
}
