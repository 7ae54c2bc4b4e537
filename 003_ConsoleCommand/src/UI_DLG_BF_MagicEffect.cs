/*
 * Shows a pooled battle popup with a magic effect's name and value, tinted by side, that rises or
 * bounces and then fades. SetBattleEffect is the entry point: it sets the raise mode and lifetime,
 * calls Init to reset the on-screen offset, and stacks popups by count. It then calls
 * SetBattleEffetcTex, which builds the text with GetBattleAbilityName, picks the background and
 * stamps StartTime and EndTime. UpdateValue and UpdatePosition read those timestamps with
 * FADE_MODE and RaiseMode to derive AlphaValue, ScaleValue and mPixelRange. IsEndTime compares
 * EndTime with the clock.
 */
using System;
using UnityEngine;
using UnityForms;
using Teldetec.Memory;

/// <summary>
/// Instances come from the object pool, which shows a form in OnCreate and hides it in OnDelete
/// instead of destroying it, so per-use state must be reset by SetBattleEffect and Init.
/// </summary>
[Teldetec.Memory.ObjectPool(typeof(UI_DLG_BF_MagicEffect), 18, 18, 128)]
public class UI_DLG_BF_MagicEffect : EzForm, IPoolObject
{
	private const string MY_BG = "Bat_T_InfoBg01";
	private const string ENEMY_BG = "Bat_T_InfoBg02";

	/// <summary>
	/// These values match the colour codes passed as strings to CTextParser.GetTextColor in
	/// GetBattleAbilityName: 1101 for the name, 1301 for increases and 1305 for decreases.
	/// </summary>
	private const int MAGIC_EFFECT_COROL = 1101;
	private const int ADD_COROL = 1301;
	private const int DECREASE_COROL = 1305;

	public E_MAGIC_EFFECT_TYPE	 mBattleEffetcType;
	public enum  E_FADE_MODE
	{
		FADE_OUT = 0,
		FADE_NONE = 1,
		FADE_IN = 2,
	};

	public enum  E_MAGIC_EFFECT_TYPE
	{
		MY_ALLY_ADD = 0,
		MY_ALLY_DECREASE,
		ENEMY_ADD,
		ENEMY_DECREASE,
	};

	Vector3 mPos = Vector3.zero;
	/// <summary>
	/// Screen-space offset of the popup; Init resets it on every reuse, and UpdatePosition moves
	/// its y component over time.
	/// </summary>
	Vector3 mPixelRange = new Vector3(-55, -50, 0);
	public float SCALE_SIZE_MAX = 1.5f;
	public float FADE_ALPHA_TIME = 0.1f;
	public float FADE_SCALE_TIME = 0.5f;
	public float DELAY_RAISE_TIME = 0.5f;
	public float DELETE_TIME = 0.5f;
	public float FADE_IN_TIME = 0.1f;
	public float FADE_OUT_TIME = 0.1f;
	public float AlphaValue = 1.0f;
	public float Speed = 0.09f;

	public float BeforScaleValue = 1.0f;
	public float ScaleReduceValue = 0.01f;

	DrawTexture DrawTexture_Bg = null;
	Label Label_SkillEffect = null;

	float StartTime = 0.0f;
	float EndTime = 0.0f;
	public float Spacing = 0;
	public float ScaleValue;


	public float fIconSize = 40;
	public float testiconsize = 20;
	public float testiconposx = -8;

	Vector3 mWorldPos = Vector3.zero;

	/// <summary>
	/// Nothing in this class reads or writes this field.
	/// </summary>
	float	mLastPosX;

	public  UI_DLG_BF_MagicEffect()
	{
	}
	void IPoolObject.OnCreate(object param) // IPoolObject override func
	{
		this.Show();
	}
	void IPoolObject.OnDelete() // IPoolObject override func
	{
		this.Hide();
	}
	public enum UI_RAISE_MODE
	{
		RAISE_UP = 0,
		RAISE_BOUNCE_DOWN,
	};

