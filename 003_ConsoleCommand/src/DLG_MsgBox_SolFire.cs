/*
 * Dialog for dismissing a chosen number of soldiers of one kind: it shows the resources returned
 * for that number and sends the fire request. SetData fills the view from the soldier tables and
 * places the slider. The slider, the text field and the plus/minus buttons all edit solSelNum and
 * keep each other in step. SetResData turns solSelNum into resource amounts, shows them in up to
 * four slots and caches them in the _nAquire fields. OnClickFire hands those cached amounts to the
 * soldier info dialog before sending the request, and closes the dialog whether or not a request
 * was sent.
 */
using UnityEngine;
using System.Collections.Generic;

using PROTOCOL;
using Protocol;
using PROTOCOL.GAME;

using PDefine = Protocol.Plugin.Define;

public class DLG_MsgBox_SolFire : Form
{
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



	/// <summary>
	/// Groups the three widgets of one resource slot (icon, background, amount label) so they are
	/// shown, hidden and filled together.
	/// </summary>
	private struct ResView
	{
		public UITexture DtRes;
		public UISprite DtResBg;
		public UILabel LbRes;

		/// <summary>
		/// The three names are looked up on the given form, so the form must already hold controls
		/// with those names.
		/// </summary>
		public void GetControl(Form form, string strRes, string strBg, string strLb)
		{
			DtRes = form.GetControl<UITexture>(strRes);
			DtResBg = form.GetControl<UISprite>(strBg);
			LbRes = form.GetControl<UILabel>(strLb);
		}
		public void Visible(bool show)
		{
			DtRes.gameObject.SetActive(show);
			DtResBg.gameObject.SetActive(show);
			LbRes.gameObject.SetActive(show);
		}

		public void SetImage(string _spriteName)
		{
			DtRes.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(_spriteName);
		}

		public void SetNum(int num)
		{
			LbRes.text = Plugin_Common.Decimal_Number_Format(num);
		}
	}

	private ResView[] resView;

	/// <summary>
	/// Soldier kind; values of zero or less mean no soldier, so SetData leaves the labels untouched
	/// and OnClickFire sends nothing.
	/// </summary>
	private int solKind;
	/// <summary>
	/// Count currently chosen for dismissal, kept between 0 and solMaxNum by every input handler.
	/// </summary>
	private int solSelNum;
	private int solMaxNum;
	private byte solSelPos;

    /// <summary>
    /// Amounts last computed by SetResData, passed on when the fire button is pressed.
    /// </summary>
    private int _nAquireRice = 0;
    private int _nAquireWood = 0;
    private int _nAquireCooper = 0;
    private int _nAquireIron = 0;

