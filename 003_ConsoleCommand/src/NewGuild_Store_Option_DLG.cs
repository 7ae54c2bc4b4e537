/*
 * Small menu dialog that offers two ways into the guild store. Both buttons open the same store
 * dialog and differ only in the store type set on it, while the close button closes this dialog
 * and plays the close sound.
 */
using System;
using UnityEngine;

public class NewGuild_Store_Option_DLG : Form
{
	private UITextButton m_BT_Close;

	private UITextButton m_BT_StoreManage;

	private UITextButton m_BT_StoreOpen;

	public NewGuild_Store_Option_DLG()
	{
	}

	public override void OnInitComponent()
	{
		this.m_BT_Close = base.GetControl<UITextButton>("BT_Close");
		this.m_BT_StoreManage = base.GetControl<UITextButton>("BT_Admin");
		this.m_BT_StoreOpen = base.GetControl<UITextButton>("BT_Buy");
		this.Bind_Event();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "UI_OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// OnInitComponent must have fetched the three buttons before this binds their Click handlers.
	/// </summary>
	private void Bind_Event()
	{
		this.m_BT_Close.Click = new Action<UITextButton>(this.OnClick_Close);
		this.m_BT_StoreManage.Click = new Action<UITextButton>(this.OnClick_StoreManage);
		this.m_BT_StoreOpen.Click = new Action<UITextButton>(this.OnClick_StoreOpen);
	}

	private void OnClick_Close(UITextButton obj)
	{
		TsLog.LogError("OnClick_Close", new object[0]);
		base.Close();
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	/// <summary>
	/// Opens the store in manage mode; the type is set before Show, so the store appears in that
	/// mode. If the UI manager returns null, the tap does nothing.
	/// </summary>
	private void OnClick_StoreManage(UITextButton obj)
	{
		TsLog.LogError("OnClick_StoreManage", new object[0]);
		NewGuild_Store_Main_DLG newGuild_Store_Main_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Store_Main_DLG>(G_ID.NEWGUILD_STORE_DLG, string.Empty);
		if (newGuild_Store_Main_DLG != null)
		{
			newGuild_Store_Main_DLG.SetStoreType(NewGuild_Store_Main_DLG.E_STORE_TYPE.E_STORE_MANAGE);
			newGuild_Store_Main_DLG.Show();
		}
	}

	/// <summary>
	/// Same steps as the manage button, but with the normal store type.
	/// </summary>
	private void OnClick_StoreOpen(UITextButton obj)
	{
		TsLog.LogError("OnClick_StoreOpen", new object[0]);
		NewGuild_Store_Main_DLG newGuild_Store_Main_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Store_Main_DLG>(G_ID.NEWGUILD_STORE_DLG, string.Empty);
		if (newGuild_Store_Main_DLG != null)
		{
			newGuild_Store_Main_DLG.SetStoreType(NewGuild_Store_Main_DLG.E_STORE_TYPE.E_STORE_NORMAL);
			newGuild_Store_Main_DLG.Show();
		}
	}
}
