/*
 * Shows the result dialog for learning training. It is built hidden with seven blank ability label
 * pairs. Update reveals it once a positive m_StartTime deadline has passed, and ShowInfo then
 * shows the form and attaches a lasting success effect and sound chosen by m_byLucky.
 * BundleDownload takes a portrait texture from the resource cache or loads it asynchronously, with
 * _OnImageProcess handling the download callback. OnClose tears down the effect host object and
 * the main effect given through SetMainEffect.
 */
using Teldetec.Memory;
using System;
using UnityForms;
using UnityEngine;

public class DLG_LearnTraining_Result : EzForm
{
	public enum eLEARNTYPE
	{
		eLEARNTYPE_GENERAL,
		eLEARNTYPE_COLLECTION,
		eLEARNTYPE_MAX
	}

	/// <summary>
	/// Matches the literal 7 used to size both label arrays and to bound the clearing loop in
	/// SetComponent.
	/// </summary>
	public const int ABILITY_MAX = 7;

	private UnityForms.Label[] m_lbAddAbility = new UnityForms.Label[7];

	private UnityForms.Label[] m_lbAddAbilityValue = new UnityForms.Label[7];

	private UnityForms.Button m_btOK;

	private UnityForms.DrawTexture m_dtEffect;

	private GameObject m_gStayEffect;

	/// <summary>
	/// Time.time deadline for revealing the dialog; zero or below means no reveal is pending.
	/// </summary>
	private float m_StartTime;

	private long m_lBaseGID;

	/// <summary>
	/// A value of 1 selects the big success effect and great-success sound in ShowInfo; any other
	/// value selects the normal ones.
	/// </summary>
	private byte m_byLucky;

	private BaseEffect m_MainEffect;

	public override void InitializeComponent()
	{
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(this, "LearnTraining/DLG_LearnTraining_Result");
		base.Draggable = false;
		this.SetPosition();
	}

	public override void SetComponent()
	{
		// Index i of m_lbAddAbility pairs with index i of m_lbAddAbilityValue as a caption and its
		// number.
		this.m_lbAddAbility[0] = (base.GetControl("Label_Text_Attack") as UnityForms.Label);
		this.m_lbAddAbility[1] = (base.GetControl("Label_Text_Defence") as UnityForms.Label);
		this.m_lbAddAbility[2] = (base.GetControl("Label_Text_BattleDef") as UnityForms.Label);
		this.m_lbAddAbility[3] = (base.GetControl("Label_Text_Critical") as UnityForms.Label);
		this.m_lbAddAbility[4] = (base.GetControl("Label_Text_5") as UnityForms.Label);
		this.m_lbAddAbility[5] = (base.GetControl("Label_Text_6") as UnityForms.Label);
		this.m_lbAddAbility[6] = (base.GetControl("Label_Text_7") as UnityForms.Label);
		this.m_lbAddAbilityValue[0] = (base.GetControl("Label_Num_Attack") as UnityForms.Label);
		this.m_lbAddAbilityValue[1] = (base.GetControl("Label_Num_Defence") as UnityForms.Label);
		this.m_lbAddAbilityValue[2] = (base.GetControl("Label_Num_BattleDef") as UnityForms.Label);
		this.m_lbAddAbilityValue[3] = (base.GetControl("Label_Num_Critical") as UnityForms.Label);
		this.m_lbAddAbilityValue[4] = (base.GetControl("Label_Num_5") as UnityForms.Label);
		this.m_lbAddAbilityValue[5] = (base.GetControl("Label_Num_6") as UnityForms.Label);
		this.m_lbAddAbilityValue[6] = (base.GetControl("Label_Num_7") as UnityForms.Label);
		this.m_btOK = (base.GetControl("Button_Start") as UnityForms.Button);
		UnityForms.Button button = this.m_btOK;
		button.Click = (EZValueChangedDelegate)Delegate.Combine(button.Click, new EZValueChangedDelegate(this.OnClickClose));
		this.m_dtEffect = (base.GetControl("DrawTexture_DrawTexture22") as UnityForms.DrawTexture);
		// Starts every ability caption and value blank.
		for (int i = 0; i < 7; i++)
		{
			this.m_lbAddAbility[i].SetText(string.Empty);
			this.m_lbAddAbilityValue[i].SetText(string.Empty);
		}
		base.AlwaysUpdate = true;
		// Stays hidden until Update's deadline check calls ShowInfo, which calls Show.
		this.Hide();
	}

	public void SetPosition()
	{
		// Centres the form and truncates to whole pixels: a 1280-wide screen and a 500-wide form
		// give x = 390.
		base.SetLocation((float)(int)((NrScreen.width - base.GetSize().x) / 2f), (float)(int)((NrScreen.height - base.GetSize().y) / 2f));
	}

	public override void Update()
	{
		// Fires once the deadline has passed; m_StartTime is cleared first so the next frame does
		// not run ShowInfo again.
		if (0f < this.m_StartTime && this.m_StartTime < Time.time)
		{
			TsLog.Log("[Show time] StartTime={0}, Now={1}", new object[]
			{
				this.m_StartTime,
				Time.time
			});
			this.m_StartTime = 0f;
			this.ShowInfo();
		}
		else if (this.m_StartTime > 0f)
		{
			// Every frame before the deadline logs a waiting line.
			TsLog.Log("[waiting] StartTime={0}, Now={1}", new object[]
			{
				this.m_StartTime,
				Time.time
			});
		}
	}

