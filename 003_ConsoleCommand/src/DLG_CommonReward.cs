/*
 * A reward popup form: InitializeComponent loads its layout and centers it, and SetComponent then
 * binds the controls and makes the OK button close the form. SetInfo fills the item image and the
 * three text fields. _funcDownloaded is a download callback that creates an effect object and
 * places it at a fixed offset from the form's location, inside the form's interactive panel.
 */
using System;
using UnityEngine;
using UnityForms;
using TsBundle;

//---------------------------------------------------------------------------------------------------
//  ´ô³×ÀÌ¼Ç ÀÌ¹ÌÁö ¹Ý°³ È°¿ëµÇ´Â UI
//---------------------------------------------------------------------------------------------------

public class DLG_CommonReward : EzForm
{
	DrawTexture m_DrawTexture_Deco1;
	DrawTexture m_DrawTexture_Deco2;
	DrawTexture m_DrawTexture_Deco3;
	DrawTexture m_DrawTexture_Deco4;
	Label m_Label_Title;
	Label m_Label_StageName;
	Button m_Button_Ok;
	FlashLabel m_FlashLabel_Sub;
	DrawTexture m_DrawTexture_ItemF;

	//¿ëº´¿Õ¼Ò¼·È¯¼ºÀÇ ÀÌÆåÆ®~
	GameObject m_gobjUseRecruitAroundEffect = null;


	public DLG_CommonReward()
	{

	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.Desktop, ref form, "DLG_CommonReward_mobile", G_ID.COMMON_REWARD_DLG, false);

		this.SetScreenCenter();
	}

	public override void SetComponent()
	{
		m_DrawTexture_Deco1 = GetControl("DrawTexture_Deco1") as DrawTexture;
		m_DrawTexture_ItemF = GetControl("DrawTexture_ItemF") as DrawTexture;
		m_Label_Title = GetControl("Label_Title") as Label;
		m_Label_StageName = GetControl("Label_StageName") as Label;
		m_Button_Ok = GetControl("Button_Ok") as Button;
		m_FlashLabel_Sub = GetControl("FlashLabel_Sub") as FlashLabel;
		// Clears the sub label so no text from the layout shows before SetInfo supplies one.
		m_FlashLabel_Sub.Text = string.Empty;
		m_Button_Ok.Click += new EZValueChangedDelegate(OnClose);
	}

	//¿ëº´¿Õ¼Ò¼·È¯¼ºÀÇ ÀÌÆåÆ®~
	void _funcDownloaded(IDownloadedItem wItem, object obj)
	{
		try
		{
			// With no main asset, only the asset path is logged and no effect object is created.
			if (wItem.mainAsset == null)
			{
				TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
				return;
			}

			//------------- ÀÌÆåÆ® --------------
			GameObject wRedMarkPrefab = wItem.mainAsset as GameObject;
			// The effect is created at the origin and moved to its real position a few lines
			// below.
			m_gobjUseRecruitAroundEffect = (GameObject)GameObject.Instantiate(wRedMarkPrefab, Vector3.zero, Quaternion.identity);
			// The layer goes on every child too, so the whole effect is drawn on the UI camera's
			// layer.
			NrUtil.SetAllChildLayer(m_gobjUseRecruitAroundEffect, GUICamera.UILayer);

			Vector3 v3Temp = new Vector3();
			// The position is an offset from the form's location. A form at (100, 50) puts the
			// effect at (395, -140), at the same z depth as the item texture.
			v3Temp.x = GetLocation().x + 295f;
			v3Temp.y = GetLocation().y - 190f;
			v3Temp.z = m_DrawTexture_ItemF.transform.position.z;
			m_gobjUseRecruitAroundEffect.transform.position = v3Temp;
			// Unity's parent setter keeps the world position, so the position set above still
			// holds after parenting.
			m_gobjUseRecruitAroundEffect.transform.parent = this.InteractivePanel.gameObject.transform;
			m_gobjUseRecruitAroundEffect.transform.localRotation = Quaternion.Euler(0, 0, 0);

			// The unload flag is set only after the prefab has been instantiated.
			wItem.unloadImmediate = true;

		}
		catch (Exception e)
		{
			// Exceptions are logged as warnings and not rethrown, so the form stays open with or
			// without the effect.
			TsLog.LogWarning(e);
		}
	}

	public void OnClose(IUIObject obj)
	{
		Close();
	}

	/// <summary>
	/// A texture loader found for the item is used as the image. If none is found and the item
	/// unique is 0, a fixed named texture is used instead. Any other unknown item leaves the image
	/// unchanged. The three texts are set in every case.
	/// </summary>
	public void SetInfo(long _ItemUnique, string _Title, string _SubTitle, string _Text)
	{
		UIBaseInfoLoder wLoder = Item_Total_Manager.Get_Instance().Get_Item_Texture(_ItemUnique);
		TsLog.LogWarning("_ItemUnique : " + _ItemUnique);
		if (wLoder != null)
		{
			m_DrawTexture_ItemF.BaseInfoLoderImage = wLoder;
		}
		else if(_ItemUnique == 0)
		{
			TsLog.LogWarning("Main_I_ExtraI02");
			m_DrawTexture_ItemF.SetTexture("Main_I_ExtraI02");
		}

		m_Label_Title.SetText(_Title);
		m_FlashLabel_Sub.SetFlashLabel(_SubTitle);
		m_Label_StageName.SetText(_Text);
	}
}