	public override void OnInitComponent()
	{
		LbSolName = GetControl<UILabel>("La_Solname");
		LbExplain = GetControl<UILabel>("La_explain2");
		LbChat = GetControl<UILabel>("La_Chat");

		DtSolImage = GetControl<UITexture>("DT_SolImage");

		TfFireSol = GetControl<UIInput>("TF_FireSolnum");
		HsSolNum = GetControl<UISlider>("HS_Solnum");

		LbTotalSolNum = GetControl<UILabel>("La_TotalSolnum");

		BtCancel = GetControl<UITextButton>("BT_Cancel");
		BtFire = GetControl<UITextButton>("BT_Fire");

		BtMinus = GetControl<UITextButton>("BT_Minus");
		BtPlus = GetControl<UITextButton>("BT_Plus");


		BtCancel.Click = (UITextButton Obj) => 
		{
			Close();    
		};
		BtFire.Click = OnClickFire;

		// Slider moves are the path that recalculates the resource amounts, through OnMoveSlider.
		HsSolNum.onChange.Add(new EventDelegate(OnMoveSlider));

		// Integer validation limits typing to whole numbers, so OnInputText's TryParse normally
		// succeeds.
		TfFireSol.validation = UIInput.Validation.Integer;
		TfFireSol.onChange.Add(new EventDelegate(OnInputText));
		TfFireSol.onSubmit.Add(new EventDelegate(OnInputText));

		BtMinus.Click = OnClickMinus;
		BtPlus.Click = OnClickPlus;


		// Slots are named with suffixes 1 to 4 and start hidden; SetResData reveals only the ones
		// it fills.
		resView = new ResView[4];
		for (int i = 0; i < 4; ++i)
		{
			ResView temp = new ResView();
			temp.GetControl(this, "DT_GetResource" + (i + 1).ToString(), "DT_GetResourceBG" + (i + 1).ToString(), "La_GetResource" + (i + 1).ToString());
			temp.Visible(false);
			resView[i] = temp;
		}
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

	public void SetData(int solKind, int solSel, int solMax, byte solPos)
	{
		this.solKind = solKind; // PDefine.eSolKind
		this.solSelNum = solSel;
		this.solMaxNum = solMax;
		this.solSelPos = solPos;
		// Widgets are reset before the kind check, so even an empty kind leaves the count at zero.
		HsSolNum.value = 0f;
		TfFireSol.value = "0";

		if (solKind <= 0)
			return;

		LbSolName.text = Base_Soldier_Manager.Get_Instance().Get_SolName(solKind);
		string solExplain = NrTSingleton<TableText>.Instance.GetTextByMessageBox("28");
		LbExplain.text = solExplain;

		DtSolImage.mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(solKind);


		LbTotalSolNum.text = Plugin_Common.Number_Format(solMaxNum);

		int weaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(solKind);
		LbChat.text = NrTSingleton<NrTableSoldierSpeech>.Instance.GetRandomSpeech(1, weaponType);

		// Places the slider at the initial selection, for example 3 of 12 gives 0.25.
		HsSolNum.value = (float)solSel / (float)solMaxNum;

		SetResData();
	}

	void SetResData()
	{
		// The constant is scaled down by 10000, so a table value of 5000 gives a rate of 0.5.
		double di = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GET_RESOURCE_RATE) * 0.0001;

		int iRiceNum = 0;
		int iWoodNum = 0;
		int iCooperNum = 0;
		int iIronNum = 0;

		iRiceNum = Base_Soldier_Manager.Get_Instance().Get_NeedRice(solKind);
		iWoodNum = Base_Soldier_Manager.Get_Instance().Get_NeedWood(solKind);
		iCooperNum = Base_Soldier_Manager.Get_Instance().Get_NeedCopper(solKind);
		iIronNum = Base_Soldier_Manager.Get_Instance().Get_NeedIron(solKind);


		// Each entry pairs a required amount (First) with its item kind (Second); resources the
		// soldier does not need are skipped.
		List<Tuple<int, long>> buildNeedList = new List<Tuple<int, long>>();

		if (iRiceNum > 0) buildNeedList.Add(Tuple.Create<int, long>(iRiceNum, (int)Protocol.Plugin.Define.eItemKind.RICE_ITEMKIND));
		if (iWoodNum > 0) buildNeedList.Add(Tuple.Create<int, long>(iWoodNum, (int)Protocol.Plugin.Define.eItemKind.WOOD_ITEMKIND));
		if (iCooperNum > 0) buildNeedList.Add(Tuple.Create<int, long>(iCooperNum, (int)Protocol.Plugin.Define.eItemKind.METAL_ITEMKIND));
		if (iIronNum > 0) buildNeedList.Add(Tuple.Create<int, long>(iIronNum, (int)Protocol.Plugin.Define.eItemKind.POSSIL_ITEMKIND));

		// Row n gives the slot for each of n resources. For example, two resources go to slots 1
		// and 2, three go to 0 to 2, and four fill 0 to 3.
		int[,] itemLayout = new int[,]{
					{0,0,0,0},
					{1,0,0,0},
					{1,2,0,0},
					{0,1,2,0},
					{0,1,2,3}
					};

		for (int i = 0; i < buildNeedList.Count; ++i)
		{
			int idx = itemLayout[buildNeedList.Count, i];
			resView[idx].Visible(true);

			// Returned amount = need × rate × count, truncated; for example, rice 100, rate 0.5
			// and 3 soldiers gives 150.
			resView[idx].SetNum((int)(buildNeedList[i].First * di * solSelNum));
			resView[idx].SetImage(Item_Total_Manager.Get_Instance().Get_Item_SpriteName(buildNeedList[i].Second));

			// Stores the same amount under its resource so OnClickFire can pass it on regardless
			// of which slot showed it.
			switch ((PDefine.eItemKind)buildNeedList[i].Second)
			{
				case PDefine.eItemKind.RICE_ITEMKIND:
					_nAquireRice = (int)(buildNeedList[i].First * di * solSelNum);
					break;
				case PDefine.eItemKind.WOOD_ITEMKIND:
					_nAquireWood = (int)(buildNeedList[i].First * di * solSelNum);
					break;
				case PDefine.eItemKind.METAL_ITEMKIND:
					_nAquireCooper = (int)(buildNeedList[i].First * di * solSelNum);
					break;
				case PDefine.eItemKind.POSSIL_ITEMKIND:
					_nAquireIron = (int)(buildNeedList[i].First * di * solSelNum);
					break;
			}
		}
	}

