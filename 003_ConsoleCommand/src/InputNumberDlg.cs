/*
 * SetComponent binds ten digit keys, each carrying its digit as Data, plus the label and three
 * action keys. Typed digits build up in m_sbNum, and the label is redrawn after every key. Apply
 * or cancel calls the matching callback with its object and then closes the dialog. SetTextMode
 * needs SetComponent to have run, because it redraws the label.
 */
using System;
using UnityForms;

/// <summary>
/// A number pad: digits typed up to the mode's length (shown as '*' for a password), a backspace,
/// and the caller's apply and cancel actions.
/// </summary>
public class InputNumberDlg : EzForm
{
	public const int NUM_BUTTON = 10;

	private Action<InputNumberDlg, object> m_deApply;
	private Action<InputNumberDlg, object> m_deCancel;
	private object m_object_Apply;
	private object m_object_Cancel;
	private UnityForms.Button[] m_btNum = new UnityForms.Button[NUM_BUTTON];
	private UnityForms.Label m_laNum;
	private System.Text.StringBuilder m_sbNum = new System.Text.StringBuilder();
	private int m_nMaxLength = NUMBER_PAD_MODE.PHONE_NUMBER;
	private bool m_bPass;

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eUI_ORIGINAL, ref form, "dlg_inputnumber_mobile", (G_ID)base.WindowID, true);
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	public override void SetComponent()
	{
		for (int i = 0; i < NUM_BUTTON; i++)
		{
			m_btNum[i] = GetControl("Button_Num" + i) as UnityForms.Button;
			// The digit typed comes from Data, not from the key's slot. This is what lets
			// ButtonRandomArrange move digits between keys.
			m_btNum[i].Data = i.ToString();
			m_btNum[i].Click = OnClickNum;
		}
		m_laNum = GetControl("Label_Num") as UnityForms.Label;
		(GetControl("Button_Backspace") as UnityForms.Button).Click = OnClickBackspace;
		(GetControl("Button_Apply") as UnityForms.Button).Click = OnClickApply;
		(GetControl("Button_Cancel") as UnityForms.Button).Click = OnClickCancel;
	}

	/// <summary>
	/// How many characters the pad takes (a NUMBER_PAD_MODE) and whether they are hidden.
	/// </summary>
	public void SetTextMode(int length, bool bPass)
	{
		m_nMaxLength = length;
		m_bPass = bPass;
		Refresh_Num();
	}

	public void SetCallback(Action<InputNumberDlg, object> a_deApply, object object_apply, Action<InputNumberDlg, object> a_deCancel, object object_cancel)
	{
		m_deApply = a_deApply;
		m_object_Apply = object_apply;
		m_deCancel = a_deCancel;
		m_object_Cancel = object_cancel;
	}

	/// <summary>
	/// Puts the ten digits in a new random order on the keys.
	/// </summary>
	public void ButtonRandomArrange()
	{
		System.Random random = new System.Random();
		// Fisher–Yates shuffle: walking from 9 down to 1, slot i swaps with a random j from 0 to
		// i, so each order is equally likely.
		for (int i = NUM_BUTTON - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			object data = m_btNum[i].Data;
			m_btNum[i].Data = m_btNum[j].Data;
			m_btNum[j].Data = data;
		}
		for (int i = 0; i < NUM_BUTTON; i++)
		{
			m_btNum[i].Text = (string)m_btNum[i].Data;
		}
	}

	public string GetNumText()
	{
		return m_sbNum.ToString();
	}

	private void Refresh_Num()
	{
		// Password mode shows one '*' per digit; for example, three digits appear as '***'.
		m_laNum.Text = m_bPass ? new string('*', m_sbNum.Length) : m_sbNum.ToString();
	}

	private void OnClickNum(IUIObject obj)
	{
		// Digits beyond m_nMaxLength are dropped, but the label is still redrawn.
		if (m_sbNum.Length < m_nMaxLength)
		{
			m_sbNum.Append((string)((UnityForms.Button)obj).Data);
		}
		Refresh_Num();
	}

	private void OnClickBackspace(IUIObject obj)
	{
		if (m_sbNum.Length > 0)
		{
			m_sbNum.Length--;
		}
		Refresh_Num();
	}

	private void OnClickApply(IUIObject obj)
	{
		if (m_deApply != null)
		{
			// The callback runs before Close, so it can still read GetNumText.
			m_deApply(this, m_object_Apply);
		}
		Close();
	}

	private void OnClickCancel(IUIObject obj)
	{
		if (m_deCancel != null)
		{
			m_deCancel(this, m_object_Cancel);
		}
		Close();
	}
}
