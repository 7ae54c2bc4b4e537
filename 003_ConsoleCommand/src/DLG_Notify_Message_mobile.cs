/*
 * Shows pop-up notices one at a time. The static SetNotifyMsg helpers get the form from UIMgr and
 * pass each message to Set_MessageType with isAfterInit false, so the message first goes into
 * notiQueue. CheckNotiQueue takes the next entry, plays its sound, picks the small, big or big-C
 * frame and starts a scale-up. The scale-up's callback calls Set_MessageType again with
 * isAfterInit true, which switches on the layers for that type, fills them, echoes the text to
 * chat and shows the form. Update waits out closeTick and scales the frame down, and
 * Close_Callback loops back to CheckNotiQueue, which closes the form once the queue is empty. A
 * pending character level-up dialog waits behind this loop.
 */
using System.Collections.Generic;
using System.Text;
using Protocol;
using UnityEngine;

public class DLG_Notify_Message_mobile : Form, IUpdateable
{
    /// <summary>
    /// Item function code compared with Item_Total_Manager.Get_Function. In every reward layout
    /// below, items with this code are drawn with Get_ItemRecruit_Texture instead of the plain item
    /// icon.
    /// </summary>
    private const int ITEM_FUNCTION_RANDOM_SOLDIER = 27;
    /// <summary>
    /// Item id that the multi-item chat line formats with interface text "1762" and the "exp"
    /// parameter, instead of the "1761" template with "itemname".
    /// </summary>
    private const int EXP_ITEM_UNIQUE = 700091;

    /// <summary>
    /// Small frame. It is switched on together with layer 0 and is the frame scaled up for single
    /// notices and for multi notices of up to two messages.
    /// </summary>
    private UISprite m_DT_Notify;
    private UITextButton m_Button_Close0;
    private UILabel m_laBuildInfo;
    private UITexture m_dtBuildIMG;
    private UILabel m_laSolInfo;
    private UITexture m_dtSolIMG;
    private UILabel La_Expedition_Info;
    private UILabel m_laNotify;

    /// <summary>
    /// Label and icon of the single-reward layout on layer 5. The challenge, daily, thief and
    /// one-item mailbox rewards fill them.
    /// </summary>
    private UILabel m_LB_Layer5;
    private UITexture m_DT_Layer5;

    /// <summary>
    /// Larger frame, switched on with layer 7 and used for three or four reward messages.
    /// </summary>
    private UISprite m_DT_NotifyBig;
    private UITextButton m_Button_Close7;

    /// <summary>
    /// Largest frame, switched on with layer 8 and used for five or six reward messages.
    /// </summary>
    private UISprite m_DT_NotifyBig_C;
    private UITextButton m_Button_Close8;

    /// <summary>
    /// Label on layer 9 that the three skill-error notices fill from a text table entry.
    /// </summary>
    private UILabel m_La_Skill_Info;

    //.. UpdateLoopMessageType
    private bool isShow;
    /// <summary>
    /// isCreateComplete becomes true in OnShow and false as soon as Update starts the close, so the
    /// timeout path runs once per shown notice. isShow stays true from the moment a frame starts
    /// opening until Close_Callback, and while it is set, new messages only wait in the queue.
    /// </summary>
    private bool isCreateComplete;
    /// <summary>
    /// Tick at which the current notice should close. OnShow computes it from the NOTIFY_DURATION
    /// constant, and the close buttons set it to 0.
    /// </summary>
    private long closeTick;

    //.. Notify Queue
    private Queue<notifyData> notiQueue = new Queue<notifyData>();

    //.. Control
    private UISprite nowDT;
    /// <summary>
    /// nowDT is the frame being animated, and this is its localPosition taken when it opens.
    /// Close_Callback writes it back, so each notice using that frame starts from the same place.
    /// </summary>
    private Vector3 nowDT_Origin_Location;
    /// <summary>
    /// Passed to StartScaleUp when a frame opens; closeDelay below is passed to StartScaleDown when
    /// it closes.
    /// </summary>
    private float openDelay = 0.5f;
    private float closeDelay = 0.3f;

    //.. SetCharLevelUp
    private int charLevelUp_Lv = 0;

    /// <summary>
    /// SINGLE entries carry one message and come from the string overload of EnqueueNotifyData.
    /// MULTI entries carry parallel arrays and go through the frame-size choice in
    /// Dequeue_MultiTypeData.
    /// </summary>
    enum notifyDataType
    {
        SINGLE = 0,
        MULTI = 1,
    }

    /// <summary>
    /// One queued notice. For SINGLE, a_strMessage and a_nData hold one element each, and
    /// a_nItemCount is set only for MULTI. The three sound keys replace the default notice sound
    /// only when all three are non-empty.
    /// </summary>
    private struct notifyData
    {
        public eCOMMON_NOTIFY_MESSAGE_TYPE noti_Type;
        public string[] a_strMessage;
        public int[] a_nData;
        public int a_nData2;
        public long a_lData;
        public int[] a_nItemCount;

        public notifyDataType data_Type;

        public string soundDomainKey;
        public string soundCategoryKey;
        public string soundAudioKey;
        public bool isChatShow;
        public bool isGuildChatShow;
    }

    //-------------------------------------------------------------------
    public DLG_Notify_Message_mobile()
    {
    }

    //-------------------------------------------------------------------
    public override void OnInitComponent()
    {
        // Widgets are bound by name. Button_Close0, Button_Close7 and Button_Close8 share
        // OnClick_CloseButton, so the close button of every frame takes the same timer path.
        base.container.isFormBg = false;
        uiType = UI_TYPE.TIP;

        m_DT_Notify = dataBindContext.Get<UISprite>("DT_Notify");
        m_Button_Close0 = dataBindContext.Get<UITextButton>("Button_Close0");
        m_Button_Close0.Click = OnClick_CloseButton;

        m_laBuildInfo = dataBindContext.Get<UILabel>("La_Build_Info");
        m_dtBuildIMG = dataBindContext.Get<UITexture>("DT_Build_Image");

        m_laSolInfo = dataBindContext.Get<UILabel>("La_Soldier_Info");
        m_dtSolIMG = dataBindContext.Get<UITexture>("DT_Sol_Image");

        La_Expedition_Info = dataBindContext.Get<UILabel>("La_Expedition_Info");
        m_laNotify = dataBindContext.Get<UILabel>("La_Notify");

        m_LB_Layer5 = dataBindContext.Get<UILabel>("La_RewardItem");
        m_DT_Layer5 = dataBindContext.Get<UITexture>("DT_RewardItem");

        m_DT_NotifyBig = dataBindContext.Get<UISprite>("DT_NotifyBig");
        m_Button_Close7 = dataBindContext.Get<UITextButton>("Button_Close7");
        m_Button_Close7.Click = OnClick_CloseButton;

        m_DT_NotifyBig_C = dataBindContext.Get<UISprite>("DT_NotifyBig_C");
        m_Button_Close8 = dataBindContext.Get<UITextButton>("Button_Close8");
        m_Button_Close8.Click = OnClick_CloseButton;

        m_La_Skill_Info = dataBindContext.Get<UILabel>("La_Skill_Info");

        // Layers 7 to 11 start hidden. The other layers keep their layout state until AllHideLayer
        // runs for the first notice.
        SetShowLayer(7, false);
        SetShowLayer(8, false);
        SetShowLayer(9, false);
        SetShowLayer(10, false);
        SetShowLayer(11, false);
    }