	void OnClickFire(UITextButton obj)
	{
		TsLog.Log("OnClickFire");
		// A fire request is sent only for a real kind and a positive count.
		if (solKind > 0 && solSelNum > 0)
		{
			// The info dialog is updated first, with the amounts from the latest SetResData call.
			DLG_Soldier_Info_Moblie info = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Soldier_Info_Moblie>(G_ID.SOLDIER_INFO_DLG);
            if (info != null)
                info.SetAcquireResource(_nAquireRice, _nAquireWood, _nAquireCooper, _nAquireIron);

            GS_SOLDIER_FIRE_REQ req = new GS_SOLDIER_FIRE_REQ();
			req.solKind = solKind;
			req.solNum = solSelNum;
			req.solPos = solSelPos;

			SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_SOLDIER_FIRE_REQ, req);
		}
		Close();
    }


	void OnMoveSlider()
	{
		// Adding 0.5 before truncating rounds to the nearest count, for example 0.5 × 7 = 3.5
		// becomes 4.
		int fireCount = (int)((HsSolNum.value * solMaxNum) + 0.5f);
		solSelNum = fireCount;
		TfFireSol.value = fireCount.ToString();

		SetResData();
	}

	/// <summary>
	/// Clamps the typed count to 0..solMaxNum and moves the slider to match; the text itself is not
	/// rewritten here.
	/// </summary>
	void OnInputText()
	{
		int fireCount;
		if (int.TryParse(TfFireSol.value, out fireCount))
		{
			if (fireCount > solMaxNum)
				fireCount = solMaxNum;
			else if (fireCount < 0)
				fireCount = 0;

			solSelNum = fireCount;
			float percent = (float)fireCount / solMaxNum;
			HsSolNum.value = percent;
		}
	}

	/// <summary>
	/// Steps the count up by one, capped at solMaxNum, and moves the slider to the matching
	/// fraction.
	/// </summary>
	void OnClickPlus(UITextButton obj)
	{
		solSelNum += 1;
		if (solSelNum > solMaxNum)
			solSelNum = solMaxNum;

		float percent = (float)solSelNum / solMaxNum;
		HsSolNum.value = percent;
	}

	/// <summary>
	/// Steps the count down by one, never below zero, and moves the slider to the matching
	/// fraction.
	/// </summary>
	void OnClickMinus(UITextButton obj)
	{
		solSelNum -= 1;
		if (solSelNum < 0)
			solSelNum = 0;

		float percent = (float)solSelNum / solMaxNum;
		HsSolNum.value = percent;
	}
}
