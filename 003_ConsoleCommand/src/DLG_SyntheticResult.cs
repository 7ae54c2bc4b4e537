/*
 * Shows a synthesis-success popup. Setup loads the layout, sizes the item icon and requests the
 * "SUCCESS" sound, which plays as soon as it downloads. SetData stores the item, sets a deadline
 * MAX_CLOSE_TIME seconds ahead and fills in the icon, name and result text, and Update closes the
 * popup once real time passes that deadline. _funcDownloaded places a downloaded effect prefab on
 * the dialog's panel at the EFFECT_POS offsets.
 */
using System;
using UnityEngine;
using UnityForms;
using System.Text;

public class DLG_SyntheticResult : EzForm
{
    /// <summary>
    /// Seconds the popup stays open after SetData.
    /// </summary>
    private const float MAX_CLOSE_TIME = 3.0f;
    private const float EFFECT_POS_X = 202.0f;
    private const float EFFECT_POS_Y = -74.0f;
    private const float EFFECT_POS_Z = -0.5f;

    private ImageView m_ivItem;
    private Label m_lbItemName;
    private Label m_lbResult;

    private Plugin_Item.GameItem m_SyntheticItem;

    private float m_fEndTime;

    // 오브젝트 생성해서 컨트롤러 부착
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "SyntheticItem/DLG_syntheticMessage_mobile", G_ID.DLG_SYNTHETIC_RESULT, false);
    }

    public override void SetComponent()
    {
        m_lbItemName = GetControl("Label_ItemName") as Label;
        m_lbResult = GetControl("Label_RUsure") as Label;
        m_ivItem = GetControl("ImageView_Item") as ImageView;
        m_ivItem.SetImageView(1, 1, 50, 50, 1, 1, (int)m_ivItem.GetSize().x);
        
        m_ivItem.IsDraggable = false;
        m_ivItem.ListDrag = false;
        m_ivItem.clipContents = false;
        // 합성 결과 icon Animation이 부착된 자식 collider를 포함한 부모 영역이 clip 영역에 잡혀 수정
        m_ivItem.clipWhenMoving = false;

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "SUCCESS"
                                                            , new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    public override void Update()
    {
        // m_fEndTime starts at 0, so SetData must run before the first Update or the popup closes
        // at once.
        if (m_fEndTime < Time.realtimeSinceStartup)
            Close();
    }

    public void SetLocation()
    {
        SetScreenCenter();
    }

	public void SetData(Plugin_Item.GameItem data)
	{
        m_fEndTime = Time.realtimeSinceStartup + MAX_CLOSE_TIME;

		m_SyntheticItem = data;

		ShowImage();
	}

    private void ShowImage()
    {
        ImageSlot imageSlot = Common_Item.Get_Image_Slot(m_SyntheticItem, 0);
        imageSlot.WindowID = WindowID;
        // No mouse delegates are passed, so this icon opens no tooltip, unlike the frames in
        // DLG_SyntheticItem.
        m_ivItem.SetImageSlot(imageSlot, null, null, null, null);
        m_ivItem.RepositionItems();

        // 아이템명 추가
        m_lbItemName.Text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_SyntheticItem.m_lUnique);

        StringBuilder buf = new StringBuilder();

        // 2598 아이템 강화
        buf.Append(NrTSingleton<TableText>.Instance.GetTextByInterface("2598"));
        // 공백추가
        buf.Append(" ");

        m_lbResult.Text = buf.ToString();
    }

    private void _funcDownloaded(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
            return;
        }

        GameObject Go = (wItem.mainAsset as GameObject);
        // The instance is created at the origin and only then given a parent, so the local
        // position set below is measured from the panel.
        GameObject obj_Gadgadgadgadget = (GameObject)UnityEngine.Object.Instantiate(Go, Vector3.zero, Quaternion.identity);

        // 이펙트 오브젝트 UI 레이어 설정.
        NrUtil.SetAllChildLayer(obj_Gadgadgadgadget, GUICamera.UILayer);

        // 위치와 관계 설정
        obj_Gadgadgadgadget.transform.parent = InteractivePanel.gameObject.transform;
        Vector3 vPos = new Vector3(EFFECT_POS_X, EFFECT_POS_Y, EFFECT_POS_Z);
        obj_Gadgadgadgadget.transform.localPosition = vPos;

        wItem.unloadImmediate = true;
    }
}
