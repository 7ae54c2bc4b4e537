/*
 * Runs an item-synthesis dialog with three item frames (sacrifice, equip, result), a start button,
 * a cancel button and a blue progress gauge. SetItemData clears the frames and clones the given
 * item as the material only when its rank is zero or below. SetRankData then stores the two rank
 * values from the server reply, and only when both are positive, ShowImage draws that material in
 * the sacrifice frame. While m_StartTime is nonzero, Update grows the gauge over m_Duration
 * seconds and goes idle one frame after it fills. Hovering an item frame opens a tooltip, moving
 * off closes it, and closing the dialog stops any progress sound.
 */
using System;
using UnityEngine;
using UnityForms;
using System.Text;
using PROTOCOL;
using PROTOCOL.GAME;
using TsBundle;

public class DLG_SyntheticItem : EzForm
{
    /// <summary>
    /// Seconds the gauge takes to go from empty to full.
    /// </summary>
    private const float m_Duration = 5.0f;

    private Button m_btnStart;
    private Button m_btnCancle;
    private Box m_BoxGuage;

    /// <summary>
    /// Indexed by eTYPE_FRAME, so it holds END (three) frames.
    /// </summary>
    private ItemControl[] m_stItem;

    private bool m_bEnd;
    private float m_StartTime;

    private Plugin_Item.GameItem m_MaterialItem = new Plugin_Item.GameItem();
    private short m_i16IncreaseRank;
    private short m_i16LimitRankValue;

    private enum eTYPE_FRAME : short
    {
        SACRIFICE = 0,
        EQUIP,
        RESULT,
        END,
    }

    private TsAudio m_progressAudio;

