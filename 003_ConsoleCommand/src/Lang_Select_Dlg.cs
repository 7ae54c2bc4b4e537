/*
 * Lets the player pick one of the supported languages, with a check texture marking the current
 * choice. On OK it stores the choice, clears the selection-needed flag, reloads the initialization
 * text table and opens the server-select dialog. Both arrays are sized from the supported-language
 * count when the form is built.
 */
using UnityEngine;
using UnityForms;

public class Lang_Select_Dlg : EzForm
{
	private Label		m_La_title;
	private Label		m_La_explain;
	
	private Button		m_BT_OK;
	private Button[]	m_BT_Lang	= new Button[NrTSingleton<Language>.Instance.GetSupportedLanguageCount()];
	private DrawTexture[]	m_DT_Check	= new DrawTexture[NrTSingleton<Language>.Instance.GetSupportedLanguageCount()];
	/// <summary>
	/// Starts at the current language, so the check mark shows it before any tap.
	/// </summary>
	private SystemLanguage	selectLanguage = NrTSingleton<Language>.Instance.GetLanguage();
	
	public override void InitializeComponent()
	{
		UIBaseFileManager manager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		manager.LoadFileAll(eUIOsType._1280x720, ref form, "Login/dlg_lang_select_mobile", G_ID.LANG_SELECT_DLG, false);
		ShowInvisibleBG();
		m_bDontCloseByEscape = true;
	}
	
	public override void SetComponent()
	{
		SetLayer0();
		SetLayer3();
	}
	
	private void SetLayer0()
	{
		m_La_title	= GetControl("La_title") as Label;
		m_La_title.SetText(string.Format("[#EFE685]{0}", m_La_title.text));
	}
	
	private void SetLayer3()
	{
		for (int i = 0; i < NrTSingleton<Language>.Instance.GetSupportedLanguageCount(); i++)
		{
			m_BT_Lang[i]			= GetControl("BT_Lang" + (i + 1)) as Button;
			m_BT_Lang[i].AddValueChangedDelegate(OnClick_Language);
		}
		
		for (int i = 0; i < NrTSingleton<Language>.Instance.GetSupportedLanguageCount(); i++)
		{
			m_DT_Check[i]			= GetControl("DT_Check" + (i + 1)) as DrawTexture;
		}
		
		int cnt = 0;
		// Buttons and checks get language keys in dictionary order, so the Nth entry goes to
		// BT_LangN and DT_CheckN. The dictionary must not hold more entries than the count.
		foreach (var lang in NrTSingleton<Language>.Instance.GetSupportedLanguageDic())
		{
			m_DT_Check[cnt].data	= lang.Key;
			m_BT_Lang[cnt++].data	= lang.Key;
		}
		
		m_BT_OK						= GetControl("BT_OK") as Button;
		m_BT_OK.AddValueChangedDelegate(OnClick_OK);
		m_La_explain		= GetControl("La_explain") as Label;
		m_La_explain.SetText(string.Format("[#E9CA8F]{0}", m_La_explain.text));
		
		SetCheckDT();
	}
	
	private void SetCheckDT()
	{
		for (int i = 0; i < NrTSingleton<Language>.Instance.GetSupportedLanguageCount(); i++)
		{
			// Only the texture whose key equals the selected language is shown.
			if ((int)m_DT_Check[i].data == (int)selectLanguage)
				m_DT_Check[i].Visible	= true;
			else
				m_DT_Check[i].Visible	= false;
		}
	}
	
	private void OnClick_Language(IUIObject obj)
	{
		if (obj.Data == null)
			return;
		
		selectLanguage		= (SystemLanguage)(int)obj.Data;
		SetCheckDT();
	}
	
	private void OnClick_OK(IUIObject obj)
	{
		NrTSingleton<Language>.Instance.SetLanguage(selectLanguage);
		NrTSingleton<Language>.Instance.NeedLangSelect = false;
		
		NrTableBase table	= new NrTextTable_ForTsTxtMgr("Initialize", "customserialize/text_initialize.valdatec");
		
		string realData = string.Empty;
		// Text comes from the language pack or a bundled resource; if neither yields text, the
		// table is not loaded and the flow goes on.
		if (TsPlatform.UseLangPack)
		{
			realData		= NrTSingleton<Language>.Instance.GetAPKText("text_initialize");
		}
		else
		{
			string texstPath	= string.Format( "Fenbetix/Korea/Mobile/Valdatec/text_initialize" );

			TextAsset res		= Resources.Load(texstPath) as TextAsset;
			if (res != null)
			{
				realData		= res.text;
			}
		}
		
		if (!string.IsNullOrEmpty(realData))
			table.LoadFromTableContext(realData);

		NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.LOGIN_SERVER_SELECT_DLG);
		Close();
	}
}