	// create func for object pool.
	static object CreateInstanceStaicPrivate()
	{
		// The pool calls this to build a new instance; it loads the shared battle animation form
		// group.
		return NrTSingleton<FormsManager>.Instance.LoadGroupForm(G_ID.BF_BATTLE_ANI_DLG);
	}
	public UI_RAISE_MODE RaiseMode
	{
		get{return mRaiseMode;}
		set{mRaiseMode = value;}
	}

	public override void InitializeComponent()
	{
		UIBaseFileManager kManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		this.TopMost = true;
		kManager.LoadFileAll(eUIOsType.IOS, ref form, "Battle/DLG_BF_MagicEffect_mobile", G_ID.BF_BATTLE_ANI_DLG, true);
		this.ChangeSceneDestory = true;
	}

	public override void SetComponent()
	{
		// Controls are looked up by name from the layout that InitializeComponent loaded, so these
		// names must match that layout.
		DrawTexture_Bg = GetControl("DrawTexture_Bg") as DrawTexture;

		Label_SkillEffect = GetControl("Label_SkillEffect") as Label;
		Label_SkillEffect.Text = " ";
		Label_SkillEffect.spriteText.multiline = 0;
		Label_SkillEffect.spriteText.maxWidth = 0f;

	}

	public override void InitData()
	{
		base.InitData();
		Draggable = false;

		AlwaysUpdate = false;


		mPos = GetLocation();
	}

	/// <summary>
	/// The x offset starts at -55 and gets Random.Range(-10, 10); the int overload excludes the
	/// upper bound, so x lands in -65..-46. The world position is lifted 5 units above the given
	/// point.
	/// </summary>
	public void Init(Vector3 Pos)
	{
		mPixelRange = new Vector3(-55, -50, 0);

		mPixelRange.x = mPixelRange.x + UnityEngine.Random.Range(-10, 10);

		mWorldPos = Pos;
		float	num = 5.0f;
		mWorldPos.y += num;

		// Starting at SCALE_SIZE_MAX with FADE_OUT lets a reused popup begin from a known scale
		// and fade state.
		ScaleValue = SCALE_SIZE_MAX;
		FADE_MODE = E_FADE_MODE.FADE_OUT;
	}

	public void SetBattleEffect(E_MAGIC_EFFECT_TYPE eType, eMAGIC_CODE stype, int BattleVal, Vector3 Pos,int count)
	{
		mBattleEffetcType = eType;
		RaiseMode = UI_RAISE_MODE.RAISE_UP;
		Spacing = 10;
		// DELETE_TIME must be set before SetBattleEffetcTex runs, because that method adds it to
		// Time.time to get EndTime.
		DELETE_TIME = 2f;
		this.Init(Pos);

		// Each count step lifts the popup 25 units, plus 0..9 random units. For example, with
		// count 2 the y offset becomes -50 + 50 + 0..9 = 0..9.
		mPixelRange.y =mPixelRange.y +( (25.0f*(float)count ) +UnityEngine.Random.Range(0,10)) ;
		SetBattleEffetcTex(stype, BattleVal, eType);
	}