    // 오브젝트 생성해서 컨트롤러 부착
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "SyntheticItem/DLG_syntheticItem_mobile", G_ID.DLG_SYNTHETIC_ITEM, false);
    }

    public override void SetComponent()
    {
        m_btnStart = GetControl("Button_start") as Button;
        m_btnStart.Click = Event_Start;

        m_btnCancle = GetControl("Button_cancle") as Button;
        m_btnCancle.Click = Event_Cancle;

        m_BoxGuage = GetControl("Box_GaugeBlue") as Box;

        StringBuilder temp = new StringBuilder();
        // The image controls are looked up as ImageView_Item1 to ImageView_Item3, so frame index i
        // uses the name with suffix i + 1.
        m_stItem = new ItemControl[(int)eTYPE_FRAME.END];
        for (short i = 0; i < (short)eTYPE_FRAME.END; ++i)
        {
            temp.Length = 0;
            temp.Append("ImageView_Item");
            temp.Append(i + 1);
            m_stItem[i] = new ItemControl();
            m_stItem[i].ItemImage = GetControl(temp.ToString()) as ImageView;

            // Only the result frame uses a 50-pixel cell; the sacrifice and equip frames use 52.
            if (i == (int)eTYPE_FRAME.RESULT)
                m_stItem[i].ItemImage.SetImageView(1, 1, 50, 50, 1, 1, (int)m_stItem[i].ItemImage.GetSize().y); // 합성 결과 프레임 Size 
            else
                m_stItem[i].ItemImage.SetImageView(1, 1, 52, 52, 1, 1, (int)m_stItem[i].ItemImage.GetSize().y); // 소모 재료, 강화 장비 Frame Size
            
            m_stItem[i].ItemImage.AddMouseOverDelegate(ItemImageMouseOver);
            m_stItem[i].ItemImage.AddMouseOutDelegate(ItemImageMouseOut);
            m_stItem[i].ItemImage.line = false;
            m_stItem[i].ItemImage.ListDrag = false;
            m_stItem[i].ItemImage.IsDraggable = false;
            m_stItem[i].ItemImage.clipContents = false;
            // 합성 결과 icon Animation이 부착된 자식 collider를 포함한 부모 영역이 clip 영역에 잡혀 수정
            m_stItem[i].ItemImage.clipWhenMoving = true;
            m_stItem[i].ItemImage.Clear();

            BoxCollider bc = m_stItem[i].ItemImage.GetComponent<BoxCollider>();
            // The collider is removed from each of the three frames after the hover delegates have
            // been attached.
            UnityEngine.Object.Destroy(bc);
        }

        // The labels are not bound in frame order: the sacrifice frame writes its name to
        // Label_limitenhance and the equip frame writes to Label_sacrificeitem.
        m_stItem[(int)eTYPE_FRAME.SACRIFICE].ItemName = GetControl("Label_limitenhance") as Label;
        m_stItem[(int)eTYPE_FRAME.EQUIP].ItemName = GetControl("Label_sacrificeitem") as Label;
        m_stItem[(int)eTYPE_FRAME.RESULT].ItemName = GetControl("Label_ItemPreviewName") as Label;
    }

    public override void InitData()
    {
        Init();

        for (int i = 0; i < (int)eTYPE_FRAME.END; ++i)
        {
            m_stItem[i].ItemImage.Clear();
            m_stItem[i].ItemName.Clear();
        }
    }

    public void Init()
    {
        // A start time of zero is the idle state, which makes Update return at once.
        m_StartTime = 0;
        m_bEnd = false;

        m_BoxGuage.SetSize(0, 0);
    }

    public void SetLocation()
    {
        ShowBlackBG();
        SetScreenCenter();
    }

    public override void Update()
    {
        if (m_StartTime == 0)
            return;

        // SetProgress sets m_bEnd when the gauge reaches 100%, so the timer stops one frame later
        // and the gauge stays at its last width.
        if (m_bEnd == true)
        {
            m_StartTime = 0;
            m_bEnd = false;

            return;
        }

        // Real time is used, so the gauge keeps moving even when game time is scaled or paused.
        float timer = Time.realtimeSinceStartup - m_StartTime;

        SetProgress(timer);
    }

    public void SetItemData(Plugin_Item.GameItem data)
    {
        InitData();

        if (data != null)
        {
            // A ranked item is turned away only after InitData has already cleared the frames, and
            // m_MaterialItem keeps whatever item it held before.
            if (data.m_shRank > 0)
                return;

            m_MaterialItem = data.Get_Clone();
        }
        
    }

    public void SetRankData(GS_SYNTHETIC_ITEM_RANK_GET_ACK data)
    {
        m_i16IncreaseRank = data.i16IncreaseRank;
        m_i16LimitRankValue = data.i16LimitRankValue;

        // The values are stored even when they are rejected here, which is why Event_Start checks
        // them again.
        if (m_i16IncreaseRank <= 0 || m_i16LimitRankValue <= 0)
            return;

        ShowImage();
    }

    public void ShowImage()
    {
        Item_Total_Info item_Total_Info = Item_Total_Manager.Get_Instance().Get_Value(m_MaterialItem.m_lUnique);
        // With no table entry for the unique, the sacrifice frame stays as InitData cleared it.
        if (item_Total_Info == null)
        {
            return;
        }
        
        string itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_MaterialItem.m_lUnique);         // 아이템명 추가

        // 합성 타겟 장비
        ImageSlot imageSlot = Common_Item.Get_Image_Slot(m_MaterialItem, 0);
        // ItemImageMouseOver later casts this same WindowID to G_ID when it opens the tooltip.
        imageSlot.WindowID = WindowID;
        m_stItem[(int)eTYPE_FRAME.SACRIFICE].ItemImage.UsingEffect = false;
        m_stItem[(int)eTYPE_FRAME.SACRIFICE].ItemImage.SetImageSlot(imageSlot, null, ItemImageMouseOver, ItemImageMouseOut, null);
        m_stItem[(int)eTYPE_FRAME.SACRIFICE].ItemImage.RepositionItems();

        m_stItem[(int)eTYPE_FRAME.SACRIFICE].ItemName.Text = itemName;
    }

    private void SetProgress(float time)
    {
        // Example: at 2.5 seconds, 2.5 / 5 * 100 = 50, so the gauge is 448 * 50 / 100 = 224 pixels
        // wide and 12 high; integer division drops partial percentages.
        int progressbar = (int)((time / m_Duration) * 100);
        // Width of the full gauge in pixels.
        int total_size = 448;

        m_BoxGuage.SetSize((total_size * progressbar) / 100, 12);

        if (progressbar >= 100)
            m_bEnd = true;
    }

    public void SetButtonEnable(bool _Enable)
    {
        m_btnStart.controlIsEnabled = _Enable;
    }

    public override void OnClose()
    {
        base.OnClose();

        OnProgressAudioStop();
    }

    private void Event_Start(IUIObject obj)
    {
        // The assert catches only zero; a negative value falls through to the warning below.
        TsLog.Assert(!(m_i16IncreaseRank == 0));
        if (m_i16IncreaseRank <= 0)
        {
            TsLog.LogWarning("m_i16IncreaseRank None : " + m_i16IncreaseRank);
            return;
        }

        if (m_i16LimitRankValue <= 0)
        {
            TsLog.LogWarning("m_i16LimitRankValue None : " + m_i16LimitRankValue);
            return;
        }
    }

    private void Event_Cancle(IUIObject obj)
    {
        Close();
    }

    private void ItemImageMouseOver(IUIObject _obj)
    {
        ImageView image = _obj as ImageView;
        if (image != null)
        {
            IUIListObject t_Item = image.MouseItem;

            if (t_Item != null)
            {
                ImageSlot t_Slot = t_Item.Data as ImageSlot;

                if (t_Slot != null)
                {
                    Plugin_Item.GameItem selectItem = t_Slot.p_cItem;

                    // Slots whose item has a zero or negative unique, including cleared frames,
                    // show no tooltip.
                    if (selectItem != null && selectItem.m_lUnique > 0)
                    {
                        Protocol_Tooltip.Show_Tooltip((G_ID)WindowID, selectItem);
                    }
                }
            }
        }
    }

    private void ItemImageMouseOut(IUIObject _obj)
    {
        // Closes the shared tooltip form no matter which frame the pointer left.
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TOOLTIP_DLG);
    }

    /// <summary>
    /// Download callback for a progress sound. obj must carry a TsAudio.RequestData. The clip plays
    /// at the world origin, and the audio is kept in m_progressAudio so OnProgressAudioStop can
    /// stop it.
    /// </summary>
    private void OnProgressAudioDownload(IDownloadedItem wItem, object obj)
    {
        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
            return;
        }

        TsAudio.RequestData data = obj as TsAudio.RequestData;

        TsAudio audio = TsAudioCreator.Create(data.baseData);
        if (audio != null)
        {
            audio.RefAudioClip = wItem.mainAsset as AudioClip;
            audio.PlayClipAtPoint(Vector3.zero);
            m_progressAudio = audio;
            wItem.unloadImmediate = true;
        }
    }

    private void OnProgressAudioStop()
    {
        if (m_progressAudio != null && m_progressAudio.isPlaying == true)
        {
            m_progressAudio.Stop();
            string objectName = string.Empty;
            objectName = string.Format("_PlayClipAtPoint= {0}", m_progressAudio.RefAudioClip.name);
            // The one-shot object is found by a name built from the clip name and is destroyed
            // only when the lookup finds it.
            GameObject obj = GameObject.Find(objectName);
            if (null != obj)
                UnityEngine.Object.Destroy(obj);
        }
    }
}
