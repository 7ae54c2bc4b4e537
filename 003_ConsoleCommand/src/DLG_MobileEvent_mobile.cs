/*
 * Runs a timed shake minigame dialog: it shows three talk lines five seconds apart, counts down
 * from 5 to 0, then fills a gauge while the device is shaken, and finally reports the elapsed play
 * time to the server. Update advances the eEVENT_STEP state machine once per frame. The field
 * Count is shared: it holds the countdown digit first and the shake score from 0 to MAX_COUNT
 * after that. Images for the three stages come from asset bundles, either at once or through
 * _OnImageProcess. A background track started by OnAudioDownload replaces the game BGM and mutes
 * ambient and environment audio until OnClose restores them.
 */
using System.Collections.Generic;
using UnityForms;
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;
using System;



public class DLG_MobileEvent_mobile : EzForm
{
    private UnityForms.Label m_lbTalk;
    private UnityForms.DrawTexture m_txImg;
    private UnityForms.DrawTexture m_txGague;

    private UnityForms.DrawTexture m_txCount;
    private UnityForms.DrawTexture m_txCount2;
    private UnityForms.Box m_bxCount;

    private List<string> m_Comment = new List<string>();
    /// <summary>
    /// Shared timestamp base for the TALK, COUNT and GAME_END timers; each step compares Time.time
    /// against it and then resets it.
    /// </summary>
    private float m_fUIOpen = 0.0f;

    private float m_fStartTime = 0.0f;
    private float m_SpendTime = 0.0f;

    private float m_fGague = 0.0f;
    /// <summary>
    /// Holds the countdown value (5 down to -1) during COUNT, then the shake score, clamped to
    /// MAX_COUNT, during GAME_PLAYING and GAME_END.
    /// </summary>
    private float Count = 0.0f;
    /// <summary>
    /// Gauge width at 100%, read from the layout in SetComponent; the gauge is resized to m_fGague
    /// times this value.
    /// </summary>
    private float m_fMaxGagueWidth;
    private int m_iEventIdx;

    private const float MAX_COUNT = 1000f;
    private const int TALK_MAX = 3;

    /// <summary>
    /// Next index into m_Comment: 0–2 are the timed talk lines, 3 is shown when the countdown
    /// starts and 4 at the end, so m_Comment must hold at least five entries.
    /// </summary>
    private int CommentCNT = 0;
    /// <summary>
    /// Makes the GAME_END setup run once; the GAME_END case still executes every frame for its send
    /// timer.
    /// </summary>
    private bool m_bEventEnd = false;

    public enum eEVENT_STEP
    {
        TALK = 0,
        COUNT ,
        GAME_START,
        GAME_PLAYING,
        GAME_END,
        GAME_CLOSE,
    }

    // 각족 텍스쳐
    enum eEVENT_TEXTURE
    {
        mobile_event1_mobile = 0,
        mobile_event2_mobile = 1,
        mobile_event3_mobile = 2,
    }
    /// <summary>
    /// Current stage; only Update changes it, and getStep exposes it.
    /// </summary>
    private eEVENT_STEP mStep = eEVENT_STEP.TALK;

    // 사운드 관련 
    private Dictionary<string, UnityEngine.Texture2D> m_TextureList = new Dictionary<string, Texture2D>();
    private Dictionary<string, bool> m_PlaySound = new Dictionary<string, bool>();
    /// <summary>
    /// Keys are percent thresholds; a value becomes true once that vibration has fired, so each
    /// threshold vibrates at most once.
    /// </summary>
    private Dictionary<int, bool> m_Vibrator = new Dictionary<int, bool>();
    private GameObject audioGameObject;
    private float fadeTimeBGM = 1.0f;
    private bool backupMuteAmbience;
    private bool backupMuteEnvironment;
    private TsAudioBGM backupBGM;

    /// <summary>
    /// Loads the layout, starts the three bundle texture requests (some may complete later through
    /// _OnImageProcess), fills the vibration table and sets Count to 5 as the first countdown
    /// digit.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._3D, ref form, "Mobile_Event/DLG_MobileEvent_mobile", G_ID.DLG_MOBILEEVENT, true);

        Draggable = false;
        AlwaysUpdate = true;
        SetScreenCenter();

        SetEventTexture();

        // 진동 설정
        SetVibrator();

