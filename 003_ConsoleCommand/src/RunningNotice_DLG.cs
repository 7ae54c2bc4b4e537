/*
 * Slides a one-line notice up into view in the territory scene, scrolls the text twice, then
 * slides it back down and closes. InitializeComponent parks the form below the screen and works
 * out how far it must travel. SetString stores the text, and Update tracks when the iTween
 * component appears and then disappears to tell that a move has finished. Scroll offset and count
 * are copied into NrQuestSystem every frame, so a later form showing the same message resumes its
 * scroll.
 */
using UnityForms;
using UnityEngine;
using Teldetec.Framework.Stage;

/// <summary>
/// 성문공성시 현재 선포된 한줄공지를 하드코딩 한다음 BroadCastCore.cs 에서 셋팅을 해줌.
/// </summary>

//================================ RunningNotice_DLG =================================
public class RunningNotice_DLG : EzForm
{
    Box		m_Box_Text;
    //BG_BAR의 y값을 받아서 여기에 넣어줌.
    float	m_Limti_Y1 = 0f;
    /// <summary>
    /// This is how far the panel slides up. It stays 0 outside the territory scene or when the two
    /// CIDs match, and then the moves travel nowhere.
    /// </summary>
    float	m_Limti_Y2 = 0f;
    bool	m_bITweenFound = false;
    bool	m_bMoveFinish = false;
    bool	m_bFirst = false;
    bool	m_bChangeStr = false;

    /// <summary>
    /// This stays true while the notice is shown or scrolling, and turns false once two scrolls
    /// finish and the panel slides back before closing.
    /// </summary>
    bool	m_bShow = true;

    string strContent = string.Empty;

