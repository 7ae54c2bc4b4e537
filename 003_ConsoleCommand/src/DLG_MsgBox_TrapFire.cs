/*
 * Lets the player choose how many soldiers of one kind to fire, then sends the request. SetData
 * stores the kind, preset count, maximum and position. The slider, text field and plus/minus
 * buttons all write solSelNum, and all but the slider then set the slider to solSelNum/solMaxNum,
 * so the controls stay in step. OnClickFire sends GS_SOLDIER_FIRE_REQ only for a positive kind and
 * count and closes the dialog either way.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;

public class DLG_MsgBox_TrapFire : Form
{
    private int solKind;

    private int solSelNum;

    private int solMaxNum;

    private byte solSelPos;

    private UILabel LbSolName;

    private UILabel LbExplain;

    private UILabel LbChat;

    private UITexture DtSolImage;

    private UIInput TfFireSol;

    private UISlider HsSolNum;

    private UILabel LbTotalSolNum;

    private UITextButton BtCancel;

    private UITextButton BtFire;

    private UITextButton BtPlus;

    private UITextButton BtMinus;

    public override void OnInitComponent()
	{
		this.LbSolName = base.GetControl<UILabel>("La_Solname");
		this.LbExplain = base.GetControl<UILabel>("La_explain2");
		this.LbChat = base.GetControl<UILabel>("La_Chat");
		this.DtSolImage = base.GetControl<UITexture>("DT_SolImage");
		this.TfFireSol = base.GetControl<UIInput>("TF_FireSolnum");
		this.HsSolNum = base.GetControl<UISlider>("HS_Solnum");
		this.LbTotalSolNum = base.GetControl<UILabel>("La_TotalSolnum");
		this.BtCancel = base.GetControl<UITextButton>("BT_Cancel");
		this.BtFire = base.GetControl<UITextButton>("BT_Fire");
		this.BtMinus = base.GetControl<UITextButton>("BT_Minus");
		this.BtPlus = base.GetControl<UITextButton>("BT_Plus");
		this.BtCancel.Click = delegate(UITextButton obj)
		{
			base.Close();
		};
		this.BtFire.Click = new Action<UITextButton>(this.OnClickFire);
		this.HsSolNum.onChange.Add(new EventDelegate(new EventDelegate.Callback(this.OnMoveSlider)));
		this.TfFireSol.onChange.Add(new EventDelegate(new EventDelegate.Callback(this.OnInputText)));
		this.TfFireSol.onSubmit.Add(new EventDelegate(new EventDelegate.Callback(this.OnInputText)));
		this.BtMinus.Click = new Action<UITextButton>(this.OnClickMinus);
		this.BtPlus.Click = new Action<UITextButton>(this.OnClickPlus);
		this.LbChat.mLocaleGroupKey = string.Empty;
	}

	public override void OnInitData()
    {
    }

    public override void OnShow()
    {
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
    /// Controls are reset to 0 first. With a kind of 0 or less nothing else is filled and the
    /// slider stays at 0, but solSelNum still holds the passed count.
    /// </summary>
    public void SetData(int solKind, int solSel, int solMax, byte solPos)
	{
		this.solKind = solKind;
		this.solSelNum = solSel;
		this.solMaxNum = solMax;
		this.solSelPos = solPos;
		this.HsSolNum.value = 0f;
		this.TfFireSol.value = "0";
		if (solKind > 0)
		{
			this.LbSolName.text = Base_Soldier_Manager.Get_Instance().Get_SolName(solKind);
			string explainText = NrTSingleton<TableText>.Instance.GetTextByInterface("2401");
			this.LbExplain.text = explainText;
			this.DtSolImage.mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(solKind);
			this.LbTotalSolNum.text = Plugin_Common.Number_Format((long)this.solMaxNum);
			int weaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(solKind);
			// The speech line is picked at random for the soldier's weapon type.
			this.LbChat.text = NrTSingleton<NrTableSoldierSpeech>.Instance.GetRandomSpeech(1, weaponType);
			this.HsSolNum.value = (float)this.solSelNum / (float)this.solMaxNum;
		}
	}

	/// <summary>
	/// The dialog closes even when no request is sent.
	/// </summary>
	private void OnClickFire(UITextButton obj)
	{
		TsLog.Log("OnClickFire", new object[0]);
		if (this.solKind > 0 && this.solSelNum > 0)
		{
			GS_SOLDIER_FIRE_REQ req = new GS_SOLDIER_FIRE_REQ();
			req.solKind = this.solKind;
			req.solNum = this.solSelNum;
			req.solPos = this.solSelPos;
			SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_SOLDIER_FIRE_REQ, req);
		}
		base.Close();
	}

	/// <summary>
	/// Adding 0.5 before the int cast rounds to the nearest count: max 10 at 0.34 gives 3.9, so 3;
	/// at 0.36 it gives 4.1, so 4.
	/// </summary>
	private void OnMoveSlider()
	{
		float sliderCount = this.HsSolNum.value * (float)this.solMaxNum + 0.5f;
		int selNum = this.solSelNum = (int)sliderCount;
		this.TfFireSol.value = selNum.ToString();
	}

	/// <summary>
	/// Text that does not parse is ignored; values above the maximum are written back as the
	/// maximum before the slider moves.
	/// </summary>
	private void OnInputText()
	{
		int inputNum;
		if (int.TryParse(this.TfFireSol.value, out inputNum))
		{
			if (inputNum > this.solMaxNum)
			{
				this.TfFireSol.value = this.solMaxNum.ToString();
				inputNum = this.solMaxNum;
			}
			this.solSelNum = inputNum;
			float value = (float)inputNum / (float)this.solMaxNum;
			this.HsSolNum.value = value;
		}
	}

	/// <summary>
	/// Steps up by one, capped at solMaxNum, then moves the slider.
	/// </summary>
	private void OnClickPlus(UITextButton obj)
	{
		int selNum = this.solSelNum + 1;
		this.solSelNum = selNum;
		if (this.solSelNum > this.solMaxNum)
		{
			this.solSelNum = this.solMaxNum;
		}
		float value = (float)this.solSelNum / (float)this.solMaxNum;
		this.HsSolNum.value = value;
	}

	/// <summary>
	/// Steps down by one, floored at 0, then moves the slider.
	/// </summary>
	private void OnClickMinus(UITextButton obj)
	{
		int selNum = this.solSelNum - 1;
		this.solSelNum = selNum;
		if (this.solSelNum < 0)
		{
			this.solSelNum = 0;
		}
		float value = (float)this.solSelNum / (float)this.solMaxNum;
		this.HsSolNum.value = value;
	}
}