        Count = 5;

    }

    public override void SetComponent()
    {
        m_lbTalk = GetControl("Label_Talk") as UnityForms.Label;
        m_txImg = GetControl("DrawTexture_DrawTexture19") as UnityForms.DrawTexture;
        m_txGague = GetControl("DrawTexture_gauge") as UnityForms.DrawTexture;
        // The gauge's layout width at this point is taken as full; later SetSize calls would
        // change GetSize, so it must be read before any resizing.
        m_fMaxGagueWidth = m_txGague.GetSize().x;

        m_txCount = GetControl("DrawTexture_Count") as UnityForms.DrawTexture;
        m_txCount2 = GetControl("DrawTexture_Count2") as UnityForms.DrawTexture;
        m_bxCount = GetControl("Box_Box5") as UnityForms.Box;

        // Layers 1 and 2 stay hidden during TALK; layer 2 is shown when the countdown begins and
        // layer 1 when shaking begins.
        SetShowLayer(1, false);
        SetShowLayer(2, false);

        // Five lines are loaded here; Update uses all five, so removing one would make
        // m_Comment[CommentCNT++] run out of range.
        m_Comment.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("2642"));
        m_Comment.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("2643"));
        m_Comment.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("2644"));
        m_Comment.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("2645"));
        m_Comment.Add(NrTSingleton<TableText>.Instance.GetTextByInterface("2646"));

        SetSound();

        // The START clip is handled by OnAudioDownload, which plays it as looping BGM instead of a
        // one-shot effect.
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "START", true, OnAudioDownload);

        // Covers a first image that was already loaded when SetEventTexture ran; an image that
        // arrives later is applied in _OnImageProcess.
        if (m_TextureList.Count != 0)
        {
            if(m_TextureList.ContainsKey(eEVENT_TEXTURE.mobile_event1_mobile.ToString()) && m_TextureList[eEVENT_TEXTURE.mobile_event1_mobile.ToString()] != null)
            {
                m_txImg.SetTexture(m_TextureList[eEVENT_TEXTURE.mobile_event1_mobile.ToString()]);
            }
        }
    }

    #region Update
    /// <summary>
    /// Each case reads and resets its own timer, so a stage transition takes effect on the next
    /// frame.
    /// </summary>
    public override void Update()
    {
        base.Update();

        switch (mStep)
        {
            case eEVENT_STEP.TALK:
                {
                    // Because m_fUIOpen starts at 0, the first line appears as soon as Time.time
                    // passes 5, which is immediately if the game has been running longer than
                    // that.
                    if (Time.time > m_fUIOpen + 5.0f)
                    {
                        // Shows comments 0, 1 and 2 five seconds apart; on the fourth timeout
                        // CommentCNT is 3 and the else branch starts the countdown.
                        if (TALK_MAX > CommentCNT)
                        {
                            if (CommentCNT == 0)
                            {
                                TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "NOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
                            }

                            m_fUIOpen = Time.time;                            
                            m_lbTalk.SetText(m_Comment[CommentCNT++]);
                        }
                        else
                        {

                            // m_fUIOpen is not reset here, so the first COUNT tick fires on the
                            // next frame.
                            mStep = eEVENT_STEP.COUNT;
                            m_lbTalk.SetText(NrTSingleton<CTextParser>.Instance.GetTextColor("1404") + m_Comment[CommentCNT++]);
                            SetShowLayer(2, true);
                        }
                    }

                }
                break;

            case eEVENT_STEP.COUNT:
                {
                    // Draws one digit per second: with Count 5 the tens texture gets 0 and the
                    // ones texture gets 5, then Count drops to 4.
                    if (Time.time > m_fUIOpen + 1.0f)
                    {
                        m_fUIOpen = Time.time;

                        // The integer cast happens before the division, so the tens digit is a
                        // whole number; Count % 10 on a float whole number also prints without a
                        // fraction.
                        m_txCount.SetTexture("Bat_I_Damage10" + (int)Count / 10);
                        m_txCount2.SetTexture("Bat_I_Damage10" + Count % 10);

                        TsAudioManager.Container.RequestAudioClip("UI_SFX", "SB", "COUNT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

                        Count--;
                    }

                    // Checked every frame after the decrement, so the tick that draws 0 sets Count
                    // to -1 and switches stage in the same frame.
                    if (Count < 0)
                    {
                        mStep = eEVENT_STEP.GAME_START;
                        Count = 0;
                        SetShowLayer(1, true);
                        SetShowLayer(2, false);
                        // m_fGague is still 0 here, so the gauge starts at zero width.
                        m_txGague.SetSize((m_fGague * m_fMaxGagueWidth), m_txGague.GetSize().y);
                    }
                }
                break;

            case eEVENT_STEP.GAME_START:
                {
                    // Lasts a single frame and only records the start time used to compute
                    // m_SpendTime.
                    SendEventStart();
                    mStep = eEVENT_STEP.GAME_PLAYING;
                }
                break;

            case eEVENT_STEP.GAME_PLAYING:
                {
                    m_lbTalk.Visible = false;

                    // The threshold is tested every frame, not per shake, so one vigorous motion
                    // spanning several frames adds 5 for each frame. Reaching 1000 takes 200 such
                    // frames.
                    if (Input.acceleration.magnitude > 1.7f)
                    {
                        Count += 5;
                        if (m_TextureList.ContainsKey(eEVENT_TEXTURE.mobile_event2_mobile.ToString()))
                            m_txImg.SetTexture(m_TextureList[eEVENT_TEXTURE.mobile_event2_mobile.ToString()]);
                    }

                    // Clamping to MAX_COUNT keeps the gauge fraction at or below 1.0.
                    if (Count >= MAX_COUNT)
                    {
                        mStep = eEVENT_STEP.GAME_END;
                        m_fUIOpen = Time.time;
                        // Play time runs from the GAME_START frame to the frame the score reaches
                        // MAX_COUNT.
                        m_SpendTime = Time.time - m_fStartTime;
                        Count = MAX_COUNT;
                    }

                    // Example: Count 350 gives m_fGague 0.35, a gauge at 35% of the full width and
                    // the text "35%".
                    m_fGague = Count / MAX_COUNT;
                    float iPercent = m_fGague * 100.0f;

                    m_txGague.SetSize((m_fGague * m_fMaxGagueWidth), m_txGague.GetSize().y);
                    m_bxCount.SetText(string.Format("{0}%", iPercent.ToString("#0")));

                    // Each step adds at most 0.5%, so thresholds are crossed one at a time.
                    SoundCheck(iPercent);

                    VibratorCheck(iPercent);
                }
                break;

            case eEVENT_STEP.GAME_END:
                {
                    // Shows the final image and comment 4; this needs CommentCNT to be 4, which
                    // holds only after TALK ran to completion.
                    if (!m_bEventEnd)
                    {
                        if (m_TextureList.ContainsKey(eEVENT_TEXTURE.mobile_event3_mobile.ToString()))
                            m_txImg.SetTexture(m_TextureList[eEVENT_TEXTURE.mobile_event3_mobile.ToString()]);
                        m_lbTalk.Visible = true;

                        SetShowLayer(1, false);
                        SetShowLayer(2, false);
                        Count = MAX_COUNT;
                        m_lbTalk.SetText(NrTSingleton<CTextParser>.Instance.GetTextColor("1002") + m_Comment[CommentCNT++]);
                        m_bEventEnd = true;
                    }

                    // Five seconds after the score reached the maximum, the end request is sent.
                    if (Time.time > m_fUIOpen + 5.0f)
                    {
                        // Moves the timer base 60 seconds ahead so the request is not sent every
                        // frame; if the dialog is still in GAME_END 65 seconds later, it is sent
                        // again.
                        m_fUIOpen = Time.time + 60.0f;
                        SendEventEnd();
                    }
                }
                break;
        }
    }
    #endregion

    #region 메시지 송신
    /// <summary>
    /// Reports the event index set by SetEventIndex (0 if that was never called) and the play time.
    /// </summary>
    private void SendEventEnd()
    {
        GS_MOBILEEVENT_END_REQ kPacket = new GS_MOBILEEVENT_END_REQ();
        kPacket.i32EventIndex = m_iEventIdx;
        // The cast drops the fraction, so 12.9 seconds is sent as 12.
        kPacket.i16PlayTime_Sec = (short)m_SpendTime;
        PROTOCOL.SendPacket.GetInstance().SendObject(147, kPacket);
    }

    /// <summary>
    /// Only records the start time; no packet is sent at the start.
    /// </summary>
    private void SendEventStart()
    {
        m_fStartTime = Time.time;
    }

    #endregion

    #region 텍스쳐 세팅
    // 번들로 부터 각 이미지를 세팅한다.
    private void SetEventTexture()
    {
        // Each name is turned into a platform-specific bundle path under the same folder; a
        // texture that is already loaded is stored here, otherwise _OnImageProcess stores it on
        // arrival.
        System.Text.StringBuilder mStringBuilder = new System.Text.StringBuilder();
        mStringBuilder.Append("bundle/mobileevent/");
        mStringBuilder.Append(TsPlatform.ConvertToMobileFileName(eEVENT_TEXTURE.mobile_event1_mobile.ToString()));
        Texture2D mImageBundle1 = RequestDownload(mStringBuilder.ToString(), _OnImageProcess, eEVENT_TEXTURE.mobile_event1_mobile.ToString());	// 로딩중

        if (null != mImageBundle1)
        {
            m_TextureList.Add(eEVENT_TEXTURE.mobile_event1_mobile.ToString(),  mImageBundle1);
        }

        // Swaps the previous name for the next one inside the built path. This depends on
        // ConvertToMobileFileName leaving the enum name text intact; if no match is found, Replace
        // changes nothing and the same path is requested again.
        mStringBuilder.Replace(eEVENT_TEXTURE.mobile_event1_mobile.ToString(), eEVENT_TEXTURE.mobile_event2_mobile.ToString());
        Texture2D mImageBundle2 = RequestDownload(mStringBuilder.ToString(), _OnImageProcess, eEVENT_TEXTURE.mobile_event2_mobile.ToString());	// 로딩중

        if (null != mImageBundle2)
        {
            m_TextureList.Add(eEVENT_TEXTURE.mobile_event2_mobile.ToString(), mImageBundle2);
        }

        mStringBuilder.Replace(eEVENT_TEXTURE.mobile_event2_mobile.ToString(), eEVENT_TEXTURE.mobile_event3_mobile.ToString());
        Texture2D mImageBundle3 = RequestDownload(mStringBuilder.ToString(), _OnImageProcess, eEVENT_TEXTURE.mobile_event3_mobile.ToString());	// 로딩중
        if (null != mImageBundle3)
        {
            m_TextureList.Add(eEVENT_TEXTURE.mobile_event3_mobile.ToString(), mImageBundle3);
        }
    }

    // 번들 다운로드.
    public UnityEngine.Texture2D RequestDownload(string strAssetPath, TsBundle.PostProcPerItem callbackDelegate, object obj)
    {
        UnityEngine.Texture2D kTexture2D = null;
        TsBundle.WWWItem wItem = null;
        // The asset extension is appended here, so callers pass the path without it.
        wItem = TsBundle.Holder.TryGetOrCreateBundle(strAssetPath + TsBundle.Option.extAsset);

        if (null != wItem)
        {
            // A download and callback are set up only when the bundle was canceled or is not
            // accessible; a usable bundle gets no callback.
            if (wItem.isCanceled || !wItem.canAccessAssetBundle)
            {
                wItem.SetItemType(TsBundle.ItemType.ETC);
                wItem.SetCallback(callbackDelegate, obj);
                TsImmortal.bundleService.RequestDownloadCoroutine(wItem, TsBundle.DownGroup.NORMAL);
            }
        }

        // A null result means the texture is not available yet, not that loading failed; the
        // caller must rely on the callback.
        if (wItem == null || wItem.mainAsset == null)
        {
            return null;
        }
        else
        {
            kTexture2D = wItem.mainAsset as UnityEngine.Texture2D;
        }

        return kTexture2D;
    }

    // 번들 다운로드시 처리하는 부분.
    private void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
    {
        // The obj passed to RequestDownload is the enum name, so it becomes the key that Update
        // and SetComponent look up.
        if (null != wItem && wItem.canAccessAssetBundle)
        {
            UnityEngine.Texture2D kTexture2D = wItem.mainAsset as Texture2D;
            string strName = obj as string;
            m_TextureList.Add(strName, kTexture2D);

            // The first image is applied immediately, because SetComponent may already have run
            // and found nothing in the list.
            if (strName == eEVENT_TEXTURE.mobile_event1_mobile.ToString())
            {
                m_txImg.SetTexture(kTexture2D);
            }
        }

        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
    }
    #endregion

    /// <summary>
    /// Returns the current step for code outside this dialog.
    /// </summary>
    public eEVENT_STEP getStep()
    {
        return mStep;
    }

    /// <summary>
    /// Must be called before the end request is sent for the packet to carry the intended index.
    /// </summary>
    public void SetEventIndex(int eventidx)
    {
        m_iEventIdx = eventidx;
    }

    #region Squid Funch
    /// <summary>
    /// Keys that SoundCheck reads must be present here, or its indexer throws KeyNotFoundException.
    /// </summary>
    private void SetSound()
    {
        m_PlaySound.Add("COMPLETE", false);
        m_PlaySound.Add("NOSE",     false);
        m_PlaySound.Add("WAKE",     false);
        m_PlaySound.Add("WAKE-10", false);      // 10%
        m_PlaySound.Add("WAKE-20", false);      // 20%
        m_PlaySound.Add("WAKE-30", false);      // 30%     
        m_PlaySound.Add("WAKE-50", false);      // 50%
        m_PlaySound.Add("WAKE-60", false);      // 60%        
        m_PlaySound.Add("WAKE-80", false);      // 80%      
    }

    /// <summary>
    /// The else-if chain plays at most one clip per call and tries the highest threshold first. At
    /// 100% the WAKE branch is reached only when every WAKE-n flag is already set, and this method
    /// is called only during GAME_PLAYING.
    /// </summary>
    private void SoundCheck(float fPercent)
    {
        if (fPercent > 80.0f && !m_PlaySound["WAKE-80"])
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "WAKE-80", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            m_PlaySound["WAKE-80"] = true;
        }
        else if (fPercent > 60.0f && !m_PlaySound["WAKE-60"])
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "WAKE-60", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            m_PlaySound["WAKE-60"] = true;
        }
        else if (fPercent > 50.0f && !m_PlaySound["WAKE-50"])
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "WAKE-50", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            m_PlaySound["WAKE-50"] = true;
        }
        else if (fPercent > 30.0f && !m_PlaySound["WAKE-30"])
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "WAKE-30", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            m_PlaySound["WAKE-30"] = true;
        }
        else if (fPercent > 20.0f && !m_PlaySound["WAKE-20"])
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "WAKE-20", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            m_PlaySound["WAKE-20"] = true;
        }
        else if (fPercent > 10.0f && !m_PlaySound["WAKE-10"])
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "WAKE-10", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            m_PlaySound["WAKE-10"] = true;
        }
        else if (fPercent >= 100.0f && !m_PlaySound["WAKE"])
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "JANGBI-MOTION", "WAKE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            m_PlaySound["WAKE"] = true;
        }
    }

    // 오디오 다운로드
    public void OnAudioDownload(TsBundle.IDownloadedItem wItem, object obj)
    {
        // The clip can arrive after the dialog has been closed, and the BGM swap must not happen
        // then.
        if (this.IsDestroy())
        {
            return;
        }

        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
        else
        {
            // The request object carries the base audio settings used to build the player object.
            TsAudio.RequestData reqData = obj as TsAudio.RequestData;
            AudioClip clip = wItem.mainAsset as AudioClip;
            audioGameObject = TsAudioCreator.CreateGameObjectWithAudio("_Audio: GENERAL_LIST", reqData.baseData, clip, true, false);

            if (audioGameObject != null)
            {
                // The current BGM is kept so that _CloseSound can play it again;
                // SaveCurrentBGMPlayTime stores its position.
                backupBGM = TsAudioBGM.CurrentBGM;

                if (null != backupBGM)
                {
                    backupBGM.FadeOut();
                }

                TsAudioBGM.SaveCurrentBGMPlayTime();

                TsAudioAdapterBGM adapter = audioGameObject.GetComponent<TsAudioAdapter>() as TsAudioAdapterBGM;

                if (adapter != null)
                {
                    TsAudioBGM bgm = adapter.GetAudioEx() as TsAudioBGM;
                    bgm.FadeTime = fadeTimeBGM;
                    bgm.LoopIntervalTime = 0.0f;
                    bgm.UseUnityLoop = true;
                    adapter.Play();
                }

                // The previous mute states are saved before muting, so closing restores what the
                // player had instead of forcing audio on.
                backupMuteAmbience = TsAudio.IsMuteAudioType(EAudioType.AMBIENT);
                TsAudio.SetMuteAudioType(EAudioType.AMBIENT, true);
                backupMuteEnvironment = TsAudio.IsMuteAudioType(EAudioType.ENVIRONMENT);
                TsAudio.SetMuteAudioType(EAudioType.ENVIRONMENT, true);
            }

            // The clip has been handed to the new audio object, so the downloaded bundle may be
            // released right away.
            wItem.unloadImmediate = true;
        }
    }

    /// <summary>
    /// Undoes OnAudioDownload; if the clip never arrived, audioGameObject is null and nothing was
    /// changed, so there is nothing to restore.
    /// </summary>
    private void _CloseSound()
    {
        if (audioGameObject == null)
        {
            return;
        }

        TsAudioAdapter adapter = audioGameObject.GetComponent<TsAudioAdapter>();

        if (adapter != null)
        {
            TsAudioBGM audio = adapter.GetAudioEx() as TsAudioBGM;

            if (audio != null)
            {
                audio.FadeOut();
            }
        }

        // The extra 0.2 seconds beyond fadeTimeBGM lets the fade-out finish before the object is
        // destroyed.
        UnityEngine.GameObject.Destroy(audioGameObject, fadeTimeBGM + 0.2f);
        TsAudio.SetMuteAudioType(EAudioType.AMBIENT, backupMuteAmbience);
        TsAudio.SetMuteAudioType(EAudioType.ENVIRONMENT, backupMuteEnvironment);

        if (backupBGM != null)
        {
            backupBGM.Play();
        }
    }

    // 10%,..,90% 시에 진동이 울립니다.
    private void SetVibrator()
    {
        // Keys that VibratorCheck reads must exist here, or its indexer throws.
        m_Vibrator.Add(10, false);
        m_Vibrator.Add(20, false);
        m_Vibrator.Add(30, false);
        m_Vibrator.Add(40, false);
        m_Vibrator.Add(50, false);
        m_Vibrator.Add(60, false);
        m_Vibrator.Add(70, false);
        m_Vibrator.Add(80, false);
        m_Vibrator.Add(90, false);
        m_Vibrator.Add(100, false);
    }

    /// <summary>
    /// Unlike SoundCheck, these checks are independent ifs, so every threshold crossed in one call
    /// vibrates; each test is strictly greater than, so exactly 10% does not trigger the 10 entry.
    /// </summary>
    private void VibratorCheck(float fPercent)
    {
        if (fPercent > 10.0f && !m_Vibrator[10])
        {
            Handheld.Vibrate();
            m_Vibrator[10] = true;
        }

        if (fPercent > 20.0f && !m_Vibrator[20])
        {
            Handheld.Vibrate();
            m_Vibrator[20] = true;
        }

        if (fPercent > 30.0f && !m_Vibrator[30])
        {
            Handheld.Vibrate();
            m_Vibrator[30] = true;
        }

        if (fPercent > 40.0f && !m_Vibrator[40])
        {
            Handheld.Vibrate();
            m_Vibrator[40] = true;
        }

        if (fPercent > 50.0f && !m_Vibrator[50])
        {
            Handheld.Vibrate();
            m_Vibrator[50] = true;
        }

        if (fPercent > 60.0f && !m_Vibrator[60])
        {
            Handheld.Vibrate();
            m_Vibrator[60] = true;
        }

        if (fPercent > 70.0f && !m_Vibrator[70])
        {
            Handheld.Vibrate();
            m_Vibrator[70] = true;
        }

        if (fPercent > 80.0f && !m_Vibrator[80])
        {
            Handheld.Vibrate();
            m_Vibrator[80] = true;
        }

        if (fPercent > 90.0f && !m_Vibrator[90])
        {
            Handheld.Vibrate();
            m_Vibrator[90] = true;
        }

        if (fPercent > 100.0f && !m_Vibrator[100])
        {
            Handheld.Vibrate();
            m_Vibrator[100] = true;
        }
    }

    #endregion

    /// <summary>
    /// Restores the BGM and mute settings when the dialog closes, at any stage.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        _CloseSound();
    }

}
