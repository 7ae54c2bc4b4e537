/*
 * Shows a mobile event image dialog with Enter and Cancel buttons. SetComponent builds the image's
 * bundle path and calls RequestDownload. That call either returns a texture that is already loaded
 * or starts a download whose callback, _OnImageProcess, sets the texture later on the DrawTexture
 * passed through as the callback object. Enter sends a mobile event check request and reveals a
 * second image. The stored event index is only set and read through its accessor pair.
 */
using UnityEngine;
 
using System.Text;
using UnityForms;
using Protocol.Plugin.Define;

public class DLG_MobileEventEnter_mobile : EzForm
{
	public DLG_MobileEventEnter_mobile() {}

	private DrawTexture m_txImg;
	private DrawTexture m_txButtonImg;
	private Button m_btnEnter;
	private Button m_btnCancel;

	private int m_iEventIdx = 0;
	
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.DEFAULT, ref form, "Mobile_Event/DLG_MobileEventEnter_mobile", G_ID.MOBILE_EVENT_IMG, false);
		
		Draggable			= false;
		SetScreenCenter();
		ChangeSceneDestory	= false;
		AlwaysUpdate		= true;
	}

	public override void SetComponent()
	{
		m_txImg = GetControl("DrawTexture_image") as DrawTexture;

		StringBuilder url = new StringBuilder();

		url.Append("bundle/mobileevent/");
		url.Append(TsPlatform.ConvertToMobileFileName("mobile_event0_mobile"));

		// A non-null result means the bundle's main asset is already a loaded texture; otherwise
		// the image is filled later by _OnImageProcess, which receives m_txImg as its object
		// argument.
		Texture2D tex2d = RequestDownload(url.ToString(), _OnImageProcess, m_txImg);
		if (tex2d != null)
		{
			m_txImg.SetTexture(tex2d);
		}

		m_txButtonImg = GetControl("DrawTexture_DrawTexture19") as DrawTexture;
		// Kept hidden until OnClickEnter sends the check request.
		m_txButtonImg.Visible = false;

		m_btnCancel = GetControl("Button_Cancel") as Button;
		m_btnCancel.Click = OnClickCancel;
		
		m_btnEnter = GetControl("Button_Enter") as Button;
		m_btnEnter.Click = OnClickEnter;
	}

	private void OnClickCancel(IUIObject obj)
	{
		Close();
	}

	private void OnClickEnter(IUIObject obj)
	{
		PROTOCOL.GAME.GS_MOBILEEVENT_CHECK_REQ req = new PROTOCOL.GAME.GS_MOBILEEVENT_CHECK_REQ();
		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_MOBILEEVENT_CHECK_REQ, req);

		m_txButtonImg.Visible = true;
	}

	public Texture2D RequestDownload(string strAssetPath, TsBundle.PostProcPerItem callbackDelegate, System.Object obj)
	{
		Texture2D result = null;
		TsBundle.WWWItem wItem = null;

		wItem = TsBundle.Holder.TryGetOrCreateBundle(strAssetPath + TsBundle.Option.extAsset, TsBundle.Option.defaultStackName);
		if (wItem != null)
		{
			// A new download starts only when the item was canceled or its bundle cannot be
			// accessed; otherwise the existing item is reused as it is.
			if (wItem.isCanceled || !wItem.canAccessAssetBundle)
			{
				wItem.SetItemType(TsBundle.ItemType.externalResource);
				wItem.SetCallback(callbackDelegate, obj);

				TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
			}
		}

		// While a download is still pending there may be no main asset yet, so null is returned
		// and the caller relies on the callback.
		if (wItem != null && wItem.mainAsset != null)
		{
			result = wItem.mainAsset as Texture2D;
		}

		return result;
	}

	void _OnImageProcess(TsBundle.IDownloadedItem wItem, System.Object obj)
	{
		DrawTexture img = obj as DrawTexture;

		if (wItem != null && wItem.canAccessAssetBundle)
		{
			Texture2D tex2d = wItem.mainAsset as Texture2D;
			img.SetTexture(tex2d);
			// The item is flagged for immediate unload only after its texture has been handed to
			// the control.
			wItem.unloadImmediate = true;
		}
	}

	public void SetEventIndex(int eventidx)
	{
		m_iEventIdx = eventidx;
	}

	public int GetEventIndex()
	{
		return m_iEventIdx;
	}

	public override void Update()
	{
		base.Update();
	}
}
