/*
 * A modal keypad dialog that collects either a bounded number or a six-character code, then hands
 * the result to callbacks supplied by the caller. SetComponent binds the controls by window:
 * window 139 gets four symbol keys and six masked boxes and runs in second-pass mode, while other
 * windows get a hundred key and stay in the default number mode. Key clicks go through ClickNum or
 * AddValue into m_iInputNum or m_listScondpass. PassRefresh redraws the masks and enables Apply
 * only at six characters. Callers set limits and callbacks with SetMinMax, SetNum and SetCallback.
 * Apply validates the input, calls the apply callback and closes the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

public class InputPassDlg : EzForm
{
	/// <summary>
	/// The number mode is the enum default, so a fresh dialog starts in it until SetComponent or
	/// SetTextMode changes it.
	/// </summary>
	private enum eINPUTMODE
	{
		eINPUTMODE_NUMBER,
		eINPUTMODE_STRING,
		eINPUTMODE_SECONDPASS
	}

	private const int Btn_NUM = 14;

	private const int iSecondPassNum = 6;

	private static readonly System.Random s_random = new System.Random();

	private Action<InputPassDlg, object> m_deApply;

	private Action<InputPassDlg, object> m_deCancel;

	private object m_object_Apply;

	private object m_object_Cancel;

	private UnityForms.Button m_btBackspace;

	private UnityForms.Button m_btInit;

	private UnityForms.Button m_btHundred;

	private UnityForms.Button m_btApply;

	private UnityForms.Button m_btClose;

	/// <summary>
	/// Holds the entered characters one per entry, for string and second-pass modes, and is capped
	/// at six by AddValue.
	/// </summary>
	private List<string> m_listScondpass;

	private long m_iInputNum;

	private long m_iMinValue;

	/// <summary>
	/// When set by SetNum, the next digit replaces the preset number instead of being appended to
	/// it.
	/// </summary>
	private bool m_bReset;

	private InputPassDlg.eINPUTMODE m_eMode;

	/// <summary>
	/// Slots 0–9 hold the digit keys. Slots 10–13 hold the symbol keys and are filled only for
	/// window 139.
	/// </summary>
	private UnityForms.Button[] m_btNum = new UnityForms.Button[14];

	private UnityForms.Box[] m_bxSeconPass = new UnityForms.Box[6];

	private long m_iMaxValue = 999999999999L;

	/// <summary>
	/// Original key positions recorded in SetComponent, which ButtonRandomArrange uses as the pool
	/// of places to shuffle keys into.
	/// </summary>
	private Vector2[] m_vecBtLocation = new Vector2[14];

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eUI_ORIGINAL, ref form, "dlg_inputnumber2_mobile", (G_ID)base.WindowID, true);
		base.SetScreenCenter();
		base.ShowBlackBG();
		this.m_listScondpass = new List<string>();
	}

	/// <summary>
	/// Shows one asterisk per entered character and blanks the rest. Example: three entries give
	/// "***" followed by three empty boxes.
	/// </summary>
	private void PassRefresh()
	{
		for (int i = 0; i < 6; i++)
		{
			if (i < this.m_listScondpass.Count)
			{
				this.m_bxSeconPass[i].SetText("*");
			}
			else
			{
				this.m_bxSeconPass[i].SetText(string.Empty);
			}
		}
		// Apply stays disabled until exactly six characters are in.
		if (this.m_listScondpass.Count == 6)
		{
			this.m_btApply.controlIsEnabled = true;
		}
		else
		{
			this.m_btApply.controlIsEnabled = false;
		}
	}

	private void AddValue(string _Value)
	{
		// Input beyond six characters is dropped, but the display is still refreshed.
		if (this.m_listScondpass.Count < 6)
		{
			this.m_listScondpass.Add(_Value);
		}
		this.PassRefresh();
	}

	private void BackSpace()
	{
		int lastIdx = this.m_listScondpass.Count - 1;
		// Backspace on an empty entry does nothing.
		if (lastIdx < 0)
		{
			return;
		}
		this.m_listScondpass.RemoveAt(lastIdx);
		this.PassRefresh();
	}

	public override void SetComponent()
	{
		this.m_btBackspace = (base.GetControl("Button_Button2") as Button);
		UnityForms.Button btBackspace = this.m_btBackspace;
		btBackspace.Click = (EZValueChangedDelegate)Delegate.Combine(btBackspace.Click, new EZValueChangedDelegate(this.OnClickBackspace));
		// In window 139, Button_Button13 becomes the '@' key further down, so the zero key uses
		// Button_Button18 instead.
		if (base.WindowID == 139)
		{
			this.m_btNum[0] = (base.GetControl("Button_Button18") as Button);
		}
		else
		{
			this.m_btNum[0] = (base.GetControl("Button_Button13") as Button);
		}
		this.m_btNum[1] = (base.GetControl("Button_Button9") as Button);
		this.m_btNum[2] = (base.GetControl("Button_Button10") as Button);
		this.m_btNum[3] = (base.GetControl("Button_Button11") as Button);
		this.m_btNum[4] = (base.GetControl("Button_Button6") as Button);
		this.m_btNum[5] = (base.GetControl("Button_Button7") as Button);
		this.m_btNum[6] = (base.GetControl("Button_Button8") as Button);
		this.m_btNum[7] = (base.GetControl("Button_Button3") as Button);
		this.m_btNum[8] = (base.GetControl("Button_Button4") as Button);
		this.m_btNum[9] = (base.GetControl("Button_Button5") as Button);
		for (long digit = 0L; digit < 10L; digit += 1L)
		{
			// The boxed long stored here is unboxed by OnClickNum, so it has to stay a long.
			this.m_btNum[digit].Data = digit;
			UnityForms.Button digitButton = this.m_btNum[digit];
			digitButton.Click = (EZValueChangedDelegate)Delegate.Combine(digitButton.Click, new EZValueChangedDelegate(this.OnClickNum));
		}
		this.m_btClose = base.GetCloseButton();
		UnityForms.Button btClose = this.m_btClose;
		btClose.Click = (EZValueChangedDelegate)Delegate.Combine(btClose.Click, new EZValueChangedDelegate(this.OnClickCancel));
		if (base.WindowID == 139)
		{
			this.m_btNum[10] = (base.GetControl("Button_Button12") as Button);
			UnityForms.Button exclamationButton = this.m_btNum[10];
			exclamationButton.Click = (EZValueChangedDelegate)Delegate.Combine(exclamationButton.Click, new EZValueChangedDelegate(this.OnClickExclamationMark));
			this.m_btNum[11] = (base.GetControl("Button_Button13") as Button);
			UnityForms.Button atButton = this.m_btNum[11];
			atButton.Click = (EZValueChangedDelegate)Delegate.Combine(atButton.Click, new EZValueChangedDelegate(this.OnClickAt));
			this.m_btNum[12] = (base.GetControl("Button_Button14") as Button);
			UnityForms.Button sharpButton = this.m_btNum[12];
			sharpButton.Click = (EZValueChangedDelegate)Delegate.Combine(sharpButton.Click, new EZValueChangedDelegate(this.OnClickSharp));
			this.m_btNum[13] = (base.GetControl("Button_Button19") as Button);
			UnityForms.Button questionButton = this.m_btNum[13];
			questionButton.Click = (EZValueChangedDelegate)Delegate.Combine(questionButton.Click, new EZValueChangedDelegate(this.OnClickQuestionMark));
			this.m_btInit = (base.GetControl("Button_Button17") as Button);
			UnityForms.Button btInit = this.m_btInit;
			btInit.Click = (EZValueChangedDelegate)Delegate.Combine(btInit.Click, new EZValueChangedDelegate(this.OnClickInit));
			for (int i = 0; i < 6; i++)
			{
				this.m_bxSeconPass[i] = (base.GetControl("Box_Inputnumber" + (i + 1).ToString()) as Box);
			}
		}
		else
		{
			this.m_btInit = (base.GetControl("Button_Button12") as Button);
			UnityForms.Button btInit = this.m_btInit;
			btInit.Click = (EZValueChangedDelegate)Delegate.Combine(btInit.Click, new EZValueChangedDelegate(this.OnClickInit));
			this.m_btHundred = (base.GetControl("Button_Button14") as Button);
			UnityForms.Button btHundred = this.m_btHundred;
			btHundred.Click = (EZValueChangedDelegate)Delegate.Combine(btHundred.Click, new EZValueChangedDelegate(this.OnClickHundred));
		}
		for (long buttonIdx = 0L; buttonIdx < 14L; buttonIdx += 1L)
		{
			if (this.m_btNum[buttonIdx] != null)
			{
				this.m_vecBtLocation[buttonIdx] = this.m_btNum[buttonIdx].GetLocation();
			}
		}
		this.m_btApply = (base.GetControl("Button_Button15") as Button);
		UnityForms.Button btApply = this.m_btApply;
		btApply.Click = (EZValueChangedDelegate)Delegate.Combine(btApply.Click, new EZValueChangedDelegate(this.OnClickApply));
		this.m_btApply.controlIsEnabled = false;
		this.m_iInputNum = 0L;
		this.m_listScondpass.Clear();
		this.m_iMinValue = 0L;
		if (base.WindowID == 139)
		{
			this.m_eMode = InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS;
			// The mode is set to second-pass first, so SetTextMode leaves it unchanged.
			this.SetTextMode(4, false);
			this.PassRefresh();
		}
		else
		{
			// Number mode checks the range when Apply is pressed, so the button can be enabled
			// from the start.
			this.m_btApply.controlIsEnabled = true;
		}
	}

	public void ButtonRandomArrange()
	{
		// Holds 1–14 at first. The shuffle turns each slot into a 0-based index as it finalises
		// it.
		int[] array = new int[14];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = i + 1;
		}
		// Fisher–Yates shuffle from the end. Slots above j already hold 0-based values, and slot j
		// and below are still 1-based, so subtracting 1 from the picked value gives a permutation
		// of 0–13. Example: if j=13 picks slot 2 (value 3), slot 13 becomes 2 and slot 2 takes the
		// old value of slot 13, which is 14.
		for (int j = 13; j >= 0; j--)
		{
			int randomIdx = this.Rand(0, j);
			int picked = array[randomIdx];
			array[randomIdx] = array[j];
			array[j] = picked - 1;
		}
		for (int k = 0; k < array.Length; k++)
		{
			// Moves key k to the saved position of key array[k], passing the saved y with its sign
			// flipped.
			this.m_btNum[k].SetLocation(this.m_vecBtLocation[array[k]].x, -this.m_vecBtLocation[array[k]].y);
		}
	}

	private int Rand(int min, int max)
	{
		// Returns a value in the inclusive range [min, max]. Example: Rand(0,3) gives Next()%4,
		// which is in 0–3.
		return InputPassDlg.s_random.Next() % (max - min + 1) + min;
	}

	public override void Update()
	{
	}

	/// <summary>
	/// Both arguments are ignored. The method only switches to string mode, keeping second-pass
	/// mode if it is already set.
	/// </summary>
	public void SetTextMode(int length, bool bPass)
	{
		if (this.m_eMode != InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS)
		{
			this.m_eMode = InputPassDlg.eINPUTMODE.eINPUTMODE_STRING;
		}
		if (base.WindowID != 139)
		{
			this.m_btHundred.SetEnabled(false);
		}
	}

	public void SetMinMax(long i64Min, long i64Max)
	{
		this.m_iMinValue = i64Min;
		this.m_iMaxValue = i64Max;
		// This clamps only to the maximum. The minimum is enforced when Apply is pressed.
		this.AdjustInputNum();
	}

	public void SetNum(long i64Num)
	{
		this.m_iInputNum = i64Num;
		this.AdjustInputNum();
		this.m_bReset = true;
	}

	public void SetCallback(Action<InputPassDlg, object> a_deApply, object object_apply, Action<InputPassDlg, object> a_deCancel, object object_cancel)
	{
		this.m_deApply = a_deApply;
		this.m_deCancel = a_deCancel;
		this.m_object_Apply = object_apply;
		this.m_object_Cancel = object_cancel;
	}

	public long GetNum()
	{
		return this.m_iInputNum;
	}

	/// <summary>
	/// Joins the entries in order. Example: "1", "@", "3" gives "1@3".
	/// </summary>
	public string GetNumText()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		foreach (string current in this.m_listScondpass)
		{
			stringBuilder.Append(current);
		}
		return stringBuilder.ToString();
	}

	private void AdjustInputNum()
	{
		// Only the upper bound is clamped. Values below the minimum are left as they are.
		if (this.m_iInputNum > this.m_iMaxValue)
		{
			this.m_iInputNum = this.m_iMaxValue;
		}
	}

	private void OnClickBackspace(IUIObject obj)
	{
		if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_NUMBER)
		{
			// Drops the last digit. Example: 1234 becomes 123.
			this.m_iInputNum /= 10L;
			this.AdjustInputNum();
		}
		else if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_STRING || this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS)
		{
			this.BackSpace();
		}
	}

	private void OnClickInit(IUIObject obj)
	{
		if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_NUMBER)
		{
			this.m_iInputNum = 0L;
			this.AdjustInputNum();
		}
		else if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_STRING || this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS)
		{
			this.m_listScondpass.Clear();
			this.PassRefresh();
		}
	}

	private void OnClickHundred(IUIObject obj)
	{
		if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_NUMBER)
		{
			// Example: 12 becomes 1200, then it is cut to the maximum if it goes over.
			this.m_iInputNum *= 100L;
			this.AdjustInputNum();
		}
	}

	private void OnClickNum(IUIObject obj)
	{
		long digit = (long)obj.Data;
		this.ClickNum(digit);
	}

	private void ClickNum(long Num)
	{
		if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_NUMBER)
		{
			if (this.m_bReset)
			{
				this.m_iInputNum = 0L;
				this.m_bReset = false;
			}
			// Appends a digit. Example: 12 then 5 gives 125. With the default maximum,
			// 999999999999 followed by 9 gives 9999999999999, which still fits in a long and is
			// clamped back to the maximum.
			this.m_iInputNum = this.m_iInputNum * 10L + Num;
			this.AdjustInputNum();
		}
		else if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_STRING || this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS)
		{
			this.AddValue(Num.ToString());
		}
	}

	private void OnClickApply(IUIObject obj)
	{
		// Second-pass mode is not checked here, because PassRefresh keeps Apply disabled until six
		// characters are in. On failure, a message showing the min–max range appears and the
		// dialog stays open.
		if ((this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_NUMBER && (this.m_iInputNum < this.m_iMinValue || this.m_iInputNum > this.m_iMaxValue)) || (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_STRING && this.m_listScondpass.Count != 6))
		{
			string textByMessageBox = NrTSingleton<TableText>.Instance.GetTextByMessageBox("405");
			string message = string.Format("{0} ({1} ~ {2})", NrTSingleton<TableText>.Instance.GetTextByMessageBox("406"), this.m_iMinValue, this.m_iMaxValue);
			MsgBoxUI.Create(textByMessageBox, message);
			return;
		}
		if (this.m_deApply != null)
		{
			// The callback runs before Close, so it can still read GetNum or GetNumText from the
			// dialog.
			this.m_deApply(this, this.m_object_Apply);
		}
		base.Close();
	}

	public void OnClickCancel(IUIObject obj)
	{
		if (this.m_deCancel != null)
		{
			this.m_deCancel(this, this.m_object_Cancel);
		}
		base.Close();
	}

	public void OnClickExclamationMark(IUIObject obj)
	{
		// The symbol keys add input only in second-pass mode.
		if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS)
		{
			this.AddValue("!");
		}
	}

	public void OnClickAt(IUIObject obj)
	{
		if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS)
		{
			this.AddValue("@");
		}
	}

	public void OnClickSharp(IUIObject obj)
	{
		if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS)
		{
			this.AddValue("#");
		}
	}

	public void OnClickQuestionMark(IUIObject obj)
	{
		if (this.m_eMode == InputPassDlg.eINPUTMODE.eINPUTMODE_SECONDPASS)
		{
			this.AddValue("?");
		}
	}

	/// <summary>
	/// Both coordinates are ignored and the dialog is simply re-centred.
	/// </summary>
	public void SetPos(float posx, float posy)
	{
		base.SetScreenCenter();
	}
}
