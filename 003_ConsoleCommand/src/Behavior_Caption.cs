/*
 * Shows a caption dialog for a character kind, can play a voice clip, and keeps the behavior
 * running until the talk time has passed. Init builds a focus background if requested, then calls
 * OnEventAudioClip with no download. That call records the start time and opens the dialog. When
 * it is called with a finished download, it also plays the clip and replaces m_TalkSecond with the
 * clip length. Excute compares elapsed time with m_TalkSecond on each call and closes the dialog
 * once it is reached.
 */
using System;
using PROTOCOL;
using PROTOCOL.GAME;
using TsBundle;

public class Behavior_Caption : EventTriggerItem_Behavior
{
    public int m_CharKind = 0;
    public bool m_ShowBlackBG = true;
    public string m_TalkKey = string.Empty;
    /// <summary>
    /// Display time in seconds. A loaded voice clip overwrites it with the clip length, and 0 makes
    /// Excute finish at once.
    /// </summary>
    public float m_TalkSecond = 3f;
    public bool useFocus = false;
    public int focusStartX = 0;
    public int focusStartY = 0;
    public int focusWidth = 0;
    public int focusHeight = 0;

    CaptionDlg captionDLG = null;
    UnityEngine.Texture2D focusBlackBG = null;

    public Behavior_Caption()
    {
        
    }

    public override void Init()
    {
        if (useFocus == true)
        {
            // Built here so ShowCaption can apply it. If it comes back null, ShowCaption uses the
            // plain black background when m_ShowBlackBG is set.
            focusBlackBG = BlackFocusBackgroundFactory.GetBlackBackground(new UnityEngine.Rect((float)focusStartX, (float)focusStartY, (float)focusWidth, (float)focusHeight));
        }

        // Passing nulls skips all audio handling and goes straight to starting the timer and
        // showing the caption.
        OnEventAudioClip(null, null);
    }

    public void OnEventAudioClip(TsBundle.IDownloadedItem wItem, object obj)
    {
        // A null or cancelled download plays nothing, but the timer still starts and the caption
        // is still shown.
        if (wItem != null && !wItem.isCanceled)
        {
            TsAudio.RequestData rd = obj as TsAudio.RequestData;

            TsAudio audio = TsAudioCreator.Create(rd.baseData);

            if (audio != null)
            {
                if (wItem.mainAsset == null)
                {
                	TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
                }
                else
                {
                    audio.RefAudioClip = (wItem.mainAsset as UnityEngine.AudioClip);
                    wItem.unloadImmediate = true;  // 물리적으로 릴리즈 시키기

                    // Ties the caption's time to the voice clip, e.g. a 4.2-second clip replaces
                    // the default 3 seconds.
                    m_TalkSecond = audio.RefAudioClip.length;
                }

                audio.PlayClipAtPoint(UnityEngine.Vector3.zero);
            }
            else
            {
                // When no audio object can be created, a common speech-bubble sound is requested
                // instead.
                TsAudioManager.Container.RequestAudioClip(
                    "TRIGGER", "COMMON", "Trigger_SpeechBubble", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
        }

        _StartTime = UnityEngine.Time.time;

        ShowCaption();
    }

    public override bool Excute()
    {
        m_Excute = true;

        // A start time of 0 means timing has not begun, so the behavior keeps running unless the
        // talk time itself is 0.
        if (_StartTime != 0.0f &&
            m_TalkSecond != 0.0f)
        {
            // Example: started at 10.0 with m_TalkSecond 3, the dialog closes on the first call at
            // time 13.0 or later.
            if (System.Math.Abs(_StartTime - UnityEngine.Time.time) >= m_TalkSecond)
            {
                captionDLG.Close();
                return false;
            }

        }
        else if (m_TalkSecond == 0.0f)
        {
            return false;
        }

        return true;
    }

    public override bool IsPopNext()
    {
        return true;
    }
    public override string GetComment()
    {
        return string.Format("{0} 캐릭터가 {1} 대사를 {2}초 동안 출력한다.",
           m_CharKind, m_TalkKey, m_TalkSecond.ToString());
    }

    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return Behavior._BEHAVIORTYPE.OBJECT;
    }

    public override bool IsVaildValue()
    {
        if (string.IsNullOrEmpty(m_TalkKey) == true ||
            m_TalkSecond < 0.0f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Set from Time.time in OnEventAudioClip; it stays 0 until then.
    /// </summary>
    protected float _StartTime;

    public void ShowCaption()
    {
        captionDLG = UIMgr.Instance.Open<CaptionDlg>(G_ID.CAPTION_DLG, string.Empty);

        captionDLG.SetName(m_CharKind);
        captionDLG.SetSubName(m_CharKind);
        captionDLG.SetPortrait(m_CharKind);

        // While a focus restriction is active, the close button is shown only if it is the focus
        // target itself.
        if (UIManager.instance.FocusUIInfo != null)
        {
            if (UIManager.instance.FocusUIInfo.IsActive() == true)
            {
                UITextButton uiButton = captionDLG.GetControl<UITextButton>("BT_Close");
                if (uiButton != null)
                {
                    if (UIManager.instance.FocusUIInfo.targetObjName.Equals("BT_Close") == false)
                    {   // 닫기 버튼은 비활성
                        uiButton.gameObject.SetActive(false);
                    }
                    else
                    {   // 닫기 버튼은 활성
                        uiButton.gameObject.SetActive(true);
                    }
                }
            }
        }

        // The stripped text is written back into m_TalkKey, so GetComment and later runs also see
        // it without line breaks.
        m_TalkKey = m_TalkKey.Replace("\r", string.Empty);
        m_TalkKey = m_TalkKey.Replace("\n", string.Empty);

        captionDLG.SetTalk(m_TalkKey);

        captionDLG.ShowBlackBG(m_ShowBlackBG);

        // A focus background takes precedence over the plain black background.
        if(useFocus == true && focusBlackBG != null)
        {
            captionDLG.SetBlackBGFocus(focusBlackBG);
        }
        else if (m_ShowBlackBG == true)
        {            
            captionDLG.UseOriginalBlackBG();
        }
    }
}
