/*
 * Displays one floating popup that reports a stat change in battle, such as a coloured ability
 * name followed by +15 or 15%, above a world position. SetBattleEffect seeds the timing and pixel
 * offsets, builds the text through GetBattleAbilityName and shows the form. After that, each
 * Update call recomputes alpha and scale from the current fade mode, then switches fade mode by
 * time, moves the offset through UpdatePosition and places the form at the projected world point
 * plus that offset. StartTime, EndTime, FADE_MODE, AlphaValue, ScaleValue and mPixelRange are the
 * state these steps share. Nothing here closes the form when its time runs out; IsEndTime reports
 * whether it has.
 */
using System;
using UnityForms;
using UnityEngine;

public class UI_DLG_BF_BattleEffect_off : FormInstance
{
	public enum E_FADE_MODE
	{
		FADE_OUT,
		FADE_NONE,
		FADE_IN
	}
	public enum E_MAGIC_EFFECT_TYPE
	{
		MY_ALLY_ADD,
		MY_ALLY_DECREASE,
		ENEMY_ADD,
		ENEMY_DECREASE
	}
	public enum UI_RAISE_MODE
	{
		RAISE_UP,
		RAISE_BOUNCE_DOWN
	}
	private const string MY_BG = "Bat_T_InfoBg01";
	private const string ENEMY_BG = "Bat_T_InfoBg02";
	private const int MAGIC_EFFECT_COROL = 1101;
	private const int ADD_COROL = 1301;
	private const int DECREASE_COROL = 1305;
	public UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE mBattleEffetcType;
	private UI_DLG_BF_BattleEffect_off.UI_RAISE_MODE mRaiseMode;
	private UnityForms.DrawTexture DrawTexture_Bg;
	private UnityForms.Label Label_SkillEffect;
	private float StartTime;
	private float EndTime;
	public float Spacing;
	public float ScaleValue;
	private UnityEngine.Vector3 mPos = UnityEngine.Vector3.zero;
	/// <summary>
	/// Pixel offset added to the projected world point each Update; Init and SetBattleEffect add
	/// jitter and stacking to it, and the bounce drop overwrites its y outright.
	/// </summary>
	private UnityEngine.Vector3 mPixelRange = new UnityEngine.Vector3(-55f, -50f, 0f);
	public float SCALE_SIZE_MAX = 1.5f;
	public float FADE_ALPHA_TIME = 0.1f;
	public float FADE_SCALE_TIME = 0.5f;
	public float DELAY_RAISE_TIME = 0.5f;
	public float DELETE_TIME = 0.5f;
	public float FADE_IN_TIME = 0.1f;
	public float FADE_OUT_TIME = 0.1f;
	public float AlphaValue = 1f;
	public float Speed = 0.09f;
	public float BeforScaleValue = 1f;
	public float ScaleReduceValue = 0.01f;
	public float fIconSize = 40f;
	public float testiconsize = 20f;
	public float testiconposx = -8f;
	private float mLastPosX;
	public UI_DLG_BF_BattleEffect_off.E_FADE_MODE FADE_MODE;
	private UnityEngine.Vector3 mWorldPos = UnityEngine.Vector3.zero;
	public UI_DLG_BF_BattleEffect_off()
	{
	}
	public UI_DLG_BF_BattleEffect_off.UI_RAISE_MODE RaiseMode
	{
		get
		{
			return this.mRaiseMode;
		}
		set
		{
			this.mRaiseMode = value;
		}
	}
	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm form = this;
		base.TopMost = true;
		instance.LoadFileAllPlatform(ref form, "Battle/DLG_BF_BattleEffect", G_ID.DLG_BF_BATTLEEFFECT, true);
	}
	/// <summary>
	/// SetBattleEffetcTex and SetAOSPoint use these two controls, so they must be found here before
	/// either is called.
	/// </summary>
	public override void SetComponent()
	{
		this.DrawTexture_Bg = (UnityForms.DrawTexture)base.GetControl("DrawTexture_Bg");
		this.Label_SkillEffect = (UnityForms.Label)base.GetControl("Label_SkillEffect");
		this.Label_SkillEffect.Text = " ";
		this.Label_SkillEffect.spriteText.multiline = 0;
		this.Label_SkillEffect.spriteText.maxWidth = 0f;
	}
	public override void InitData()
	{
		base.InitData();
		base.Draggable = false;
		base.AlwaysUpdate = false;
		// Every Update overwrites mPos, so this cached location only matters until the first
		// Update.
		this.mPos = base.GetLocation();
	}
	/// <summary>
	/// Adds to mPixelRange rather than resetting it, so a second call on the same instance shifts
	/// the popup again. Random.Range with int bounds excludes the upper one, so x moves by -10 to 9
	/// pixels. Starting in FADE_OUT lets the first Update see the fade-in window and switch to
	/// FADE_IN with alpha 0.
	/// </summary>
	public void Init(UnityEngine.Vector3 Pos)
	{
		this.mPixelRange.x = this.mPixelRange.x + UnityEngine.Random.Range(-10, 10);
		this.mWorldPos = Pos;
		this.mWorldPos.y = this.mWorldPos.y + 5f;
		this.ScaleValue = this.SCALE_SIZE_MAX;
		this.FADE_MODE = UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_OUT;
	}
	public void SetBattleEffect(UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE eType, string BattleType, int BattleVal, UnityEngine.Vector3 Pos, int count)
	{
		this.mBattleEffetcType = eType;
		this.RaiseMode = UI_DLG_BF_BattleEffect_off.UI_RAISE_MODE.RAISE_UP;
		this.Spacing = 10f;
		this.DELETE_TIME = 2f;
		this.Init(Pos);
		// Stacks popups by count: with count 2 and a random 4, y grows by 25 * 2 + 4 = 54, so each
		// index is offset 25 pixels from the previous plus 0 to 9 pixels of jitter.
		this.mPixelRange.y = this.mPixelRange.y + (25f * (float)count + (float)UnityEngine.Random.Range(0, 10));
		this.SetBattleEffetcTex(BattleType, BattleVal, eType);
	}
	/// <summary>
	/// Builds the label text: colour 1101, the ability name from the Interface text table, then
	/// colour 1301 and a + sign for add types or colour 1305 with no sign added for decrease types,
	/// then the value, with % appended for HEAL_UP and the *_UP_UP codes. For example ATK_UP_UP,
	/// 15, ENEMY_ADD gives colour 1101, the ATK text, colour 1301 and " +15%". Plain *_UP codes
	/// such as CRI_UP share the flat wording without %.
	/// </summary>
	public static string GetBattleAbilityName(string type, int BattleVal, UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE eType)
	{
		// Enum.Parse throws if type is not an eMAGIC_CODE name or numeric value. Codes with no
		// case leave abilityName empty but still produce a coloured value string.
		eMAGIC_CODE eMAGIC_CODE = (eMAGIC_CODE)((int)Enum.Parse(typeof(eMAGIC_CODE), type));
		string abilityName = string.Empty;
		bool isPercent = false;
		switch (eMAGIC_CODE)
		{
		case eMAGIC_CODE.HP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "45");
			break;
		case eMAGIC_CODE.HP_PERCENT:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "48");
			break;
		case eMAGIC_CODE.ATK:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "47");
			break;
		case eMAGIC_CODE.DEF:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "44");
			break;
		case eMAGIC_CODE.CRI:
		case eMAGIC_CODE.CRI_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "242");
			break;
		case eMAGIC_CODE.AVD:
		case eMAGIC_CODE.AVD_UP:
		case eMAGIC_CODE.HIT:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "252");
			break;
		case eMAGIC_CODE.CRIR:
		case eMAGIC_CODE.CRIR_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "253");
			break;
		case eMAGIC_CODE.HP_RECV:
		case eMAGIC_CODE.HP_RECV_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "254");
			break;
		case eMAGIC_CODE.ASPD:
		case eMAGIC_CODE.ASPD_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "255");
			break;
		case eMAGIC_CODE.MPD:
		case eMAGIC_CODE.MPD_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "256");
			break;
		case eMAGIC_CODE.MSPD:
		case eMAGIC_CODE.MSPD_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "257");
			break;
		case eMAGIC_CODE.HEAL_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "45");
			isPercent = true;
			break;
		case eMAGIC_CODE.HP_PERCENT_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "48");
			isPercent = true;
			break;
		case eMAGIC_CODE.ATK_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "47");
			isPercent = true;
			break;
		case eMAGIC_CODE.DEF_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "44");
			isPercent = true;
			break;
		case eMAGIC_CODE.CRI_UP_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "242");
			isPercent = true;
			break;
		case eMAGIC_CODE.AVD_UP_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "252");
			isPercent = true;
			break;
		case eMAGIC_CODE.CRIR_UP_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "253");
			isPercent = true;
			break;
		case eMAGIC_CODE.HP_RECV_UP_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "254");
			isPercent = true;
			break;
		case eMAGIC_CODE.ASPD_UP_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "255");
			isPercent = true;
			break;
		case eMAGIC_CODE.MPD_UP_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "256");
			isPercent = true;
			break;
		case eMAGIC_CODE.MSPD_UP_UP:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "257");
			isPercent = true;
			break;
		case eMAGIC_CODE.SECURITY:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "3098");
			break;
		case eMAGIC_CODE.PART_DESTROY:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "3099");
			break;
		}
		string result = string.Empty;
		switch (eType)
		{
		case UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE.MY_ALLY_ADD:
		case UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE.ENEMY_ADD:
			if (!isPercent)
			{
				result = NrTSingleton<CTextParser>.Instance.GetTextColor("1101") + abilityName + NrTSingleton<CTextParser>.Instance.GetTextColor("1301") + " +" + BattleVal.ToString();
			}
			else
			{
				result = string.Concat(new string[]
				{
					NrTSingleton<CTextParser>.Instance.GetTextColor("1101"),
					abilityName,
					NrTSingleton<CTextParser>.Instance.GetTextColor("1301"),
					" +",
					BattleVal.ToString(),
					"%"
				});
			}
			break;
		case UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE.MY_ALLY_DECREASE:
		case UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE.ENEMY_DECREASE:
			if (!isPercent)
			{
				result = NrTSingleton<CTextParser>.Instance.GetTextColor("1101") + abilityName + NrTSingleton<CTextParser>.Instance.GetTextColor("1305") + BattleVal.ToString();
			}
			else
			{
				result = string.Concat(new string[]
				{
					NrTSingleton<CTextParser>.Instance.GetTextColor("1101"),
					abilityName,
					NrTSingleton<CTextParser>.Instance.GetTextColor("1305"),
					BattleVal.ToString(),
					"%"
				});
			}
			break;
		}
		return result;
	}
	private void SetBattleEffetcTex(string BattleType, int BattleVal, UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE eType)
	{
		base.Visible = true;
		string battleAbilityName = UI_DLG_BF_BattleEffect_off.GetBattleAbilityName(BattleType, BattleVal, eType);
		// For each of the four defined effect types the text holds at least the value's digits, so
		// Close is reached only for an eType outside those values.
		if (battleAbilityName != string.Empty)
		{
			switch (eType)
			{
			case UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE.MY_ALLY_ADD:
			case UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE.MY_ALLY_DECREASE:
				this.DrawTexture_Bg.SetTexture("Bat_T_InfoBg01");
				break;
			case UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE.ENEMY_ADD:
			case UI_DLG_BF_BattleEffect_off.E_MAGIC_EFFECT_TYPE.ENEMY_DECREASE:
				this.DrawTexture_Bg.SetTexture("Bat_T_InfoBg02");
				break;
			}
			this.Label_SkillEffect.SetText(battleAbilityName);
			// EndTime is fixed here from DELETE_TIME. SetBattleEffect sets that to 2 s, so with
			// default fade times the popup fades in over the first 0.1 s and starts fading out 0.1
			// s before the 2 s mark.
			this.StartTime = UnityEngine.Time.time;
			this.EndTime = UnityEngine.Time.time + this.DELETE_TIME;
			this.Show();
			// Running Update at once places the form before the next frame. On this call the start
			// window is open, so FADE_MODE switches from FADE_OUT to FADE_IN with alpha 0.
			this.Update();
		}
		else
		{
			this.Close();
		}
	}
	private void UpdateValue()
	{
		float elapsed = UnityEngine.Time.time - this.StartTime;
		if (this.FADE_MODE == UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_OUT)
		{
			// In fade-out, time is measured from the start of the fade window, EndTime -
			// FADE_OUT_TIME. Before that point elapsed is negative and alpha stays at 1.
			elapsed = UnityEngine.Time.time - (this.EndTime - this.FADE_OUT_TIME);
		}
		float alphaRatio = UnityEngine.Mathf.Min(elapsed / this.FADE_ALPHA_TIME, 1f);
		float scaleRatio = UnityEngine.Mathf.Min(elapsed / this.FADE_SCALE_TIME, 1f);
		// The 0.7 floor has no upper clamp, so the ratio keeps growing past 1. In FADE_IN,
		// AlphaValue follows it until it exceeds 1 and then holds. With FADE_ALPHA_TIME 0.1, alpha
		// reads 0.7 until 0.07 s and 2 at 0.2 s, and after that it stops changing. In bounce mode
		// during fade-out this floor caps the resulting alpha at 0.3.
		if (this.FADE_MODE == UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_IN || this.RaiseMode == UI_DLG_BF_BattleEffect_off.UI_RAISE_MODE.RAISE_BOUNCE_DOWN)
		{
			alphaRatio = UnityEngine.Mathf.Max(elapsed / this.FADE_ALPHA_TIME, 0.7f);
		}
		switch (this.FADE_MODE)
		{
		case UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_IN:
			this.AlphaValue = ((1f < this.AlphaValue) ? this.AlphaValue : alphaRatio);
			if (this.RaiseMode == UI_DLG_BF_BattleEffect_off.UI_RAISE_MODE.RAISE_UP)
			{
				// Scale shrinks from SCALE_SIZE_MAX over time. At 0.05 s with FADE_SCALE_TIME 0.5
				// it is 1.5 * 0.9 = 1.35. By 0.25 s the product drops below 1 and the clamp below
				// holds it at 1.
				this.ScaleValue = ((this.ScaleValue >= 1f) ? (this.SCALE_SIZE_MAX * (1f - scaleRatio)) : 1f);
			}
			break;
		case UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_OUT:
			// Inside the window alpha falls linearly. It is 0.5 halfway through a 0.1 s
			// FADE_ALPHA_TIME and reaches 0 at the window's end, which is EndTime with the default
			// times.
			this.AlphaValue = 1f - alphaRatio;
			break;
		}
		// Scale never goes below 1, whatever the branch above or UpdatePosition set.
		this.ScaleValue = UnityEngine.Mathf.Max(1f, this.ScaleValue);
	}
	private void SetTexturesSetting(float fScaleValue)
	{
		base.SetAlpha(this.AlphaValue);
	}
	public void UpdatePosition()
	{
		if (this.RaiseMode == UI_DLG_BF_BattleEffect_off.UI_RAISE_MODE.RAISE_UP)
		{
			// The step applies per call, not per second, so the rise follows the frame rate. At 60
			// calls a second, y changes by 30 pixels a second once the 0.5 s delay has passed.
			this.Speed = -0.5f;
			if (this.StartTime + this.DELAY_RAISE_TIME <= UnityEngine.Time.time)
			{
				this.mPixelRange.y = this.mPixelRange.y + this.Speed;
			}
		}
		else if (this.RaiseMode == UI_DLG_BF_BattleEffect_off.UI_RAISE_MODE.RAISE_BOUNCE_DOWN)
		{
			// Bounce timeline from StartTime: drop until 0.15 s, squash until 0.2 s, hold until
			// 1.1 s, swell until 1.5 s. After that, this branch changes nothing.
			float dropEnd = 0.15f;
			float squashEnd = dropEnd + 0.05f;
			float holdEnd = squashEnd + 0.9f;
			float swellEnd = holdEnd + 0.4f;
			if (this.StartTime + dropEnd >= UnityEngine.Time.time)
			{
				float dropStartScale = 1.3f;
				float dropScaleGrow = 0.2f;
				float dropHeight = -100f;
				float elapsed = UnityEngine.Time.time - this.StartTime + 0.0001f;
				float dropRatio = dropEnd / elapsed;
				// dropEnd/elapsed falls from very large toward 1 as elapsed nears 0.15 s, so y drops
				// from far below toward 0. At elapsed 0.075 s, y is -100 * (2 - 1) = -100.
				this.mPixelRange.y = dropHeight * (dropRatio - 1f);
				float progress = elapsed / dropEnd;
				// Scale grows from 1.3 toward 1.5 across the drop.
				this.ScaleValue = dropStartScale + dropScaleGrow * progress;
				return;
			}
			if (this.StartTime + squashEnd >= UnityEngine.Time.time)
			{
				float squashScale = 1.4f;
				float elapsed = UnityEngine.Time.time - this.StartTime + 0.0001f;
				float progress = elapsed / squashEnd;
				float squashStep = -10f;
				// Each call inside the 0.05 s squash window moves y by another -10, so the total
				// shift depends on how many frames fall in it.
				this.mPixelRange.y = this.mPixelRange.y + squashStep;
				// Scale dips, then recovers: at 0.15 s it is 1.4 + (0.75 - 1) = 1.15, and at 0.2 s
				// it is 1.4.
				this.ScaleValue = squashScale + (progress - 1f);
				return;
			}
			if (this.StartTime + holdEnd >= UnityEngine.Time.time)
			{
				return;
			}
			if (this.StartTime + swellEnd >= UnityEngine.Time.time)
			{
				float swellScale = 1.4f;
				float elapsed = UnityEngine.Time.time - this.StartTime + 0.0001f;
				float progress = elapsed / swellEnd;
				this.ScaleValue = swellScale + progress * 0.1f;
				// Scale rises from about 1.473 at 1.1 s to 1.5 at 1.5 s. Setting all three fade
				// times to 0.4 s moves the fade-out start in Update and UpdateValue to 0.4 s
				// before EndTime and slows the alpha and scale ramps.
				this.FADE_OUT_TIME = (this.FADE_SCALE_TIME = (this.FADE_ALPHA_TIME = 0.4f));
			}
		}
	}
	public override void Update()
	{
		this.UpdateValue();
		// Mode changes here take effect on the next UpdateValue call, since this call's values are
		// already computed. FADE_IN is entered only once, and the mode stays FADE_IN between the
		// two windows.
		if (this.StartTime + this.FADE_IN_TIME >= UnityEngine.Time.time)
		{
			if (this.FADE_MODE != UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_IN)
			{
				this.AlphaValue = 0f;
				this.FADE_MODE = UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_IN;
			}
		}
		else if (this.EndTime - this.FADE_OUT_TIME <= UnityEngine.Time.time && this.FADE_MODE != UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_OUT)
		{
			// Entering fade-out resets alpha to 1, so the fade starts from full.
			this.AlphaValue = 1f;
			this.FADE_MODE = UI_DLG_BF_BattleEffect_off.E_FADE_MODE.FADE_OUT;
		}
		this.UpdatePosition();
		// The world point is reprojected on every call and the pixel offset added afterwards, so
		// the popup tracks mWorldPos as the view changes.
		this.mPos = BaseGUI.WorldToEZ(this.mWorldPos) + this.mPixelRange;
		this.SetTexturesSetting(this.ScaleValue);
		// The z value is the battle UI depth that FormsManager gives for this form's window ID.
		this.SetLocation(this.mPos.x - this.mLastPosX, this.mPos.y, (float)NrTSingleton<FormsManager>.Instance.GetBattleUIDepth((G_ID)base.WindowID));
	}
	/// <summary>
	/// Nothing in this class closes the form at EndTime; this only reports whether that time has
	/// been reached.
	/// </summary>
	public bool IsEndTime()
	{
		return this.EndTime <= UnityEngine.Time.time;
	}
	/// <summary>
	/// Replaces the label with the bare number, dropping the colour codes and ability name, and
	/// leaves timing, position and background unchanged.
	/// </summary>
	public void SetAOSPoint(int iValue)
	{
		this.Label_SkillEffect.SetText(iValue.ToString());
	}
}