    public override void OnInitData()
    {
    }
    public override void OnShow()
    {
        // Arms the display timer: closeTick becomes the end tick for NOTIFY_DURATION, and
        // isCreateComplete lets Update start checking it.
        closeTick = Plugin_Common.LossSecond_To_Ticks(COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.NOTIFY_DURATION));
        isCreateComplete = true;
    }

    public override void OnHide()
    {
    }
    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
        // Clearing both flags leaves the form idle, so the next Set_MessageType call after it is
        // opened again goes straight to CheckNotiQueue.
        isShow = false;
        isCreateComplete = false;

        // While PeekRecommendChallengeTable returns 51001, or while the story-mode dialog exists,
        // OnClose returns early and the pending level stays in charLevelUp_Lv instead of being
        // shown.
        int challengeNum = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();
        if (challengeNum == 51001)
        {
            return;
        }

        StoryModeDlg stroy_mode_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main);
        if (stroy_mode_dlg != null)
        {
            return;
        } 

        //. 캐릭터 레벨 업 알림
        if ( charLevelUp_Lv > 0 && NrTSingleton<NrMainSystem>.Instance.m_ReLogin == false)
        {
            // The level-up dialog is skipped during relogin. charLevelUp_Lv is reset whether or
            // not the dialog could be opened, so a level reaching this point is announced here at
            // most once.
            DlgCharLevelup charLevelUpDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgCharLevelup>(G_ID.DLG_CHAR_LEVELUP);
            if (charLevelUpDlg != null)
            {
                charLevelUpDlg.SetData(this.charLevelUp_Lv);
            }
            charLevelUp_Lv = 0;
        }
    }

    public override void OnRefresh()
    {
    }

    //--UpdateLoopMessageType---------------------------------
    //-----------------------------------------
    void CheckNotiQueue()
    {
        // Each call shows at most one queued notice. When the queue is empty the form closes
        // itself, which ends the loop that Set_MessageType starts and Close_Callback continues.
        if (notiQueue.Count > 0)
        {
            // Every layer is hidden first, so nothing from the previous notice stays visible while
            // the next frame opens.
            AllHideLayer();
            {
                notifyData newData = notiQueue.Dequeue();
                // A caller-chosen sound plays only when all three keys are non-empty. Otherwise
                // the default UI_SFX/ETC/NOTIFY clip is requested, and the download callback plays
                // it.
                if (newData.soundDomainKey != string.Empty && newData.soundCategoryKey != string.Empty && newData.soundAudioKey != string.Empty)
                {
                    NrSound.ImmedatePlay(newData.soundDomainKey, newData.soundCategoryKey, newData.soundAudioKey);
                }
                else
                {
                    TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "NOTIFY", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
                }

                if (newData.data_Type == notifyDataType.SINGLE)
                {
                    Dequeue_SingleTypeData(newData);
                }
                else if (newData.data_Type == notifyDataType.MULTI)
                {
                    Dequeue_MultiTypeData(newData);
                }
            }
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Hides layers 0 through 11, the full set that this form switches between.
    /// </summary>
    private void AllHideLayer()
    {
        for (int i = 0; i <= 11; ++i)
        {
            SetShowLayer(i, false);
        }
    }

    /// <summary>
    /// Builds a SINGLE entry with fresh one-element arrays and compares it with the entries still
    /// waiting. An entry with the same type, message, a_nData, a_nData2 and a_lData is dropped, so
    /// repeats of a pending notice show once. The notice on screen has already been dequeued and is
    /// not compared, and the chat flags and sound keys play no part in the match.
    /// </summary>
    private void EnqueueNotifyData(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string a_strMessage, int a_nData, int a_nData2, long a_lData, string seDomainKey = "", string seCategoryKey = "", string seAudioKey = "" , bool isChatShow = true , bool isGuildChatShow = false)
    {
        notifyData newData = new notifyData();

        newData.a_lData = a_lData;
        newData.a_nData = new int[1];
        newData.a_nData[0] = a_nData;
        newData.a_nData2 = a_nData2;
        newData.a_strMessage = new string[1];
        newData.a_strMessage[0] = a_strMessage;
        newData.data_Type = notifyDataType.SINGLE;
        newData.noti_Type = _Type;
        newData.soundDomainKey = seDomainKey;
        newData.soundCategoryKey = seCategoryKey;
        newData.soundAudioKey = seAudioKey;
        newData.isChatShow = isChatShow;
        newData.isGuildChatShow = isGuildChatShow;
        foreach (notifyData prevData in notiQueue)
        {
            if (prevData.noti_Type == _Type && prevData.a_strMessage.Length > 0 && prevData.a_strMessage[0] == a_strMessage &&
                prevData.a_nData.Length > 0 && prevData.a_nData[0] == a_nData && prevData.a_nData2 == a_nData2 && prevData.a_lData == a_lData)
            {
                return;
            }
        }
        notiQueue.Enqueue(newData);
    }

    /// <summary>
    /// Builds a MULTI entry. The caller's arrays are stored by reference, not copied, so they must
    /// stay unchanged until the notice is shown. There is no duplicate check, so identical reward
    /// lists are each shown. IsChatShow is stored, but the array render path sends the chat line
    /// anyway.
    /// </summary>
    private void EnqueueNotifyData(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string[] a_strMessage, int[] a_nData, int[] a_nItemCount, string seDomainKey = "", string seCategoryKey = "", string seAudioKey = "" ,bool IsChatShow = true )
    {
        notifyData newData = new notifyData();

        newData.a_nData = a_nData;
        newData.a_nItemCount = a_nItemCount;
        newData.a_strMessage = a_strMessage;
        newData.data_Type = notifyDataType.MULTI;
        newData.noti_Type = _Type;
        newData.soundDomainKey = seDomainKey;
        newData.soundCategoryKey = seCategoryKey;
        newData.soundAudioKey = seAudioKey;
        newData.isChatShow = IsChatShow;

        notiQueue.Enqueue(newData);
    }

    private void Dequeue_SingleTypeData(notifyData data)
    {
        // Single notices always use the small frame and layer 0. The message itself is drawn only
        // when the scale-up finishes and calls SingleTypeData_Callback with this entry.
        nowDT = m_DT_Notify;
        nowDT_Origin_Location = nowDT.transform.localPosition;
        m_DT_Notify.gameObject.SetActive(true);
        m_Button_Close0.gameObject.SetActive(true);
        base.SetShowLayer(0, true);

        // A new UIControlOpenClose is attached for each open. isShow is set right away, so
        // Set_MessageType calls made during the animation only queue.
        UIControlOpenClose control = m_DT_Notify.gameObject.AddComponent<UIControlOpenClose>();
        control.StartScaleUp(openDelay);
        control.SetDetail_CallBack(SingleTypeData_Callback, data);
        isShow = true;
    }

    private void SingleTypeData_Callback(object obj_data)
    {
        // The entry arrives boxed as an object, and null means there is nothing to render.
        if (obj_data == null)
        {
            return;
        }

        notifyData msg = (notifyData)obj_data;
        // Replays the entry through the rendering overload with isAfterInit true. Empty sound keys
        // are passed because the sound already played when the entry was dequeued.
        Set_MessageType(msg.noti_Type, msg.a_strMessage[0], msg.a_nData[0], msg.a_nData2, msg.a_lData, true,string.Empty,string.Empty,string.Empty,msg.isChatShow , msg.isGuildChatShow );
    }

    private void Dequeue_MultiTypeData(notifyData data)
    {
        // Counts messages up to the first null or empty string. For example, {"a", "b", "", "c"}
        // counts 2 and gets the small frame even though four strings were given.
        int layerMessageCount = 0;

        for (int i = 0; i < data.a_strMessage.Length; ++i)
        {
            if (string.IsNullOrEmpty(data.a_strMessage[i]))
            {
                break;
            }
            else
            {
                layerMessageCount++;
            }
        }

        // The count picks the frame: 0 to 2 gets the small frame with layer 0, 3 or 4 the big
        // frame with layer 7, and 5 or 6 the big-C frame with layer 8. On the two larger paths the
        // small frame is switched off explicitly.
        if (layerMessageCount <= 2)
        {
            nowDT = m_DT_Notify;
            nowDT_Origin_Location = nowDT.transform.localPosition;
            m_DT_Notify.gameObject.SetActive(true);
            m_Button_Close0.gameObject.SetActive(true);
            base.SetShowLayer(0, true);

            UIControlOpenClose control = m_DT_Notify.gameObject.AddComponent<UIControlOpenClose>();
            control.StartScaleUp(openDelay);
            control.SetDetail_CallBack(MultiTypeData_Callback, data);
        }
        else if (layerMessageCount <= 4)
        {
            nowDT = m_DT_NotifyBig;
            nowDT_Origin_Location = nowDT.transform.localPosition;
            m_DT_Notify.gameObject.SetActive(false);
            m_DT_NotifyBig.gameObject.SetActive(true);
            m_Button_Close7.gameObject.SetActive(true);
            base.SetShowLayer(7, true);

            UIControlOpenClose control = m_DT_NotifyBig.gameObject.AddComponent<UIControlOpenClose>();
            control.StartScaleUp(openDelay);
            control.SetDetail_CallBack(MultiTypeData_Callback, data);
        }
        else if (layerMessageCount <= 6)
        {
            nowDT = m_DT_NotifyBig_C;
            nowDT_Origin_Location = nowDT.transform.localPosition;
            m_DT_Notify.gameObject.SetActive(false);
            m_DT_NotifyBig_C.gameObject.SetActive(true);
            m_Button_Close8.gameObject.SetActive(true);
            base.SetShowLayer(8, true);

            UIControlOpenClose control = m_DT_NotifyBig_C.gameObject.AddComponent<UIControlOpenClose>();
            control.StartScaleUp(openDelay);
            control.SetDetail_CallBack(MultiTypeData_Callback, data);
        }

        isShow = true;
    }

    private void MultiTypeData_Callback(object obj_data)
    {
        if (obj_data == null)
        {
            return;
        }

        // Renders through the array overload; the entry's isChatShow is not passed on.
        notifyData msg = (notifyData)obj_data;
        Set_MessageType(msg.noti_Type, msg.a_strMessage, msg.a_nData, msg.a_nItemCount, true, string.Empty, string.Empty, string.Empty);
    }

    public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE _Type)
    {
        // The convenience overloads below all feed into the two full Set_MessageType overloads
        // with isAfterInit false, so each one queues rather than drawing directly.
        Set_MessageType(_Type, string.Empty, 0, 0, 0);
    }

    public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string a_strMessage)
    {
        Set_MessageType(_Type, a_strMessage, true , false );
    }

    public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string a_strMessage, bool isChatShow , bool IsGuildChatShow )
    {
        Set_MessageType(_Type, a_strMessage, 0, 0, 0, false, string.Empty, string.Empty, string.Empty, isChatShow, IsGuildChatShow);
    }

    public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string a_strMessage, long a_lData)
    {
        Set_MessageType(_Type, a_strMessage, 0, 0, a_lData);
    }

    public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string a_strMessage, eCOMMON_NOTIFY_IMAGE_TYPE _imgType, int a_nData2)
    {
        // The image type is cast into a_nData and the image index travels in a_nData2. The
        // eIMGTYPE case later hands them to UseImgMsg as type and imageIdx.
        Set_MessageType(_Type, a_strMessage, (int)_imgType, a_nData2, 0, false, string.Empty, string.Empty, string.Empty);
    }

    public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string a_strMessage, int a_nData, int a_nData2, long a_lData,
                                bool isAfterInit = false, string seDomainKey = "", string seCategoryKey = "", string seAudioKey = "", bool isChatShow = true, bool IsGuildChatShow = false)
    {
        // after init 이 false 일때는 queue에 쌓는다.
        // Queue에 쌓인 Data는 Close Event에서 처리한다.
        if (isAfterInit == false)
        {
            EnqueueNotifyData(_Type, a_strMessage, a_nData, a_nData2, a_lData, seDomainKey, seCategoryKey, seAudioKey, isChatShow, IsGuildChatShow);
            // While a notice is opening or on screen, the new entry only waits. Otherwise the
            // queue is checked and the next notice starts at once.
            if (isShow)
            {
                return;
            }
            CheckNotiQueue();
            return;
        }

        // By now isAfterInit is true and the notice is being rendered. Types with no case,
        // including eNORMAL and eGET_COLLECTION, only echo to chat and show the form.
        switch (_Type)
        {
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eNORMAL: break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eEXPEDITION_REWARD:
                {
                    SetExpeditionMessage(a_strMessage, a_nData);
                }
                break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eGET_SOLDIER: Set_Get_Sol(a_strMessage, a_lData); break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eGET_BUILD_COMPLETE: Set_Build_Complete(a_strMessage, a_nData, a_lData); break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eGET_COLLECTION: break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eCHALLENGE_REWARD: SetChallengeRewardMessage(a_strMessage, a_nData); break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eWAR_BATTLE_RESULT: Set_WAR_BATTLE_RESULT(a_strMessage, a_nData); break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE: Set_Notify(a_strMessage); break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eBUILDING_IMAGE_MSG: Set_BuildingImage_Msg(a_strMessage, a_nData, a_nData2); break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eGOONZU_SKILL_ERROR_1:
                SetGoonzuSkillErrorMsg1(a_strMessage);
                break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eGOONZU_SKILL_ERROR_2:
                SetGoonzuSkillErrorMsg2(a_strMessage);
                break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eGOONZU_SKILL_ERROR_3:
                SetGoonzuSkillErrorMsg3(a_strMessage);
                break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eDAILY_REWARD_SINGLE:
                SetDailyRewardMessage(a_strMessage, a_nData);
                break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eTHIEF_REWARD:
                SetThiefRewardMessage(a_strMessage, a_nData);
                break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eRESEARCHCOMPLETE:
                SetResearchCompleteMessage(a_strMessage, a_lData);
                break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eIMGTYPE:
                UseImgMsg(a_strMessage, a_nData, a_nData2);
                break;
        }
        // Chat echo happens on the render pass, not when the message is queued. isChatShow
        // defaults to true and the guild echo defaults to false.
        if (isChatShow)
        {
            NrTSingleton<NrChatManager>.Instance.ShowPushNotiText(a_strMessage);
        }
        if (IsGuildChatShow)
        {
            NrTSingleton<NrChatManager>.Instance.ShowGuildPushNotiText(a_strMessage);
        }

        base.Show();
    }

    public void Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string[] a_strMessage, int[] a_nData, int[] a_nItemCount, bool isAfterInit = false, string seDomainKey = "", string seCategoryKey = "", string seAudioKey = "")
    {
        // after init 이 false 일때는 queue에 쌓는다.
        // Queue에 쌓인 Data는 Close Event에서 처리한다.
        if (isAfterInit == false)
        {
            EnqueueNotifyData(_Type, a_strMessage, a_nData, a_nItemCount, seDomainKey, seCategoryKey, seAudioKey, true   );
            if (isShow)
            {
                return;
            }
            CheckNotiQueue();
            return;
        }

        // Only these two array types lay out item widgets. For any other type, the form keeps just
        // the frame layer that Dequeue_MultiTypeData opened, and the chat line below is still
        // sent.
        switch (_Type)
        {
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eCHALLENGE_REWARD_DOUBLE: SetChallengeRewardMessage(a_strMessage, a_nData); break;
            case eCOMMON_NOTIFY_MESSAGE_TYPE.eMAILBOX_APPENDING_GET: Set_MailBox_Appending_Get_Message(a_strMessage, a_nData); break;
        }

        // Builds one chat line from the reward arrays. Zero ids are skipped, and a comma is added
        // only when the next id is non-zero. For a_nData {5, 9, 0} the line is the text for 5, ",
        // ", the text for 9, then a space and interface text "1690". a_nItemCount must be at least
        // as long as a_nData.
        StringBuilder rewardListStrBuilder = new StringBuilder(512);
        string fmtStr = string.Empty;
        for (int i = 0; i < a_nData.Length; ++i)
        {
            if (a_nData[i] == 0) continue;
            if (a_nData[i] == EXP_ITEM_UNIQUE) // 경험치 특수처리
            {
                // ReplaceParam fills fmtStr from the template, so fmtStr is rewritten on every
                // pass rather than building on the previous item's text.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref fmtStr, NrTSingleton<TableText>.Instance.GetTextByInterface("1762"), "exp", Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_nData[i]), "count", a_nItemCount[i]);
            }
            else
            {
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref fmtStr, NrTSingleton<TableText>.Instance.GetTextByInterface("1761"), "itemname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(a_nData[i]), "count", a_nItemCount[i]);
            }
            rewardListStrBuilder.AppendFormat(fmtStr);
            if (i + 1 < a_nData.Length && a_nData[i + 1] != 0)
            {
                rewardListStrBuilder.AppendFormat(", ");
            }
        }
        rewardListStrBuilder.AppendFormat(" {0}", NrTSingleton<TableText>.Instance.GetTextByInterface("1690"));
        NrTSingleton<NrChatManager>.Instance.ShowPushNotiText(rewardListStrBuilder.ToString());
        base.Show();
    }
    
    /// <summary>
    /// Update does only the close step. Once the timer armed in OnShow expires, it clears
    /// isCreateComplete so this block runs once, hides all layers and scales nowDT down, and
    /// Close_Callback then continues the queue.
    /// </summary>
    public void Update()
    {
        if (isCreateComplete && Plugin_Common.Is_End_Time(closeTick))
        {
            isCreateComplete = false;
            AllHideLayer();

            if (nowDT != null)
            {
                // AllHideLayer has just switched the layers off, so the frame's parent is turned
                // back on before the scale-down starts.
                nowDT.gameObject.transform.parent.gameObject.SetActive(true);
                UIControlOpenClose control = nowDT.gameObject.AddComponent<UIControlOpenClose>();
                control.StartScaleDown(closeDelay);
                control.SetDetail_CallBack(Close_Callback, null);
            }
            else
            {
                // No notice was shown (the form opened only for a level-up), so there is no frame
                // to scale down.
                CheckNotiQueue();
            }
        }
    }

    private void Close_Callback(object obj)
    {
        // Marks the notice as finished, puts the frame back at the position recorded when it
        // opened, then shows the next entry or closes the form.
        isShow = false;
        Vector3 origin = nowDT_Origin_Location;
        nowDT.transform.localPosition = origin;

        CheckNotiQueue();
    }

    /// <summary>
    /// Uses layer 1 with the building label and image. A positive a_lData selects a small portrait
    /// by that id. Otherwise a_nData is looked up as a user building and its 128 image is loaded;
    /// if the building is missing or the path is "0", the image is left unchanged.
    /// </summary>
    private void Set_Build_Complete(string a_strText, int a_nData, long a_lData)
    {
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(1, true);
            base.SetShowLayer(2, false);
            //.. DISABLE all
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }

        m_laBuildInfo.text = a_strText;
        if (0 < a_lData)
        {
            //.. force bundle path
            string path = Common_General.Get_Portrait_Small_Path(a_lData);
            BundleDownload(m_dtBuildIMG, path);
        }
        else
        {
            Protocol.Plugin.Define.Building buildingInfo = Common_Building_Manager.Get_UserBuilding(a_nData);
            string pathBundle = string.Empty;

            if(buildingInfo != null)
            {
                string path = Territory_Total_Manager.Get_Instance().Get_Building_128ImagePath(buildingInfo.Building_Unique, buildingInfo.Level);
                if (path != "0")
                {
                    // The bundle name depends on the platform: a path "p" becomes
                    // "bundle/p_mobile_and.assetbundle" on Android and
                    // "bundle/p_mobile_ios.assetbundle" on any other platform.
                    if (TsPlatform.IsAndroid)
                        pathBundle = string.Format("bundle/{0}_mobile_and.assetbundle", path);
                    else
                        pathBundle = string.Format("bundle/{0}_mobile_ios.assetbundle", path);
                    BundleDownload(m_dtBuildIMG, pathBundle);
                }
            }
        }
    }

    /// <summary>
    /// Uses layer 2 with the soldier label and image. The portrait is downloaded only for a
    /// positive a_lData; otherwise the previous texture stays.
    /// </summary>
    private void Set_Get_Sol(string a_strText, long a_lData)
    {
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, true);
            //.. DISABLE all
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }

        if (0 < a_lData)
        {
            //.. force bundle path
            string path = Common_General.Get_Portrait_Small_Path(a_lData);
            BundleDownload(m_dtSolIMG, path);
        }
        m_laSolInfo.text = a_strText;
    }

    /// <summary>
    /// Reuses the layer 2 soldier widgets. Here a_nData is a character kind whose small portrait is
    /// assigned directly, with no bundle download.
    /// </summary>
    private void Set_WAR_BATTLE_RESULT(string a_strText, int a_nData)
    {
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, true);
            //.. DISABLE all
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }
        m_dtSolIMG.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(a_nData);
        m_laSolInfo.text = a_strText;
    }

    /// <summary>
    /// Uses layer 3 and shows text only.
    /// </summary>
    public void SetExpeditionMessage(string a_strText, int a_nData)
    {
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, true);
            //.. DISABLE all
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }
        La_Expedition_Info.text = a_strText;
    }

    /// <summary>
    /// Uses layer 5 with one item: the recruit texture for items whose function is
    /// ITEM_FUNCTION_RANDOM_SOLDIER, and the regular item texture otherwise.
    /// </summary>
    public void SetChallengeRewardMessage(string a_strText, int a_nData)
    {
        {
            base.SetShowLayer(0, true);
            //.. DISABLE all
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, false);
            base.SetShowLayer(5, true);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }
        m_LB_Layer5.text = a_strText;
        if (Item_Total_Manager.Get_Instance().Get_Function(a_nData) == ITEM_FUNCTION_RANDOM_SOLDIER)
        {
            m_DT_Layer5.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_nData);
        }
        else
        {
            m_DT_Layer5.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_nData);
        }
    }

    /// <summary>
    /// Same layer 5 layout as the challenge reward, with two extra cases. A RANDOM_BOX item shows
    /// the small portrait of the character from Get_Complete_Unique plus the piece overlay. An item
    /// whose description language type is above 0 gets a dark background and a description label
    /// prefixed with text colour "1107".
    /// </summary>
    public void SetDailyRewardMessage(string a_strText, int a_nData)
    {
        {
            base.SetShowLayer(0, true);
            //.. DISABLE all
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, false);
            base.SetShowLayer(5, true);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }
        m_LB_Layer5.text = a_strText;
        if (Item_Total_Manager.Get_Instance().Get_Function(a_nData) == ITEM_FUNCTION_RANDOM_SOLDIER)
        {
            m_DT_Layer5.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_nData);
        }
        else if ( Plugin_Item.Get_Item_Area(a_nData) == Plugin_Item.E_ITEM_AREA.RANDOM_BOX )
        {
            long characterUnique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(a_nData);
            m_DT_Layer5.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)characterUnique , eCHAR_IMG_TYPE.SMALL );

            // 정예병 아이템일 때만 조각 이미지 출력
            UITexture pieceTexture = dataBindContext.Get<UITexture>("DrawTexture_Piece5");
            if (pieceTexture != null)
            {
                pieceTexture.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("I_ItemPiece");
                pieceTexture.gameObject.SetActive(true);
            }
        }
        else
        {
            m_DT_Layer5.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_nData);
        }

        // 아이템 설명
        if ( Item_Total_Manager.Get_Instance().GetItemContantLangType( a_nData ) > 0 )
        {
            UITexture bgTex = dataBindContext.Get<UITexture>( "DrawTexture_ItemOpBG5" );
            if (bgTex != null)
            {
                bgTex.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_BlackBG50");
                bgTex.gameObject.SetActive(true);
            }

            UILabel infoLabel = dataBindContext.Get<UILabel>( "Label_ItemOp5" );
            if( infoLabel != null )
            {                    
                string str = NrTSingleton<TableText>.Instance.GetText(  Item_Total_Manager.Get_Instance().GetItemContantLangType( a_nData ) , Item_Total_Manager.Get_Instance().GetItemContantLangIdx(a_nData) );
                str = string.Format( "{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor( "1107" ),str );

                infoLabel.text = str;
                infoLabel.gameObject.SetActive(true);
            }                
        }
    }
    /// <summary>
    /// Uses layer 4 with plain text. This is what eONLY_TEXT_MESSAGE and the string-only
    /// SetNotifyMsg helpers show.
    /// </summary>
    private void Set_Notify(string a_strText)
    {
        {
            base.SetShowLayer(0, true);
            //.. DISABLE all
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, true);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }
        m_laNotify.text = a_strText;
    }

    /// <summary>
    /// Lays out two or more reward messages, counting only up to the first null or empty string.
    /// With one message or none it returns without changing layers, leaving the small frame from
    /// Dequeue_MultiTypeData. Two messages use layers 0 and 6 with the RewardItem widgets, three or
    /// four use layer 7 with RewardItemB, and five or six use layer 8 with RewardItemC.
    /// </summary>
    public void SetChallengeRewardMessage(string[] a_strText, int[] a_nData)
    {
        int layerMessageCount = 0;

        for (int i = 0; i < a_strText.Length; ++i)
        {
            if (string.IsNullOrEmpty(a_strText[i]))
            {
                break;
            }
            else
            {
                ++layerMessageCount;
            }
        }

        if (layerMessageCount <= 1)
        {
            return;
        }

        base.SetShowLayer(1, false);
        base.SetShowLayer(2, false);
        base.SetShowLayer(3, false);
        base.SetShowLayer(5, false);
        base.SetShowLayer(9, false);
        base.SetShowLayer(10, false);
        base.SetShowLayer(11, false);

        if (layerMessageCount == 2)
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(6, true);
            base.SetShowLayer(7, false);

            SetChallengeRewardInfo("RewardItem", a_strText, a_nData);
        }
        else if (layerMessageCount <= 4)
        {
            base.SetShowLayer(0, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, true);

            SetChallengeRewardInfo("RewardItemB", a_strText, a_nData);
        }
        else if (layerMessageCount <= 6)
        {
            base.SetShowLayer(0, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(8, true);

            SetChallengeRewardInfo("RewardItemC", a_strText, a_nData);
        }
    }

    /// <summary>
    /// Widget names are built from a prefix, the middle part and the index, e.g. "DT_RewardItemB_2"
    /// and "La_RewardItemB_2". The first loop clears slots up to the length rounded up to even, so
    /// a length of 3 clears slots 0 to 3 and the unpaired slot stays blank. The second loop fills
    /// each index of a_strText, so a_nData must be at least as long.
    /// </summary>
    private void SetChallengeRewardInfo(string parserMidFormat, string[] a_strText, int[] a_nData)
    {
        for (int i = 0; i < a_strText.Length + a_strText.Length % 2; ++i)
        {
            string parserStr = string.Format("DT_{0}_{1}", parserMidFormat, i);
            UITexture itemTexture = dataBindContext.Get<UITexture>(parserStr);
            if (itemTexture != null)
            {
                itemTexture.mainTexture = null;
            }

            parserStr = string.Format("La_{0}_{1}", parserMidFormat, i);
            UILabel itemName = dataBindContext.Get<UILabel>(parserStr);
            if (itemName != null)
            {
                itemName.text = string.Empty;
            }

            // 아이템 설명
            parserStr = string.Format("DT_{0}_ItemOpBG_{1}", parserMidFormat, i);
            UITexture itemOpBgTexture = dataBindContext.Get<UITexture>(parserStr);
            if (itemOpBgTexture != null)
            {
                itemOpBgTexture.mainTexture = null;
                itemOpBgTexture.gameObject.SetActive(false);
            }

            parserStr = string.Format("La_{0}_ItemOp_{1}", parserMidFormat, i);
            UILabel itemOpName = dataBindContext.Get<UILabel>(parserStr);
            if (itemOpName != null) {
                itemOpName.text = string.Empty;
                itemOpName.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < a_strText.Length; ++i)
        {
            string parserStr = string.Format("DT_{0}_{1}", parserMidFormat, i);
            UITexture itemTexture = dataBindContext.Get<UITexture>(parserStr);
            if (itemTexture != null)
            {
                // Same icon choice as the daily reward: the recruit texture, a random-box
                // character portrait with the piece overlay, or the plain item texture.
                if (Item_Total_Manager.Get_Instance().Get_Function(a_nData[i]) == ITEM_FUNCTION_RANDOM_SOLDIER)
                {
                    itemTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_nData[i]);
                }
                else if (Plugin_Item.Get_Item_Area(a_nData[i]) == Plugin_Item.E_ITEM_AREA.RANDOM_BOX)
                {
                    long characterUnique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(a_nData[i]);
                    itemTexture.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)characterUnique, eCHAR_IMG_TYPE.SMALL);

                    // 정예병 아이템일 때만 조각 이미지 출력
                    parserStr = string.Format("DT_{0}_Piece_{1}", parserMidFormat, i);
                    UITexture pieceTexture = dataBindContext.Get<UITexture>(parserStr);
                    if (pieceTexture != null)
                    {
                        pieceTexture.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("I_ItemPiece");
                        pieceTexture.gameObject.SetActive(true);
                    }
                }
                else
                {
                    itemTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_nData[i]);
                }
            }

            // 아이템 설명
            if (Plugin_Item.Get_Item_Area(a_nData[i]) == Plugin_Item.E_ITEM_AREA.BATTLE_SUPPORT ||
                Plugin_Item.Get_Item_Area(a_nData[i]) == Plugin_Item.E_ITEM_AREA.CHEAT)
            {
                if (int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(a_nData[i])) > 0)
                {
                    parserStr = string.Format("DT_{0}_ItemOpBG_{1}", parserMidFormat, i);
                    UITexture itemOpBgTexture = dataBindContext.Get<UITexture>(parserStr);
                    if (itemOpBgTexture != null) {
                        itemOpBgTexture.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_BlackBG50");
                        itemOpBgTexture.gameObject.SetActive(true);
                    }

                    parserStr = string.Format("La_{0}_ItemOp_{1}", parserMidFormat, i);
                    UILabel itemOpName = dataBindContext.Get<UILabel>(parserStr);
                    if (itemOpName != null) {
                        string str = NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(a_nData[i]), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(a_nData[i]));
                        str = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), str);

                        itemOpName.text = str;
                        itemOpName.gameObject.SetActive(true);
                    }
                }
            }


            parserStr = string.Format("La_{0}_{1}", parserMidFormat, i);
            UILabel itemName = dataBindContext.Get<UILabel>(parserStr);
            if (itemName != null) {
                itemName.text = a_strText[i];
            }
        }
    }

    /// <summary>
    /// Counts positive item ids anywhere in the array, unlike the challenge layout, which counts
    /// strings up to the first empty one. Two ids use layers 0 and 6, three or four use layer 7,
    /// and five or more use layer 8. Exactly one id falls to the else branch, which fills the layer
    /// 5 single slot from index 0.
    /// </summary>
    public void Set_MailBox_Appending_Get_Message(string[] a_strText, int[] a_nItemUniques)
    {
        int layerMessageCount = 0;
        for (int i = 0; i < a_nItemUniques.Length; ++i)
        {
            if (a_nItemUniques[i] > 0)
            {
                ++layerMessageCount;
            }
        }

        if (layerMessageCount <= 0)
        {
            return;
        }

        base.SetShowLayer(1, false);
        base.SetShowLayer(2, false);
        base.SetShowLayer(3, false);
        base.SetShowLayer(5, false);
        base.SetShowLayer(6, false);
        base.SetShowLayer(7, false);
        base.SetShowLayer(9, false);
        base.SetShowLayer(10, false);
        base.SetShowLayer(11, false);

        if (layerMessageCount == 2)
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(6, true);
            Set_MailBox_Reward_Item_Info("RewardItem", a_strText, a_nItemUniques);
        }
        else if (layerMessageCount > 2 && layerMessageCount < 5)
        {
            base.SetShowLayer(0, false);
            base.SetShowLayer(7, true);
            Set_MailBox_Reward_Item_Info("RewardItemB", a_strText, a_nItemUniques);
        }
        else if (layerMessageCount >= 5)
        {
            base.SetShowLayer(0, false);
            base.SetShowLayer(8, true);
            Set_MailBox_Reward_Item_Info("RewardItemC", a_strText, a_nItemUniques);
        }
        else
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(5, true);
            m_LB_Layer5.text = a_strText[0];
            if (Item_Total_Manager.Get_Instance().Get_Function(a_nItemUniques[0]) == ITEM_FUNCTION_RANDOM_SOLDIER)
            {
                m_DT_Layer5.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_nItemUniques[0]);
            }
            else
            {
                m_DT_Layer5.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_nItemUniques[0]);
            }
        }
    }

    /// <summary>
    /// Clears slots the same way as SetChallengeRewardInfo. The fill loop skips empty strings, so a
    /// gap leaves its slot blank, and there is no random-box or description handling.
    /// </summary>
    private void Set_MailBox_Reward_Item_Info(string parserMidFormat, string[] a_strText, int[] a_nData)
    {
        for (int i = 0; i < a_strText.Length + a_strText.Length % 2; ++i)
        {
            string parserStr = string.Format("DT_{0}_{1}", parserMidFormat, i);
            UITexture itemTexture = dataBindContext.Get<UITexture>(parserStr);
            if (itemTexture != null)
            {
                itemTexture.mainTexture = null;
            }

            parserStr = string.Format("La_{0}_{1}", parserMidFormat, i);
            UILabel itemName = dataBindContext.Get<UILabel>(parserStr);
            if (itemName != null)
            {
                itemName.text = string.Empty;
            }

            // 아이템 설명
            parserStr = string.Format("DT_{0}_ItemOpBG_{1}", parserMidFormat, i);
            UITexture itemOpBgTexture = dataBindContext.Get<UITexture>(parserStr);
            if (itemOpBgTexture != null)
            {
                itemOpBgTexture.mainTexture = null;
                itemOpBgTexture.gameObject.SetActive(false);
            }

            parserStr = string.Format("La_{0}_ItemOp_{1}", parserMidFormat, i);
            UILabel itemOpName = dataBindContext.Get<UILabel>(parserStr);
            if (itemOpName != null)
            {
                itemOpName.text = string.Empty;
                itemOpName.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < a_strText.Length; ++i)
        {
            if (string.IsNullOrEmpty(a_strText[i]))
                continue;

            string parserStr = string.Format("DT_{0}_{1}", parserMidFormat, i);
            UITexture itemTexture = dataBindContext.Get<UITexture>(parserStr);
            if (itemTexture != null)
            {
                if (Item_Total_Manager.Get_Instance().Get_Function(a_nData[i]) == ITEM_FUNCTION_RANDOM_SOLDIER)
                {
                    itemTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_nData[i]);
                }
                else
                {
                    itemTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_nData[i]);
                }
            }

            parserStr = string.Format("La_{0}_{1}", parserMidFormat, i);
            UILabel itemName = dataBindContext.Get<UILabel>(parserStr);
            if (itemName != null)
            {
                itemName.text = a_strText[i];
            }
        }
    }
    
    /// <summary>
    /// Uses layer 1 like Set_Build_Complete, but the caller gives the building kind and level
    /// directly instead of a user building id. A path of "0" leaves the image unchanged.
    /// </summary>
    private void Set_BuildingImage_Msg(string a_strText, int buildKind , int buildLevel)
    {
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(1, true);
            base.SetShowLayer(2, false);
            //.. DISABLE all
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }
        m_laBuildInfo.text = a_strText;
        {
            string pathBundle = string.Empty;            
            string path = Territory_Total_Manager.Get_Instance().Get_Building_128ImagePath(buildKind, buildLevel);
            if (path != "0")
            {
                if (TsPlatform.IsAndroid)
                    pathBundle = string.Format("bundle/{0}_mobile_and.assetbundle", path);
                else
                    pathBundle = string.Format("bundle/{0}_mobile_ios.assetbundle", path);                
                BundleDownload(m_dtBuildIMG, pathBundle);                
            }
        }
    }

    /// <summary>
    /// Shows layer 9 with text "809" from the notify table, whatever a_strText holds, and plays
    /// FAIL_COMMON in addition to the notice sound already played by CheckNotiQueue.
    /// </summary>
    private void SetGoonzuSkillErrorMsg1(string a_strText)
    {
        {
            base.SetShowLayer(0, true);
            //.. DISABLE all
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(8, false);
            base.SetShowLayer(9, true);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }

        string m_strTemp = NrTSingleton<TableText>.Instance.GetTextByNotify("809");
        m_La_Skill_Info.text = m_strTemp;
        NrSound.ImmedatePlay("UI_SFX","ETC","FAIL_COMMON");
    }


    /// <summary>
    /// Shows the same layers, text and sound as SetGoonzuSkillErrorMsg1; only the message type that
    /// selects it differs.
    /// </summary>
    private void SetGoonzuSkillErrorMsg2(string a_strText)
    {
        {
            base.SetShowLayer(0, true);
            //.. DISABLE all
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(8, false);
            base.SetShowLayer(9, true);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }

        string m_strTemp = NrTSingleton<TableText>.Instance.GetTextByNotify("809");
        m_La_Skill_Info.text = m_strTemp;
        NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
    }

    /// <summary>
    /// Also identical to SetGoonzuSkillErrorMsg1 in layers, text and sound.
    /// </summary>
    private void SetGoonzuSkillErrorMsg3(string a_strText)
    {
        {
            base.SetShowLayer(0, true);
            //.. DISABLE all
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(8, false);
            base.SetShowLayer(9, true);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }
        string m_strTemp = NrTSingleton<TableText>.Instance.GetTextByNotify("809");
        m_La_Skill_Info.text = m_strTemp;
        NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
    }

    /// <summary>
    /// Uses layer 1 with a small portrait. a_generalID is looked up as a general, and kind 0 is
    /// passed when no general is found.
    /// </summary>
    private void SetResearchCompleteMessage(string a_strText, long a_generalID)
    {
        {
            base.SetShowLayer(0, true);
            base.SetShowLayer(1, true);
            //.. DISABLE all
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, false);
            base.SetShowLayer(4, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(8, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }

        int nCharKindID = 0;
        NrGeneral pGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_generalID);
        if (pGeneral != null)
        {
            nCharKindID = pGeneral.GetCharKind();
        }

        m_dtBuildIMG.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(nCharKindID);
        m_laBuildInfo.text = a_strText;
    }

    /// <summary>
    /// Same layout and icon choice as SetChallengeRewardMessage(string, int), reached through
    /// eTHIEF_REWARD.
    /// </summary>
    private void SetThiefRewardMessage(string a_strText, int a_nData)
    {
        {
            base.SetShowLayer(0, true);
            //.. DISABLE all
            base.SetShowLayer(1, false);
            base.SetShowLayer(2, false);
            base.SetShowLayer(3, false);
            base.SetShowLayer(5, true);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }
        m_LB_Layer5.text = a_strText;
        if (Item_Total_Manager.Get_Instance().Get_Function(a_nData) == ITEM_FUNCTION_RANDOM_SOLDIER)
        {
            m_DT_Layer5.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(a_nData);
        }
        else
        {
            m_DT_Layer5.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(a_nData);
        }
    }
    #region STATIC_

    /// <summary>
    /// Loads the asset at a_strAssetpath into the given texture through BundleLoadManager, passing
    /// this form along with the request.
    /// </summary>
    public void BundleDownload(UITexture a_dtObject, string a_strAssetpath)
    {
        BundleLoadManager.Load(a_dtObject, a_strAssetpath, this, true);
    }

    /// <summary>
    /// The static entry points get the form from UIMgr.Open and queue the message; when the form
    /// comes back null, nothing is queued. The string overloads drop null or empty text before
    /// opening anything.
    /// </summary>
    public static void SetNotifyMsg(string a_strText)
    {
        if (string.IsNullOrEmpty(a_strText))
        {
            return;
        }

        SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, a_strText);
    }


    /// <summary>
    /// IsChatShow and IsGuildChatShow choose whether the rendered text is also pushed to the normal
    /// chat and the guild chat.
    /// </summary>
    public static void SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE a_eMsgType, string a_strText , bool IsChatShow = true , bool IsGuildChatShow = false )
    {
        if (string.IsNullOrEmpty(a_strText))
        {
            return;
        }

        DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
        if (dlg != null)
        {
            dlg.Set_MessageType(a_eMsgType, a_strText, IsChatShow , IsGuildChatShow );
        }
    }

    public static void SetNotifyMsg(string a_strText, string seDomainKey, string seCategoryKey, string seAudioKey)
    {
        if (string.IsNullOrEmpty(a_strText))
        {
            return;
        }

        SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, a_strText, seDomainKey, seCategoryKey, seAudioKey);
    }

    /// <summary>
    /// The sound keys are stored on the queued entry and used when it is dequeued; all three must
    /// be set to replace the default sound.
    /// </summary>
    public static void SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE a_eMsgType, string a_strText, string seDomainKey, string seCategoryKey, string seAudioKey)
    {
        if (string.IsNullOrEmpty(a_strText))
        {
            return;
        }

        DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
        if (dlg != null)
        {
            dlg.Set_MessageType(a_eMsgType, a_strText, 0, 0, 0, false, seDomainKey, seCategoryKey, seAudioKey);
        }
    }

    /// <summary>
    /// This array overload and the image overload below open the form without any empty-text check.
    /// </summary>
    public static void SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE a_eMsgType, string[] a_strText, int[] a_nItemUniques, int[] a_nItemCount)
    {
        DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
        if (dlg != null)
        {
            dlg.Set_MessageType(a_eMsgType, a_strText, a_nItemUniques, a_nItemCount);
        }
    }

    public static void SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string a_strMessage, eCOMMON_NOTIFY_IMAGE_TYPE _imgType, int a_nData2)
    {
        DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
        if (dlg != null)
        {
            dlg.Set_MessageType(_Type, a_strMessage, _imgType, a_nData2);
        }
    }

    /// <summary>
    /// Passing isAfterInit true renders at once and bypasses the queue, the isShow check and the
    /// notice sound.
    /// </summary>
    public static void SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE _Type, string a_strMessage, int a_nData, int a_nData2, long a_lData,
                                    bool isAfterInit = false, string seDomainKey = "", string seCategoryKey = "", string seAudioKey = "")
    {
        DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
        if (dlg != null)
        {
            dlg.Set_MessageType(_Type, a_strMessage, a_nData, a_nData2, a_lData, isAfterInit, seDomainKey, seCategoryKey, seAudioKey);
        }
    }

    /// <summary>
    /// Queues an eBUILDING_IMAGE_MSG notice, with the building kind in a_nData and the level in
    /// a_nData2 for Set_BuildingImage_Msg.
    /// </summary>
    public static void SetBuildingImgNotifyMsg(string strFmt, int buildingKind, int buildingLv, string seDomainKey = "", string seCategoryKey = "", string seAudioKey = "" , bool isAfterInit = false )
    {        
        DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
        if (dlg != null)
        {
           dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eBUILDING_IMAGE_MSG, strFmt, buildingKind, buildingLv, 0, isAfterInit, seDomainKey, seCategoryKey, seAudioKey);
         
        }
    }

    /// <summary>
    /// Does not use the notify form: it builds a system message for the top of the main UI and
    /// plays MISSION_COMPLETE. A count above 1, such as 3, uses notify text "762" and fills both
    /// TEXT and the formatted NUM. A count of 1, 0 or a negative number uses text "768" with TEXT
    /// only.
    /// </summary>
    public static void UseItemMsg(long useItemKind, int useItemNum)
    {
        string msg = string.Empty;
        string itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(useItemKind);

        if (useItemNum > 1) // 갯수가 1이 넘음
        {
            msg = NrTSingleton<TableText>.Instance.GetText("Notify", "762");

            string useMsg = Plugin_Common.Number_Format(useItemNum);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref msg, msg, "TEXT", itemName, "NUM", useMsg);

        }
        else // 갯수가 1
        {
            msg = NrTSingleton<TableText>.Instance.GetText("Notify", "768");
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref msg, msg, "TEXT", itemName);
        }

        Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.MAIN_TOP);
        NrSound.ImmedatePlay("UI_SFX", "DOMESTIC", "MISSION_COMPLETE");
    }
    /// <summary>
    /// 아이템 또는 영웅 or 건물 이미지 출력을 위한 함수 
    /// </summary>
    /// <param name="msg">출력할 텍스트</param>
    /// <param name="type">0 : 병사 1 : 장수 2 : 아이템</param>
    /// <param name="imageIdx">출력할 이미지의 인덱스 </param>
    /// <param name="imageIdx2">현재는 사용하지 않는 파라메터</param>
    public void UseImgMsg(string msg, int type, int imageIdx, int imageIdx2 = 1)
    {
        {
            // Shows layers 0 and 1 and draws into the building image widget; layers 2, 4 and 8 are
            // left as they are. An unknown type leaves the previous texture.
            base.SetShowLayer(0, true);
            base.SetShowLayer(1, true);
            //.. DISABLE all
            base.SetShowLayer(3, false);
            base.SetShowLayer(5, false);
            base.SetShowLayer(6, false);
            base.SetShowLayer(7, false);
            base.SetShowLayer(9, false);
            base.SetShowLayer(10, false);
            base.SetShowLayer(11, false);
        }

        // type comes from a_nData of the queued entry and imageIdx from a_nData2, as set by the
        // Set_MessageType overload taking eCOMMON_NOTIFY_IMAGE_TYPE.
        switch ((eCOMMON_NOTIFY_IMAGE_TYPE)type)
        {
            case eCOMMON_NOTIFY_IMAGE_TYPE.eSOL_TEXTURE:
                Texture2D tex = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(imageIdx);
                m_dtBuildIMG.mainTexture = tex;
                break;
            case eCOMMON_NOTIFY_IMAGE_TYPE.ePORTRAIT_SMALL:
                tex = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(imageIdx);
                m_dtBuildIMG.mainTexture = tex;
                break;
            case eCOMMON_NOTIFY_IMAGE_TYPE.eITEM_TEXTURE:
                m_dtBuildIMG.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(imageIdx);
                break;
        }

        m_laBuildInfo.text = msg;
    }
