/*
 * Runs a nation-choice dialog with two layers: layer 1 shows three nation buttons, and layer 2
 * shows the picked nation's history, images and voice clip, with arrows to cycle between nations.
 * OnInitComponent binds the controls, builds the platform-specific bundle paths and loads the
 * button images. ClickNation and ClickNationChange both go through SetNationInfo, which keeps
 * m_ExCountry so it can remove the previous nation's sound object. ClickNationStart sends the
 * current m_Country to the server and disables the confirm button.
 */
using UnityEngine;
using Protocol;
using PROTOCOL;
using PROTOCOL.GAME;
using eCOUNTRY = Protocol.Plugin.Define.eCOUNTRY;

public class Nation_Dlg : Form
{
	private UILabel LB_title;
	private UILabel La_Explain;

	private UITextButton m_BT_Wi;
	private UITextButton m_BT_Chok;
	private UITextButton m_BT_O;

	private UILabel m_La_NationHistory;

	private string m_ImagePath_Wi = string.Empty;
	private string m_ImagePath_Chok = string.Empty;
	private string m_ImagePath_O = string.Empty;

	private UITexture m_DT_SelectNation;
	private UITexture m_DT_SelectNation2;

	private UITextButton m_BT_Select;
	private eCOUNTRY m_Country;

	/// <summary>
	/// Nation shown by the previous SetNationInfo call, used only to find and destroy its lingering
	/// sound object.
	/// </summary>
	private eCOUNTRY m_ExCountry;

	private UITextButton m_BT_PrevNation;
	private UITextButton m_BT_NextNation;

	/// <summary>
	/// Released in OnClose, so it must be set through BGM_ID before the dialog closes.
	/// </summary>
	private long bgmID;
	public long BGM_ID
	{
		set { bgmID = value; }
	}

	#region SetComponent

