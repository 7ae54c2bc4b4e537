/*
 * Plays a skill cut-in during battle. LoadSkillAction hides the battle control and target info
 * dialogs, sets the skill name, builds the "ef_skill_ui" effect on first use, puts the player's
 * large portrait onto it, plays a sound and starts a timer. Update ends the cut-in after 1.3 real
 * seconds, and End_Effect hides the effect and the form and shows the two dialogs again. Until a
 * portrait has been applied, Update keeps trying to apply it.
 */
using UnityEngine;
using UnityForms;

//---------------------------------------------------------------------------------------------------------
// 스테이지에서 프레젠테이션을 위해 사용되는 프롬 클래스.
//---------------------------------------------------------------------------------------------------------

public class DLG_SkillAction : UnityForms.EzForm
{
	#region EzForm virtual func
	public DLG_SkillAction() : base() { }

	public override void InitializeComponent()
	{
		EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eUBASE_MOBILE, ref form, "Battle/DLG_SkillAction_mobile", G_ID.SKILL_ACTION, false);
    }

	public override void SetComponent()
	{
		m_lbSkillName		= GetControl("Label_skillname")	as Label;

		base.SetScreenCenter();
		Hide();
    }

	public override void InitData()
	{
	}

    public override void Update()
    {
        // A start time of 0 means no cut-in has started. realtimeSinceStartup ignores time scale.
        // Example: a start at 50.0 ends on the first frame at or after 51.3.
        if (m_fStartEffectTime > 0.0f && Time.realtimeSinceStartup >= m_fStartEffectTime + 1.3f )
        {
			End_Effect();
        }

		// Retries each frame because the portrait texture may not be ready when the cut-in starts.
		if (false == m_bSetFace)
		{
			Set_Portrait();
		}
    }

    public override void OnClose()
    {
    }
    #endregion

	#region local member var
	GameObject m_EffectObj = null;
    Label      m_lbSkillName = null;

    float      m_fStartEffectTime = 0;

    /// <summary>
    /// Sol ID of the acting player, used to look up the large portrait.
    /// </summary>
    long       m_GenID;
	bool       m_bSetFace		= false;

	#endregion

	#region Function
	public void LoadSkillAction(CPlayer _CurPlayer, string _SkillName)
	{
        if (null == Battle.GetClient())
        { return; }

		if (null == _CurPlayer)
		{ return; }

		if (string.IsNullOrEmpty(_SkillName))
		{ return; }

        // Turns off an effect still shown from an earlier call before it is reused.
        if (null != m_EffectObj && m_EffectObj.activeSelf)
        {
			m_EffectObj.SetActive(false);
        }

       	NrTSingleton<FormsManager>.Instance.Hide(G_ID.BATTLE_CONTROLL_DLG);
	    NrTSingleton<FormsManager>.Instance.Hide(G_ID.BATTLE_TARGET_INFOBOX);

       	m_GenID	= _CurPlayer.GetSolID();
	   	m_lbSkillName.SetText(_SkillName);

		string strEffectName			= string.Empty;
		strEffectName = "ef_skill_ui";

		if (string.IsNullOrEmpty(strEffectName))
		{
			return;
		}

		if (null == m_EffectObj)
		{
			// Built once and placed at x half the screen width, y minus half the screen height, z
			// 325, under the effect root.
			m_EffectObj	= new GameObject("EF_SKILL_UI");

			NrEffectRoot.AddRoot(m_EffectObj);
			Transform goTransform	= m_EffectObj.transform;
			goTransform.position	= new Vector3(((float)NrScreen.width / 2), (-NrScreen.height / 2f), 325.0f);

			BaseEffectManager.GetInstance().CreateUnit(m_EffectObj, strEffectName);
		}
        
		CPlayer speaker;
        speaker								= _CurPlayer;

        if (null != speaker)
        {
			Set_Portrait();
        }

		m_EffectObj.SetActive(true);

        if (null != m_EffectObj)
        {
            Show();

        	// Starts the 1.3 second timer that Update checks.
        	m_fStartEffectTime              = Time.realtimeSinceStartup;
        }

		GameMessage.MsgHandler.Handle("Sound_RequestAudioClipForSystem", new object[3] { "UI_SFX", "BATTLE", "SKILL-UI" });
	}

    void End_Effect()
    {
        // Restores the two dialogs hidden in LoadSkillAction.
        m_EffectObj.SetActive(false);

	    NrTSingleton<FormsManager>.Instance.Show(G_ID.BATTLE_TARGET_INFOBOX);
        NrTSingleton<FormsManager>.Instance.Show(G_ID.BATTLE_CONTROLL_DLG);

        Hide();
    }

	void Set_Portrait()
	{
		// Sets the main texture of the "ui_portrait" child's material. m_bSetFace becomes true
		// only when every step finds its object.
		Transform Child						= NrUtil.GetChild(m_EffectObj.transform, "ui_portrait");
		if (null != Child)
		{
			GameObject go					= Child.gameObject;
			if (null != go)
			{
				Texture2D resTexture		= Common_General.Get_Portrait_Large(m_GenID);
				if (null != resTexture)
				{
					Renderer render			= go.GetComponent<Renderer>();
					if (null != render)
					{
						Material mat		= render.material;
						if (null != mat)
						{
							mat.mainTexture	= resTexture;
							m_bSetFace		= true;
						}
					}
				}
			}
		}
	}

	#endregion
}