	public void SetMainEffect(BaseEffect effect)
	{
		this.m_MainEffect = effect;
	}

	public void SetResult(PROTOCOL.GAME.GS_LEARNGENERAL_SET_ACK ACK, float fCheckTime)
	{
	}

	public void BundleDownload(CHARKIND_INFO kindInfo)
	{
		// No portrait is requested when there is no kind info or the portrait name is "0" or
		// empty.
		if (kindInfo == null || "0" == kindInfo.PortraitFile512 || string.Empty == kindInfo.PortraitFile512)
		{
			return;
		}
		string portraitBundlePath = string.Empty;
		// The bundle name gets the Android suffix on Android and the iOS suffix on every other
		// platform.
		if (TsPlatform.IsAndroid)
		{
			portraitBundlePath = string.Format("bundle/portrait/64/{0}_mobile_and.assetbundle", kindInfo.PortraitFile512);
		}
		else
		{
			portraitBundlePath = string.Format("bundle/portrait/64/{0}_mobile_ios.assetbundle", kindInfo.PortraitFile512);
		}
		Texture2D portraitTexture = ResourceCache.GetResource(portraitBundlePath) as Texture2D;
		// A cached texture is applied at once; otherwise the bundle is loaded asynchronously and
		// _OnImageProcess applies it.
		if (null == portraitTexture)
		{
			ResourceCache.LoadAsyncFromWWW(portraitBundlePath, new TsBundle.PostProcPerItem(this._OnImageProcess), null, UIMgr.UI_BundleStackName);
		}
		else
		{
			this.SetGeneralTextrue(portraitTexture);
		}
	}

	private void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
	{
		// The download can finish after the form is destroyed, so the callback does nothing in
		// that case.
		if (base.IsDestroy())
		{
			return;
		}
		if (this == null)
		{
			return;
		}
		if (wItem.mainAsset == null)
		{
			TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", new object[]
			{
				wItem.assetPath
			});
		}
		else
		{
			Texture2D portraitTexture = wItem.mainAsset as Texture2D;
			if (null == portraitTexture)
			{
				return;
			}
			this.SetGeneralTextrue(portraitTexture);
			// Marked for immediate unload only after the texture has been handed to
			// SetGeneralTextrue.
			wItem.unloadImmediate = true;
		}
	}

	private void SetGeneralTextrue(Texture2D texturePot2)
	{
	}

	public void OnClickClose(IUIObject obj)
	{
		NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.LEARN_TRAINING);
	}

	public override void OnClose()
	{
		base.OnClose();
		// Destroying the host GameObject also takes the effect created under it in ShowInfo; the
		// field is cleared so a repeated close skips it.
		if (this.m_gStayEffect != null)
		{
			UnityEngine.Object.Destroy(this.m_gStayEffect);
			this.m_gStayEffect = null;
		}
		if (this.m_MainEffect != null)
		{
			// m_MainEffect is released here, but the field keeps its reference.
			this.m_MainEffect.OnDestroy();
		}
	}

	public void ShowInfo()
	{
		this.Show();
		// Moves the effect texture 5 units toward lower z than the form, keeping its x and y.
		this.m_dtEffect.SetLocation(this.m_dtEffect.GetLocation().x, this.m_dtEffect.GetLocationY(), this.GetLocation().z - 5f);
		Vector3 effectPos = this.m_dtEffect.GetLocation();
		// Offsets the texture's location by half its width and minus half its height to reach its
		// centre, then adds the form location; for example, location (100, -40) and size 200x80
		// give (200, -80) before the form offset.
		Vector2 halfSize = this.m_dtEffect.GetSize() / 2f;
		effectPos.x += halfSize.x;
		effectPos.y -= halfSize.y;
		effectPos += this.GetLocation();
		this.m_gStayEffect = new GameObject("DLG_GENERAL_LEARN_EFFECT");
		NrEffectRoot.AddRoot(this.m_gStayEffect);
		NrUtil.SetAllChildLayer(this.m_gStayEffect, GUICamera.UILayer);
		Transform effectTransform = this.m_gStayEffect.transform;
		effectTransform.position = new Vector3(effectPos.x, effectPos.y, this.GetLocation().z - 5f);
		// Parenting under the form's interactive panel makes the effect follow that panel's
		// transform.
		this.m_gStayEffect.transform.parent = base.InteractivePanel.gameObject.transform;
		if (this.m_byLucky == 1)
		{
			BaseEffect baseEffect = BaseEffectManager.GetInstance().CreateUnit(this.m_gStayEffect, "ef_general_learn_success_big");
			// An infinite destroy time keeps the effect until OnClose destroys its host object.
			baseEffect.SetDestroyTime(float.PositiveInfinity);
			NrSound.ImmedatePlay("UI_SFX", "ETC", "LEARN-GREAT-SUCCESS");
		}
		else
		{
			BaseEffect baseEffect = BaseEffectManager.GetInstance().CreateUnit(this.m_gStayEffect, "ef_general_learn_success");
			baseEffect.SetDestroyTime(float.PositiveInfinity);
			NrSound.ImmedatePlay("UI_SFX", "ETC", "LEARN-SUCCESS");
		}
	}
}