    public override void OnInitComponent()
    {
		// Black background and no Esc close, so the dialog can only be left by choosing a nation.
		this.container.isBlackBg = true;
		this.container.isDontCloseByEsc = true;

		LB_title = dataBindContext.Get<UILabel>("LB_title");
		LB_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("348");

		La_Explain = dataBindContext.Get<UILabel>("La_Explain");
		La_Explain.text = NrTSingleton<TableText>.Instance.GetTextByInterface("349");


		m_BT_Wi = dataBindContext.Get<UITextButton>("BT_Wi");
		m_BT_Wi.Click = ClickNation;
		m_BT_Wi.Init_BgTexture(string.Empty);
		// Each nation button stores its country in data, so the single ClickNation handler can
		// serve all three.
		m_BT_Wi.data = eCOUNTRY.eCOUNTRY_WEI;

		m_BT_Chok = dataBindContext.Get<UITextButton>("BT_Chok");
		m_BT_Chok.Click = ClickNation;
		m_BT_Chok.Init_BgTexture(string.Empty);
		m_BT_Chok.data = eCOUNTRY.eCOUNTRY_SHU;

		m_BT_O = dataBindContext.Get<UITextButton>("BT_O");
		m_BT_O.Click = ClickNation;
		m_BT_O.Init_BgTexture(string.Empty);
		m_BT_O.data = eCOUNTRY.eCOUNTRY_WU;

		m_La_NationHistory = dataBindContext.Get<UILabel>("La_NationHistory");

		m_DT_SelectNation = dataBindContext.Get<UITexture>("DT_SelectNation");
		m_DT_SelectNation2 = dataBindContext.Get<UITexture>("DT_SelectNation2");


		m_BT_Select = dataBindContext.Get<UITextButton>("BT_Select");
		m_BT_Select.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("350");
		m_BT_Select.Click = ClickNationStart;

		m_BT_PrevNation = dataBindContext.Get<UITextButton>("BT_PrevNation");
		// Prev and Next share ClickNationChange, and data holds the step (-1 or +1) that handler
		// adds to m_Country.
		m_BT_PrevNation.data = -1;
		m_BT_PrevNation.Click = ClickNationChange;

		m_BT_NextNation = dataBindContext.Get<UITextButton>("BT_NextNation");
		m_BT_NextNation.data = 1;
		m_BT_NextNation.Click = ClickNationChange;
		// A 180 degree turn around Y mirrors the Next button so it points the other way from Prev.
		m_BT_NextNation.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));


		m_ImagePath_Wi = "bundle/ui_image/Select_Wi";
		m_ImagePath_Chok = "bundle/ui_image/Select_Chok";
		m_ImagePath_O = "bundle/ui_image/Select_O";

		// Each final path is base + platform postfix + bundle extension, so every platform loads
		// its own asset build.
		m_ImagePath_Wi = string.Format("{0}{1}{2}", m_ImagePath_Wi, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		m_ImagePath_Chok = string.Format("{0}{1}{2}", m_ImagePath_Chok, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		m_ImagePath_O = string.Format("{0}{1}{2}", m_ImagePath_O, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

		// Layer 1 (the button row) starts visible and layer 2 (the detail view) hidden;
		// ClickNation swaps them.
		SetBaseInfo();
		SetShowLayer( 1, true);
		SetShowLayer( 2, false );
	}

    public override void OnInitData()
    {
    }

	#endregion SetComponent

	#region Event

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
		NrTSingleton<BGM_Register>.Instance.ReleaseBGM(bgmID);
	}

	public override void OnRefresh()
	{
	}

	#endregion Event

	#region UI

	private void SetBaseInfo()
	{
		// For each button, the background texture is loaded and shown in place of the sprite, then
		// UpdateComponent refreshes the button.
		BundleDownload( m_BT_Wi.bg_Texture, m_ImagePath_Wi );
		m_BT_Wi.bg_Texture.gameObject.SetActive( true );
		m_BT_Wi.bg_Sprite.gameObject.SetActive( false );
		m_BT_Wi.UpdateComponent();

		BundleDownload( m_BT_Chok.bg_Texture, m_ImagePath_Chok );
		m_BT_Chok.bg_Texture.gameObject.SetActive( true );
		m_BT_Chok.bg_Sprite.gameObject.SetActive( false );
		m_BT_Chok.UpdateComponent();

		BundleDownload( m_BT_O.bg_Texture, m_ImagePath_O );
		m_BT_O.bg_Texture.gameObject.SetActive( true );
		m_BT_O.bg_Sprite.gameObject.SetActive( false );
		m_BT_O.UpdateComponent();
	}

	public void ClickNation( UITextButton _obj )
	{
		m_Country = (eCOUNTRY)_obj.data;

		SetShowLayer( 1, false );
		SetShowLayer( 2, true );

		SetNationInfo( m_Country );
	}

	private void SetNationInfo( eCOUNTRY country )
	{
		// Destroys the sound object left by the previous nation, found by name, so two selection
		// voices do not overlap.
		string gameObjectName_Prev = GetSoundPath( m_ExCountry );
		if (gameObjectName_Prev != string.Empty)
		{
			GameObject go = GameObject.Find(gameObjectName_Prev);
			if (null != go)
			{
				GameObject.DestroyObject(go);
			}
		}
		
		// A country outside the three cases loads nothing, but m_ExCountry is still updated below.
		switch( country )
		{
		case eCOUNTRY.eCOUNTRY_WEI:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "SELECT_WE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			m_La_NationHistory.text = NrTSingleton<TableText>.Instance.GetTextByInterface("351");
			// The detail image reuses the same bundle path as the matching nation button.
			BundleDownload( m_DT_SelectNation, m_ImagePath_Wi );
			m_DT_SelectNation2.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_I_NationWe");
			break;
		case eCOUNTRY.eCOUNTRY_SHU:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "SELECT_CHOCK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			m_La_NationHistory.text = NrTSingleton<TableText>.Instance.GetTextByInterface("352");
			BundleDownload( m_DT_SelectNation, m_ImagePath_Chok );
			m_DT_SelectNation2.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_I_NationChock");
			break;
		case eCOUNTRY.eCOUNTRY_WU:
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "SELECT_OH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			m_La_NationHistory.text = NrTSingleton<TableText>.Instance.GetTextByInterface("353");
			BundleDownload( m_DT_SelectNation, m_ImagePath_O );
			m_DT_SelectNation2.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_I_NationOh");
			break;
		}

		m_ExCountry = country;
	}

	private string GetSoundPath(eCOUNTRY country)
	{
		switch (country)
		{
			// The strings must match the names of the sound objects created when the clips play,
			// because SetNationInfo finds them with GameObject.Find.
			case eCOUNTRY.eCOUNTRY_WEI:		return "_PlayClipAtPoint= ui_sfx_select_we";
			case eCOUNTRY.eCOUNTRY_SHU:		return "_PlayClipAtPoint= ui_sfx_select_chock";
			case eCOUNTRY.eCOUNTRY_WU:		return "_PlayClipAtPoint= ui_sfx_select_oh";
		}

		return string.Empty;
	}

	public void ClickNationStart( UITextButton _obj )
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "COUNTRY_CHOICE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		GS_CHARACTER_COUNTRY_SET_REQ req = new GS_CHARACTER_COUNTRY_SET_REQ();
		// The enum is sent as its int value.
		req.m_Country = (int)m_Country;
		SendPacket.GetInstance().SendObject(51068, req);
		// Disabled so repeated clicks cannot send the request more than once;
		// SetSelectNationButton is public so the button can be enabled again.
		SetSelectNationButton( false );
	}

	public void ClickNationChange(UITextButton _obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "SELECT_ARROW", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		int state = (int)_obj.data;
		// Steps the enum by the button's -1 or +1, then wraps it: landing on NONE jumps to WU, and
		// reaching MAX or more jumps to WEI.
		m_Country += state;

		if( m_Country == eCOUNTRY.NONE )
		{
			m_Country = eCOUNTRY.eCOUNTRY_WU;
		}
		else if( (int)m_Country >= (int)eCOUNTRY.MAX )
		{
			m_Country = eCOUNTRY.eCOUNTRY_WEI;
		}

		SetNationInfo(m_Country);
	}

	public void BundleDownload( UITexture BG, string path )
	{
		string fullPath = string.Empty;
		fullPath = path;
		// The dialog is passed as owner and the UITexture as the target that receives the loaded
		// image.
		BundleLoadManager.Load( BG, fullPath, this, true );
	}

	/// <summary>
	/// Download callback: a missing main asset only logs a warning, and a loaded texture is applied
	/// and then marked for immediate unload.
	/// </summary>
	private void _OnImageProcess(TsBundle.IDownloadedItem wItem, System.Object obj)
	{
		Texture2D imageFile = null;
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
		}
		else
		{
			imageFile = wItem.mainAsset as Texture2D;
			_SetImageProcess(imageFile, obj);
			wItem.unloadImmediate = true;
		}
	}

	private void _SetImageProcess(Texture2D wItem, System.Object obj)
	{
		Texture2D inTexture = wItem;
		UITexture outTexture = obj as UITexture;

		// Unity's bool conversion rejects null or destroyed objects, and the cast leaves
		// outTexture null if obj is not a UITexture.
		if (inTexture && outTexture)
		{
			outTexture.enabled = true;
			outTexture.mainTexture = inTexture;
		}
	}

	public void SetSelectNationButton( bool value )
	{
		m_BT_Select.isEnabled = value;
	}

	#endregion UI
}