#endregion


#region i/o_messagebox

    /// <summary>
    /// The button does not call Close() itself. It only zeroes closeTick, so closing goes through
    /// Update's close step with its scale-down and queue advance.
    /// </summary>
    void OnClick_CloseButton(UITextButton obj)
    {
        // 닫히는 이벤트 Close() 처리
        closeTick = 0;
    }
    /// <summary>
    /// True only when nothing is queued and no notice is opening or on screen.
    /// </summary>
    public bool IsShowEnd()
    {
        if (notiQueue.Count == 0 && !isShow)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The level is stored first. If the form is idle, the level-up dialog opens now and the stored
    /// level is cleared; otherwise OnClose shows it once the notices are done. If the dialog cannot
    /// be opened, the level stays pending for OnClose.
    /// </summary>
    private void SetCharLevelUp_Lv(int level)
    {
        charLevelUp_Lv = level;

        if (IsShowEnd())
        {
            DlgCharLevelup charLevelUpDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgCharLevelup>(G_ID.DLG_CHAR_LEVELUP);
            if (charLevelUpDlg != null)
            {
                charLevelUpDlg.SetData(this.charLevelUp_Lv);
                charLevelUp_Lv = 0;
            }
        }
    }

    /// <summary>
    /// Routes the level-up through the notify form so that it waits behind queued notices. When the
    /// form cannot be opened, the level-up dialog is opened directly.
    /// </summary>
    public static void Show_CharLevelUpDlg(int charLevel)
    {
        DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
        if (dlg != null)
        {
            dlg.SetCharLevelUp_Lv(charLevel);
        } 
        else
        {
            DlgCharLevelup charLevelUpDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DlgCharLevelup>(G_ID.DLG_CHAR_LEVELUP);
            if (charLevelUpDlg != null)
            {
                charLevelUpDlg.SetData(charLevel);
            }
        }
    }
#endregion i/o_messagebox
}
