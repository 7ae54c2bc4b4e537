/// <summary>
/// Shows a menu with a free reset and a paid reset, plus a help button that is hidden at init. Each
/// reset button loads the reset dialog, sets its type and opens it. SetData runs on enter: it sets
/// the paid-reset icon and decides whether layer D, which holds the cooldown, is shown. As an
/// IUpdateable, Update keeps the countdown text on that layer current for non-GM players and hides
/// the layer for GMs.
/// </summary>
public class System_CharReset_Menu_Dlg : Form, IUpdateable
{
	UITextButton					m_BT_Close;

	UILabel							La_title;
	UILabel							La_Uppertext;

	UITextButton					m_BT_FreeReset;
	UILabel							La_FreeReset;
	UILabel							La_FreeReset2;

	UISprite						m_DT_CashReseticon;
	UITextButton					m_BT_CashReset;
	UITextButton					m_BT_CashResetQ;
	UILabel							La_CashReset;
	UILabel							La_CashReset2;

	UILabel							m_La_CoolTime;

	/// <summary>
	/// Time of the last cooldown refresh; because it starts at 0, the first Update refreshes at
	/// once.
	/// </summary>
	long							m_lastUpdateTime = 0;
	/// <summary>
	/// Loaded once in OnInitComponent and filled through its "TIME" parameter into m_strContents,
	/// which is reused on each refresh.
	/// </summary>
	string							m_strFormat = string.Empty;
	string							m_strContents = string.Empty;


	public System_CharReset_Menu_Dlg()
	{

	}
	
	public override void						OnInitComponent()
	{
		m_BT_Close							= dataBindContext.Get<UITextButton>("BT_Close");
		m_BT_Close.Click					= OnClickClose;

		m_BT_FreeReset						= dataBindContext.Get<UITextButton>("BT_FreeReset");
		m_BT_FreeReset.Click				= OnClickFreeReset;

		m_DT_CashReseticon					= dataBindContext.Get<UISprite>("DT_CashReseticon");

		m_BT_CashReset						= dataBindContext.Get<UITextButton>("BT_CashReset");
		m_BT_CashReset.Click				= OnClickCashReset;

		m_BT_CashResetQ						= dataBindContext.Get<UITextButton>("BT_CashResetQ");
		// The help button is hidden at init but keeps its click handler.
		m_BT_CashResetQ.gameObject.SetActive(false);
		m_BT_CashResetQ.Click				= OnClickCashResetQ;

		La_title							= dataBindContext.Get<UILabel>("La_title");
		La_title.text						= NrTSingleton<TableText>.Instance.GetTextByInterface("420");

		La_Uppertext						= dataBindContext.Get<UILabel>("La_Uppertext");
		La_Uppertext.text					= NrTSingleton<TableText>.Instance.GetTextByInterface("2060");

		La_FreeReset						= dataBindContext.Get<UILabel>("La_FreeReset");
		La_FreeReset.text					= NrTSingleton<TableText>.Instance.GetTextByInterface("23");

		La_FreeReset2						= dataBindContext.Get<UILabel>("La_FreeReset2");
		La_FreeReset2.text					= NrTSingleton<TableText>.Instance.GetTextByInterface("2059");

		La_CashReset						= dataBindContext.Get<UILabel>("La_CashReset");
		La_CashReset.text					= NrTSingleton<TableText>.Instance.GetTextByInterface("2061");

		La_CashReset2						= dataBindContext.Get<UILabel>("La_CashReset2");
		La_CashReset2.text					= NrTSingleton<TableText>.Instance.GetTextByInterface("2049");

		m_La_CoolTime						= dataBindContext.Get<UILabel>("La_CoolTime");
		

		// Layer D stays hidden until SetData or Update finds cooldown time remaining.
		SetShowLayer((int)eDLG_LAYER_TYPE.D, false);

		
		m_strFormat							= NrTSingleton<TableText>.Instance.GetTextByInterface("2127");
	}
	public override void						OnInitData()
	{
	}
	public override void						OnShow(){}
	public override void						OnHide(){}

	public override void						OnEnter()
	{
		SetData();
	}

	public override void						OnClose(){}
	public override void						OnRefresh(){}

	void OnClickClose(UITextButton obj)
	{
		Close();
	}

	void OnClickFreeReset(UITextButton obj)
	{
		// Load gets dialog 303 without showing it, and SetInitType must come before Open so that
		// the dialog's OnShow uses the chosen type. A null result means nothing opens.
		System_CharReset_Dlg _charResetDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<System_CharReset_Dlg>((G_ID)303, string.Empty);
		if (null != _charResetDlg)
		{
			_charResetDlg.SetInitType(System_CharReset_Dlg.eInitType.Normal);
			_charResetDlg.Open<System_CharReset_Dlg>();
		}
	}

	void OnClickCashReset(UITextButton obj)
	{
		System_CharReset_Dlg _charResetDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<System_CharReset_Dlg>((G_ID)303, string.Empty);
		if (null != _charResetDlg)
		{
			_charResetDlg.SetInitType(System_CharReset_Dlg.eInitType.Premium);
			_charResetDlg.Open<System_CharReset_Dlg>();
		}
	}
	void OnClickCashResetQ(UITextButton obj)
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgCharResetInfo>((G_ID)305);
	}

	

	/// <summary>
	/// For non-GM players the body runs only when GetCurTime returns a value greater than the last
	/// recorded refresh time, so the text is not rebuilt on every call.
	/// </summary>
	public void Update()
	{
		if (NrGlobalReference.Instance.GetGMLevel() == 0)
		{
			if (m_lastUpdateTime < Plugin_Common.GetCurTime())
			{


				// Remaining cooldown is the init cool time minus the current time. For example,
				// 5000 − 4000 = 1000 shows the layer with the formatted time, and a result of 0 or
				// less hides it.
				long coolTime = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetInitCoolTime() - Plugin_Common.GetCurTime();

				if (0 < coolTime)
				{
					SetShowLayer((int)eDLG_LAYER_TYPE.D, true);

					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents
						, m_strFormat
						, "TIME", Plugin_Common.TimeToText_Detail(coolTime));
					m_La_CoolTime.text = m_strContents;
				}
				else
				{
					SetShowLayer((int)eDLG_LAYER_TYPE.D, false);
				}

				m_lastUpdateTime = Plugin_Common.GetCurTime();
			}
		}
		else
		{
			// For GMs the layer is hidden on every call, with no throttling.
			SetShowLayer((int)eDLG_LAYER_TYPE.D, false);
		}
	}

	
	/// <summary>
	/// The icon's atlas is looked up by its sprite name, so the name must be set first. Visibility
	/// follows the same rule as Update, but no countdown text is written here; Update fills it on
	/// its next refresh.
	/// </summary>
	private void SetData()
	{		
		m_DT_CashReseticon.spriteName						= "Mobile_Icon01_49";		
		m_DT_CashReseticon.atlas							= MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_CashReseticon.spriteName);

		if (NrGlobalReference.Instance.GetGMLevel() == 0)
		{
			long coolTime = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetInitCoolTime() - Plugin_Common.GetCurTime();


			if (0 < coolTime)
			{
				SetShowLayer((int)eDLG_LAYER_TYPE.D, true);
			}
			else
			{
				SetShowLayer((int)eDLG_LAYER_TYPE.D, false);
			}
		}
		else
		{
			SetShowLayer((int)eDLG_LAYER_TYPE.D, false);
		}
		
		
	}
}