	/// <summary>
	/// Maps a magic code to a localized name, then formats it with colour codes. Codes that set
	/// isFunc print the value as a percentage. Codes that set isAOS print the name only. Codes not
	/// listed leave the name empty.
	/// </summary>
	public static string GetBattleAbilityName(eMAGIC_CODE stype, int BattleVal, E_MAGIC_EFFECT_TYPE eType)
	{
		string abilityName = string.Empty;
		bool isAOS = false;
		bool isFunc=false;
		switch (stype)
		{
		case eMAGIC_CODE.ARMOR:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "45");
			break;
		case eMAGIC_CODE.IRON_ARMOR:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "48");
			break;
		case eMAGIC_CODE.SWORD_MASTER:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "47");
			break;
		case eMAGIC_CODE.POWER:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "44");
			break;
		case eMAGIC_CODE.ATK_UP:
		case eMAGIC_CODE.ATK_UP_HEROSKILL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "242");
			break;
		case eMAGIC_CODE.IRON_BATTERING:
		case eMAGIC_CODE.IRON_BATTERING_HEROSKILL:
		case eMAGIC_CODE.IRON_BATTERING_SKILL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "252");
			break;
		case eMAGIC_CODE.STRENGTHEN_ARMOR:
		case eMAGIC_CODE.STRENGTHEN_ARMOR_HEROSKILL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "253");
			break;
		case eMAGIC_CODE.RAISING:
		case eMAGIC_CODE.RAISING_HEROSKILL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "254");
			break;
		case eMAGIC_CODE.BARRIER:
		case eMAGIC_CODE.BARRIER_HEROSKILL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "255");
			break;
		case eMAGIC_CODE.FIRE_KING:
		case eMAGIC_CODE.FIRE_KING_HEROSKILL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "256");
			break;
		case eMAGIC_CODE.DEATH_BLOW:
		case eMAGIC_CODE.DEATH_BLOW_HEROSKILL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "257");
			break;
		case eMAGIC_CODE.IRON_ARMOR_SKILL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "45");
			isFunc=true;
			break;
		case eMAGIC_CODE.IRON_BATTERING_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "48");
			isFunc=true;
			break;
		case eMAGIC_CODE.SWORD_MASTER_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "47");
			isFunc=true;
			break;
		case eMAGIC_CODE.POWER_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "44");
			isFunc=true;
			break;
		case eMAGIC_CODE.ATK_UP_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "242");
			isFunc=true;
			break;
		case eMAGIC_CODE.IRON_BATTERING_SKILL_FUNC_ALL:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "252");
			isFunc=true;
			break;
		case eMAGIC_CODE.STRENGTHEN_ARMOR_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "253");
			isFunc=true;
			break;
		case eMAGIC_CODE.RAISING_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "254");
			isFunc=true;
			break;
		case eMAGIC_CODE.BARRIER_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "255");
			isFunc=true;
			break;
		case eMAGIC_CODE.FIRE_KING_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "256");
			isFunc=true;
			break;
		case eMAGIC_CODE.DEATH_BLOW_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "257");
			isFunc=true;
			break;
		case eMAGIC_CODE.SOUL_BLOW_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "2066");
			isAOS = true;
			break;
		case eMAGIC_CODE.NIGHT_OF_HUNT_ARROW_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "2071");
			isAOS = true;
			break;
		case eMAGIC_CODE.ENCHANT_SHIELD_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "2072");
			isAOS = true;
			break;
		case eMAGIC_CODE.BANISH_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "2069");
			isAOS = true;
			break;
		case eMAGIC_CODE.LEE_SIEGE_WEAPON_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "2070");
			isAOS = true;
			break;
		case eMAGIC_CODE.OCTOPUS_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "2067");
			isAOS = true;
			break;
		case eMAGIC_CODE.HORIZONTAL_SLASH_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "2068");
			isAOS = true;
			break;
		case eMAGIC_CODE.SWEET_ARROW_SKILL_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "2120");
			isAOS = true;
			break;
		case eMAGIC_CODE.LINE_BLOCK:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "3098");
			break;
		case eMAGIC_CODE.SPLASH_BLOCK:
			abilityName = NrTSingleton<TableText>.Instance.GetText("Interface", "3099");
			break;
		case eMAGIC_CODE.SUPER_MAX_RESIST_FUNC:
			abilityName = NrTSingleton<TableText>.Instance.GetTextByInterface("255");
			isAOS = true;
			break;
		}

		if (isAOS)
		{
			// AOS effects skip the value and sign entirely and show only the coloured name.
			return string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1101"), abilityName);
		}

		// Increases get an explicit "+". For example, ATK_UP with value 30 gives name colour,
		// name, increase colour, then "+30".
		if (eType == E_MAGIC_EFFECT_TYPE.MY_ALLY_ADD || eType == E_MAGIC_EFFECT_TYPE.ENEMY_ADD)
		{
			if(!isFunc)
				return string.Format("{0}{1}{2}+{3}",
					NrTSingleton<CTextParser>.Instance.GetTextColor("1101"),
					abilityName,
					NrTSingleton<CTextParser>.Instance.GetTextColor("1301"),
					BattleVal.ToString());
			else
				return string.Format("{0}{1}{2}+{3}%",
					NrTSingleton<CTextParser>.Instance.GetTextColor("1101"),
					abilityName,
					NrTSingleton<CTextParser>.Instance.GetTextColor("1301"),
					BattleVal.ToString());
			
		}
		else if (eType == E_MAGIC_EFFECT_TYPE.MY_ALLY_DECREASE || eType == E_MAGIC_EFFECT_TYPE.ENEMY_DECREASE)
		{
			// Decreases add no sign, so a minus sign appears only if BattleVal is already
			// negative, as in "-30".
			if(!isFunc)
				return string.Format("{0}{1}{2}{3}",
					NrTSingleton<CTextParser>.Instance.GetTextColor("1101"),
					abilityName,
					NrTSingleton<CTextParser>.Instance.GetTextColor("1305"),
					BattleVal.ToString());
			else
				return string.Format("{0}{1}{2}{3}%",
					NrTSingleton<CTextParser>.Instance.GetTextColor("1101"),
					abilityName,
					NrTSingleton<CTextParser>.Instance.GetTextColor("1305"),
					BattleVal.ToString());
		}

		// This is reached only when eType is none of the four defined enum values.
		return string.Empty;
	}

	void SetBattleEffetcTex(eMAGIC_CODE stype, int BattleVal, E_MAGIC_EFFECT_TYPE eType)
	{
		Visible = true;

		string abilityName = GetBattleAbilityName(stype, BattleVal, eType);

		// An empty string is the only result treated as "no effect to show".
		if (abilityName != string.Empty)
		{
			switch(eType)
			{
			case E_MAGIC_EFFECT_TYPE.MY_ALLY_ADD:
			case E_MAGIC_EFFECT_TYPE.MY_ALLY_DECREASE:
				DrawTexture_Bg.SetTexture(MY_BG);
				break;
			case E_MAGIC_EFFECT_TYPE.ENEMY_ADD:
			case E_MAGIC_EFFECT_TYPE.ENEMY_DECREASE:
				DrawTexture_Bg.SetTexture(ENEMY_BG);
				break;
			}

			Label_SkillEffect.SetText(abilityName);

			// These timestamps drive every later timing calculation in UpdateValue, UpdatePosition
			// and IsEndTime.
			StartTime = Time.time;
			EndTime = Time.time + DELETE_TIME;

			Show();

			Update();
		}
		else // 마법이 이펙트가 아닐 경우 닫힌다.
		{
			Close();
		}
	}

	private void UpdateValue()
	{
		// Elapsed time since the popup started. In FADE_OUT mode it is re-based to the final
		// FADE_OUT_TIME seconds before EndTime.
		float startTime = Time.time - StartTime;

		if (FADE_MODE == E_FADE_MODE.FADE_OUT)
		{
			// With DELETE_TIME 2 and FADE_OUT_TIME 0.1, at 1.95 s after start this gives 0.05, so
			// alphaTime is 0.5 and AlphaValue is 0.5. Earlier than 1.9 s the value is negative, so
			// AlphaValue comes out above 1.
			startTime = Time.time - (EndTime - FADE_OUT_TIME);
		}

		float alphaTime	= Mathf.Min(startTime / FADE_ALPHA_TIME, 1.0f);
		float scaleTime	= Mathf.Min(startTime / FADE_SCALE_TIME, 1.0f);


		if (FADE_MODE == E_FADE_MODE.FADE_IN || RaiseMode == UI_RAISE_MODE.RAISE_BOUNCE_DOWN)
		{
			// This replaces the 1.0 cap with a 0.7 floor and no upper limit, so alpha never starts
			// below 0.7 in these modes.
			alphaTime = Mathf.Max(startTime / FADE_ALPHA_TIME, 0.7f);
		}

		switch (FADE_MODE)
		{
			case E_FADE_MODE.FADE_IN:
				// Alpha follows alphaTime only while AlphaValue is at most 1; once it passes 1, it
				// stays frozen.
				AlphaValue = (1.0f >= AlphaValue) ? alphaTime : AlphaValue;

				if (RaiseMode == 0)
				{
					// In RAISE_UP, the scale shrinks from SCALE_SIZE_MAX toward 0 over
					// FADE_SCALE_TIME. For example, at 0.25 s of 0.5 s it is 1.5 × 0.5 = 0.75,
					// which the Max below lifts to 1.
					ScaleValue = (ScaleValue >= 1.0f) ? SCALE_SIZE_MAX * (1.0f - scaleTime) : 1.0f;
				}
				break;
			case E_FADE_MODE.FADE_OUT:
				AlphaValue = 1.0f - alphaTime;
				break;
		}
		// ScaleValue never leaves this method below 1.
		ScaleValue = Mathf.Max(1.0f, ScaleValue);
	}

	private void SetTexturesSetting(float fScaleValue)
	{
		this.SetAlpha(AlphaValue);
	}

	public E_FADE_MODE FADE_MODE=E_FADE_MODE.FADE_OUT;
	UI_RAISE_MODE mRaiseMode;

	/// <summary>
	/// RaiseMode 0 is RAISE_UP. In that mode the popup waits DELAY_RAISE_TIME and then moves y by
	/// Speed on each call, so the movement depends on the call count rather than on elapsed time.
	/// </summary>
	public void UpdatePosition()
	{
		if (RaiseMode == 0)
		{
			Speed = -0.5f;
			if (StartTime + DELAY_RAISE_TIME <= Time.time)
                mPixelRange.y = mPixelRange.y + Speed;
		}
		else if (RaiseMode == UI_RAISE_MODE.RAISE_BOUNCE_DOWN)
		{
            // These are cumulative phase ends in seconds after StartTime: enlarge to 0.15, shrink
            // to 0.2, hold to 1.1, fade to 1.5.
            float enlargeTime = 0.15f;
            float lessenTime = enlargeTime + 0.05f; 
			float maxViewTime = lessenTime + 0.9f;  
            float fadeTime = maxViewTime + 0.4f;    

            if (StartTime + enlargeTime >= Time.time)
            {
                float intialScale = 1.3f;
                float gap = 0.2f;
                float viewposY = -100f;

                // Adding 0.0001 keeps nowTime above zero, so the division on the next line cannot
                // divide by zero on the first frame.
                float nowTime = Time.time - StartTime + 0.0001f;
                float time = enlargeTime / nowTime;
                // The offset runs from a large value toward 0. For example, at 0.075 s the ratio
                // is 2, so y is -100; at 0.15 s the ratio is 1, so y is 0.
                mPixelRange.y = viewposY * (time - 1.0f);

                float allTime = nowTime / enlargeTime;
                // Scale grows linearly from 1.3 to 1.5 across the enlarge phase; it is 1.4 at the
                // halfway point.
                ScaleValue = intialScale + gap * allTime;
            }
            else if (StartTime + lessenTime >= Time.time)
            {
                float intialScale = 1.4f;
                float nowTime = Time.time - StartTime + 0.0001f;
                float time = nowTime / lessenTime;
				float viewposY = -10f;
                // This is added on each call rather than computed from time, so the total drop
                // depends on how many frames fall in this 0.05 s window.
                mPixelRange.y += viewposY;
                ScaleValue = intialScale + (time - 1.0f); // -1.0f ~ 0.0f 사이
            }
            else if (StartTime + maxViewTime >= Time.time) // 전부 다 보여 질 경우
            {
            }
            else if (StartTime + fadeTime >= Time.time)
            {
                float intialScale = 1.4f;
                float nowTime = Time.time - StartTime + 0.0001f;
                float time = nowTime / fadeTime;
                // At 1.1 s the scale is about 1.4 + 0.1 × 1.1 / 1.5 ≈ 1.47, rising to 1.5 at 1.5
                // s.
                ScaleValue = intialScale + time * 0.1f;
                // This lengthens the timings that UpdateValue divides by, slowing the alpha and
                // scale curves to 0.4 s for the fade phase.
                FADE_OUT_TIME = FADE_SCALE_TIME = FADE_ALPHA_TIME = 0.4f;
                
            }
		}
	}

	public override void Update()
	{
			this.Hide();
	}

	public bool IsEndTime()
	{
        // EndTime is 0 until SetBattleEffetcTex runs, so a fresh instance reports true.
        if (EndTime <= Time.time)
            return true;

        return false;
	}

	public void SetAOSPoint(int iValue)
	{
		// This replaces the whole label, dropping the name and colour codes that
		// SetBattleEffetcTex wrote.
		Label_SkillEffect.SetText(iValue.ToString());
	}
}
