/// <summary>
/// UI_MiniDirectionTalk.cs 
/// </summary>
using UnityEngine;
using UnityForms;

public class UI_MiniDirectionTalk : EzForm
{
    DrawTexture m_NPCTalk_BG = null;
    Label m_Label_name = null;
    FlashLabel m_FlashLabel_talk = null;

    TsWeakReference<NrCharBase> _kChar = null;

    bool _Show = false;
    /// <summary>
    /// The setter shows or hides the form right away, so assigning true puts it on screen.
    /// </summary>
    public bool m_ShowUI
    {
        get { return _Show; }
        set
        {
            _Show = value;
            SetShowControll(_Show);
        }
    }

    public UI_MiniDirectionTalk()
    {
    }

    // 화면 초기화_첫번째 호출 (UnityForm 프레임워크)
    public override void InitializeComponent()
    {
        // 인터페이스 파일 로드
        EzForm _kForm = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref _kForm, "MiniDirection/DLG_MiniDirectionTalk", (int)G_ID.DLG_MINIDIRECTIONTALK_DLG, true);
    }

    // 컴포넌트 셋팅_두번째 호출 (UnityForm 프레임워크)
    public override void SetComponent()
    {
        // 제어 선언
        m_NPCTalk_BG = GetControl("NPCTalk_BG") as DrawTexture;
        m_Label_name = GetControl("Label_name") as Label;
        m_FlashLabel_talk = GetControl("FlashLabel_talk") as FlashLabel;

        // 화면 사이즈, 위치 조정
        SetSize((int)GUICamera.width, GetSizeY());
        // Stretches to the full GUI width and sits on the bottom edge. For example, a height of
        // 720 and a form height of 120 give y = 600.
        SetLocation(GetLocationX(), (int)GUICamera.height - GetSizeY());
    }


    // 쇼_세번째 호출 (UnityForm 프레임워크)
    void SetShowControll(bool bShow)
    {
        if (bShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override void InitData()
    {
        base.InitData();
        
        Draggable = false;
        ShowLayer(1);

        InteractivePanel.depthChangeable = true;
    }

    public void Init(NrCharBase kChar)
    {
        // Held as a weak reference, so SetTalk reads it back and does nothing once the character
        // is gone.
        _kChar = kChar;
    }

    public void SetTalk(string text, float fShowTime)
    {
        NrCharBase kChar = _kChar;
        if (kChar == null)
            return;

        string strName = string.Empty;
        // The character with ID 1 shows its own name; every other character shows its kind's name.
        if (kChar.GetID() == 1)
            strName = kChar.Get_Name();
        else
            strName = kChar.GetCharKindInfo().GetName();

        string strText = text;
        
        m_Label_name.SetText(strName);

        // Only the text and flash label are used here; the name label was already set above.
        SetTalkControl(strName, m_Label_name, strText, m_FlashLabel_talk, m_NPCTalk_BG);

        m_ShowUI = true;
    }

    void SetTalkControl(string strName, Label lbName, string strText, FlashLabel flbTalk, DrawTexture dtBG)
    {
        // A null text leaves the previous talk text in place.
        if (strText != null)
        {
            flbTalk.SetFlashLabel(strText);
        }
    }


}