    //====================================================================================
    public override void InitializeComponent() 
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.AUTO, ref form, "DLG_RunningNotice", G_ID.RUNNINGNOTICE_DLG, false);
        // 영지 씬에서만 보임!
        if(Scene.CurScene == Scene.Type.TERRITORY)
        {
            DLG_TerritoryButtons TerritoryBtn = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.TERRITORY_BUTTONS) as DLG_TerritoryButtons;
            DLG_Attack_DefenseBtn AttackBtn = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.ATTACK_DEFENSE_BUTTONS) as DLG_Attack_DefenseBtn;

            NrMyCharInfo charInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;

            // CID와 CID가 같을 때는 박스를 띄운 플레이어의 이름과 세력이 동일하다.
            if (charInfo.m_OtherCID != charInfo.m_CID)
            {
                float LimitX1 = 0f;

                // 아래 y값은 BG_BAR.PNG의 상단 좌표
                m_Limti_Y1 = GUICamera.height - GetSize().y - 15f;
                // TerritoryButton의 x값만 가지고 가지고 올수가 없음 넓이와 위치는 프레임워크가 좌표로 가져옴.
                if(TerritoryBtn != null)
                {
                    LimitX1	= GUICamera.width - 330 - GetSize().x;
                }
                else if (AttackBtn != null)
                {
                    LimitX1	= GUICamera.width - 250 - GetSize().x;
                }
                else
                {
                    LimitX1		= GUICamera.width - 15 - GetSize().x;
                }
                SetLocation( LimitX1, GUICamera.height);
                // 집공성, 성문공성의 중간 녹색바 상단에 위치하기 위함.
                m_Limti_Y2 = (InteractivePanel.gameObject.transform.position.y + m_Limti_Y1);
            }
            else
            {
                if (TerritoryBtn != null) TerritoryBtn.Hide();
            }

        }
        else
        {
            // 왕좌전은 노출하지 않음.
        }
    }

    //====================================================================================
    public override void SetComponent() 
    {
        m_Box_Text			= GetControl( "Box_Text" ) as Box;

        m_Box_Text.HorizontalScrollText = false;
        m_Box_Text.Text = string.Empty;

        m_Box_Text.Addx = 2f;
        m_Box_Text.spriteText.maxWidth = 0f;
    }
    public void SetString(string str)
    {
        strContent = str;

        // 메세지 변경 체크
        if (NrTSingleton<NrQuestSystem>.Instance.StrBroadcast.Equals(string.Empty) == false
            && NrTSingleton<NrQuestSystem>.Instance.StrBroadcast.Equals(str) == false )
        {
            // A different message replaces the one already running: the scroll offset and count
            // restart at zero, and Update swaps the text in without a slide.
            m_bChangeStr = true;
            NrTSingleton<NrQuestSystem>.Instance.BroadAddCast = 0f;
            NrTSingleton<NrQuestSystem>.Instance.I32BroadCastCount = 0;
        }
        else
        {
            // For the first message or a repeat of it, the panel slides up by m_Limti_Y2 over 1.5
            // s, and scrolling starts once this tween finishes.
            iTween.MoveBy(InteractivePanel.gameObject, new Vector3(0f, -m_Limti_Y2, 0f), 1.5f);
        }

        // 넘어온 메세지가 같던 다르던 전역으로 셋팅 해줌.
        NrTSingleton<NrQuestSystem>.Instance.StrBroadcast = str;

        m_Box_Text.TotalAdd = NrTSingleton<NrQuestSystem>.Instance.BroadAddCast;
        m_Box_Text.I32HorizontalScrollCount = NrTSingleton<NrQuestSystem>.Instance.I32BroadCastCount;

    }

    //====================================================================================
    public override void Update() 
    {
        if (m_bShow)
        {
            if (m_bITweenFound == false)
            {
                // The panel must first be seen with an iTween component and then without one. A
                // check for "no component" alone would mark the move finished on the first frames,
                // before the tween was added.
                if (null != InteractivePanel.gameObject.GetComponent<iTween>())
                {
                    m_bITweenFound = true;
                }
            }

            if (m_bMoveFinish == false && m_bITweenFound == true)
            {
                if (null == InteractivePanel.gameObject.GetComponent<iTween>())
                {
                    m_bMoveFinish = true;
                }
            }

            if (m_bMoveFinish == true && m_bFirst == false)
            {
                m_Box_Text.HorizontalScrollText = true;
                m_bFirst = true;
                m_Box_Text.Text = strContent;
            }
    
            // 텍스트가 변경이 되면 새로운 텍스트로 갈아줌.
            if(m_bChangeStr)
            {
                m_Box_Text.Text = strContent;
                m_bChangeStr = false;
            }

            // After two full horizontal scrolls the text is cleared, the flags reset and the panel
            // slides back down by the same distance.
            if(m_Box_Text.I32HorizontalScrollCount >= 2)
            {
                m_bShow = false;

                m_bITweenFound = false;
                m_bMoveFinish = false;
                m_bFirst = false;

                m_Box_Text.Text = string.Empty;

                // 위치를 원위치 시키고 끝낸다.
                iTween.MoveBy(InteractivePanel.gameObject, new Vector3(0f, m_Limti_Y2, 0f), 1.5f);
            }

            NrTSingleton<NrQuestSystem>.Instance.BroadAddCast = m_Box_Text.TotalAdd;
            NrTSingleton<NrQuestSystem>.Instance.I32BroadCastCount = m_Box_Text.I32HorizontalScrollCount;
        }
        else
        {
            // The same seen-then-gone check waits for the slide down to end before it resets the
            // shared notice state and closes the form.
            if (m_bITweenFound == false)
            {
                if (null != InteractivePanel.gameObject.GetComponent<iTween>())
                {
                    m_bITweenFound = true;
                }
            }

            if (m_bMoveFinish == false && m_bITweenFound == true)
            {
                if (null == InteractivePanel.gameObject.GetComponent<iTween>())
                {
                    m_bMoveFinish = true;
                }
            }

            if (m_bMoveFinish == true)
            {
                // 모든 체크를 끝냈음으로 상태 변화 및 수치 초기화
                NrTSingleton<NrQuestSystem>.Instance.StrBroadcast = string.Empty;
                NrTSingleton<NrQuestSystem>.Instance.BroadAddCast = 0f;
                NrTSingleton<NrQuestSystem>.Instance.I32BroadCastCount = 0;

                this.Close();
            }
        }
    }
}
