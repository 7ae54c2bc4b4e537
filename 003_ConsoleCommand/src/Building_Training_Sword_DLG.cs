/*
 * Runs the training dialog for one territory building. Given a building cell, it lists the soldier
 * kinds the building makes and marks which are unlocked at its level. The player picks a kind, a
 * general and a count, and the dialog then sends a conscription request. OnInitComponent binds the
 * controls, and InitData must run after it to load the building, read held resources, build the
 * list, choose a general and compute the maximum count. The count is kept in m_nTrainingNum, the
 * text field and the slider, which Set_PrograssBar, Update and the input handlers keep in step.
 * Costs come from GetNeedMaterials, whose buff and general discounts feed both the
 * affordable-count search and the per-resource display.
 */
using Protocol.Plugin;
using Protocol.Plugin.Define;
using System;
using UnityEngine;
/// <summary>
/// Implements IUpdateable, and its Update method is how slider drags reach the count, since the
/// slider has no change handler bound here.
/// </summary>
public class Building_Training_Sword_DLG : Form, IUpdateable
{
	private UILabel m_laTitle;

	private UILabel m_laComment;

	private UITexture m_dtGeneral;

	private UITextButton m_btGeneral;

	private UITextButton m_btGeneral2;

	private UILabel m_laGeneral;

	private UILabel m_laStat;

	private UILabel m_laSoldierName;

	private UILabel m_laSoldierText;

	private UITexture m_dtSoldierIMG;

	private UILabel m_laHaveSol;

	private UILabel m_laHavesolnum;

	private UILabel m_laMaxSolNum;

	private UITextButton m_btFired;

	private UILabel m_laHavesol02;

	private UITextButton m_btNowCon;

	private UILabel m_laNowCon;

	private UITextButton m_btCon;

	private UILabel m_laCon;

	private UILabel m_laCashMake;

	private UILabel m_laMake;

	private UILabel m_laAtt;

	private UILabel m_laDef;

	private UILabel m_laHP;

	private UILabel m_laRange;

	private UILabel m_laEnemy;

	private UILabel m_laSuperior;

	private UILabel _laRiceCost;

	private UILabel _laWoodCost;

	private UILabel _laCooperCost;

	private UILabel _laIronCost;

	private UILabel m_laTrainSol;

	private UISlider m_hslSolAmount;

	private UIInput m_tfSolAmount;

	private UITextButton m_btMinus;

	private UITextButton m_btPlus;

	private UILabel m_La_Gold;

	private UILabel m_La_Rice;

	private UILabel m_La_Wood;

	private UILabel m_La_Copper;

	private UILabel m_La_Iron;

	private UITextButton m_btGoldAdd;

	private UITextButton m_btRiceAdd;

	private UITextButton m_btWoodAdd;

	private UITextButton m_btCopperAdd;

	private UITextButton m_btIronAdd;

	private UISprite m_DT_Rollshadow;

	private UILabel m_laInfo;

	/// <summary>
	/// Two stat rows: m_laState holds the stat names and m_laGeneral_State the matching values,
	/// filled index for index by Set_GeneralState.
	/// </summary>
	private UILabel[] m_laState = new UILabel[2];

	private UILabel[] m_laGeneral_State = new UILabel[2];

	/// <summary>
	/// Slot i in m_laNeedItem, m_dtNeedItem, btBuyResource, m_anGetItemCNT and the arrays from
	/// GetNeedMaterials all refer to the same resource, in the order Set_MineItemNum reads them;
	/// the loops in Set_TrainingInfo rely on that shared order.
	/// </summary>
	private UILabel[] m_laNeedItem = new UILabel[4];

	private UISprite[] m_dtNeedItem = new UISprite[4];

	private UITextButton[] btBuyResource = new UITextButton[4];

	private UIGrid m_grid;

	private UIScrollView m_scroll;

	/// <summary>
	/// Cell position of the building; passed to the building manager, to the general rate lookups
	/// and to the conscription request.
	/// </summary>
	private int m_nCellPos;

	/// <summary>
	/// Building_Unique of the building at the cell; selects the soldier list and the need-stat
	/// lookups.
	/// </summary>
	private int m_nSelectBDIndex;

	private int m_nSelectBDLevel;

	/// <summary>
	/// Function type of the building; compared against raw values 3 to 7 in the cost, trap-limit
	/// and text branches.
	/// </summary>
	private int m_nBuildingType;

	private long m_nSelectBDID;

	/// <summary>
	/// Kind currently shown and sent with the conscription request; set from the list, from
	/// InitData's preselection and by the slot click handlers.
	/// </summary>
	private int m_i32SelectSolKind;

	/// <summary>
	/// Set by the LoopBaseItem version of SetScrolItem to the index of the last unlocked item it
	/// bound.
	/// </summary>
	private int m_nSelectItemNum;

	/// <summary>
	/// Upper bound for the count: trap headroom for type 3, otherwise the general-dependent
	/// maximum; Update clamps typed values to it and the slider's 0..1 range maps onto it.
	/// </summary>
	private int m_nMaxTrainingNum;

	/// <summary>
	/// Slider value at the last sync; Update only reacts when the slider differs from it, and
	/// Set_PrograssBar writes it so programmatic moves are not read as drags.
	/// </summary>
	private float m_fOldTrainingValue;

	/// <summary>
	/// Count being trained; re-read from the text field in Set_TrainingInfo and On_Conscription, so
	/// the field holds the value that is actually sent.
	/// </summary>
	private int m_nTrainingNum;

	/// <summary>
	/// Selected general; zero or negative means none. It affects the maximum count, the time rate
	/// and the material discount.
	/// </summary>
	private long m_lGeneralId;

	/// <summary>
	/// Gold and time from the last Set_TrainingInfo run, handed to the confirmation box on the gold
	/// path.
	/// </summary>
	private int m_i32NeedGold;

	private long m_lConTime;

	private GameObject itemPrefab;

	/// <summary>
	/// Highest unlocked kind found by Set_SoldierList; the list slot for it is clicked
	/// automatically.
	/// </summary>
	private int m_curHighKind;

	/// <summary>
	/// Highlight sprite of the selected slot, shared by all slot click handlers so the previous
	/// highlight can be hidden.
	/// </summary>
	private UISprite m_selectSlot;

	/// <summary>
	/// Held amounts of the four resources, filled by Set_MineItemNum; Training_Num_Item,
	/// AddTrainNum and Set_TrainingInfo read this cache rather than the inventory, so it must be
	/// filled before them.
	/// </summary>
	private int[] m_anGetItemCNT = new int[4];

	/// <summary>
	/// Binds every control by its name in dataBindContext and wires the handlers; all later methods
	/// use these fields directly, so this must run before InitData.
	/// </summary>
	public override void OnInitComponent()
	{
		UITexture bgTexture = base.dataBindContext.Get<UITexture>("DT_PubBG");
		string bgPath = "Texture/Territory/";
		// The background comes from the resource cache; if loading fails it only logs a warning
		// and leaves the texture as it was.
		Texture2D texture2D = Teldetec.Memory.ResourceCache.LoadFromResources(bgPath + "territory_pub_bg") as Texture2D;
		if (texture2D != null)
		{
			bgTexture.mainTexture = texture2D;
		}
		else
		{
			Debug.LogWarning("territory_pub_bg.png load fail~~!!!");
		}
		// Prefab cloned once per soldier kind by Set_SoldierList; the as-cast yields null if the
		// asset is missing or is not a GameObject.
		itemPrefab = Resources.Load("UI/Soldier/soldier_list_item") as GameObject;
		this.m_laTitle = base.dataBindContext.Get<UILabel>("LB_title");
		UITextButton closeButton = base.dataBindContext.Get<UITextButton>("BT_Close");
		closeButton.Click = (Action<UITextButton>)delegate
		{
			Close();
		};
		this.m_grid = base.dataBindContext.Get<UIGrid>("Grid");
		this.m_scroll = base.dataBindContext.Get<UIScrollView>("ScrollView");
		this.m_laSoldierName = base.dataBindContext.Get<UILabel>("La_SolName");
		this.m_laSoldierText = base.dataBindContext.Get<UILabel>("La_SolExplain");
		this.m_dtSoldierIMG = base.dataBindContext.Get<UITexture>("DT_SolImage");
		this.m_laHaveSol = base.dataBindContext.Get<UILabel>("La_havesol");
		this.m_laHavesolnum = base.dataBindContext.Get<UILabel>("La_havesolnum");
		this.m_btFired = base.dataBindContext.Get<UITextButton>("BT_Fired");
		// Hidden until Set_SoldierInfo finds the building is type 3; when shown it toggles the
		// info label through Show_ChatWindow.
		this.m_btFired.gameObject.SetActive(false);
		this.m_btFired.Click = Show_ChatWindow;
		this.m_laMaxSolNum = base.dataBindContext.Get<UILabel>("La_maxsolnum");
		this.m_laMaxSolNum.gameObject.SetActive(false);
		this.m_laHavesol02 = base.dataBindContext.Get<UILabel>("La_havesol02");
		this.m_laHavesol02.gameObject.SetActive(false);
		this.m_dtGeneral = base.dataBindContext.Get<UITexture>("DT_G");
		this.m_btGeneral = base.dataBindContext.Get<UITextButton>("BT_Gselect");
		this.m_btGeneral.Click = On_GeneralSelect;
		this.m_btGeneral2 = base.dataBindContext.Get<UITextButton>("BT_Gselect2");
		this.m_btGeneral2.Click = On_GeneralSelect;
		this.m_laGeneral = base.dataBindContext.Get<UILabel>("La_GName");
		this.m_laStat = base.dataBindContext.Get<UILabel>("La_Stat_Detail");
		this.m_laState[0] = base.dataBindContext.Get<UILabel>("Label_Stat1");
		this.m_laState[1] = base.dataBindContext.Get<UILabel>("Label_Stat2");
		this.m_laGeneral_State[0] = base.dataBindContext.Get<UILabel>("Label_Stat1num");
		this.m_laGeneral_State[1] = base.dataBindContext.Get<UILabel>("Label_Stat2Num");
		this.m_laComment = base.dataBindContext.Get<UILabel>("Label_Comment01");
		this.m_btNowCon = base.dataBindContext.Get<UITextButton>("BT_cashmake");
		// The boxed byte in data tells On_Conscription which path to take: 1 opens the gold
		// confirmation and 0 requests directly. It must stay a byte because the handler unboxes it
		// with (byte).
		this.m_btNowCon.data = (byte)1;
		this.m_btNowCon.Click = On_Conscription;
		this.m_laNowCon = base.dataBindContext.Get<UILabel>("La_cashnum");
		this.m_btCon = base.dataBindContext.Get<UITextButton>("BT_make");
		this.m_btCon.data = (byte)0;
		this.m_btCon.Click = On_Conscription;
		this.m_laCon = base.dataBindContext.Get<UILabel>("La_maketime");
		this.m_laCashMake = base.dataBindContext.Get<UILabel>("La_cashmake");
		this.m_laMake = base.dataBindContext.Get<UILabel>("La_make");
		this.m_laAtt = base.dataBindContext.Get<UILabel>("La_AttackNum");
		this.m_laDef = base.dataBindContext.Get<UILabel>("La_DefenseNum");
		this.m_laHP = base.dataBindContext.Get<UILabel>("La_StaminaNum");
		this.m_laRange = base.dataBindContext.Get<UILabel>("La_SpeedNum");
		this.m_laEnemy = base.dataBindContext.Get<UILabel>("La_EnemyNum");
		this.m_laSuperior = base.dataBindContext.Get<UILabel>("La_SuperiorNum");
		this._laRiceCost = base.dataBindContext.Get<UILabel>("La_RiceCostNum");
		this._laWoodCost = base.dataBindContext.Get<UILabel>("La_WoodCostNum");
		this._laCooperCost = base.dataBindContext.Get<UILabel>("La_CopperCostNum");
		this._laIronCost = base.dataBindContext.Get<UILabel>("La_IronCostNum");
		this.m_laNeedItem[0] = base.dataBindContext.Get<UILabel>("La_RiceNum");
		this.m_laNeedItem[1] = base.dataBindContext.Get<UILabel>("La_WoodNum");
		this.m_laNeedItem[2] = base.dataBindContext.Get<UILabel>("La_CopperNum");
		this.m_laNeedItem[3] = base.dataBindContext.Get<UILabel>("La_IronNum");
		this.m_dtNeedItem[0] = base.dataBindContext.Get<UISprite>("DT_RiceIcon02");
		this.m_dtNeedItem[1] = base.dataBindContext.Get<UISprite>("DT_WoodIcon02");
		this.m_dtNeedItem[2] = base.dataBindContext.Get<UISprite>("DT_CopperIcon02");
		this.m_dtNeedItem[3] = base.dataBindContext.Get<UISprite>("DT_IronIcon02");
		this.m_hslSolAmount = base.dataBindContext.Get<UISlider>("HS_Solnum");
		this.m_tfSolAmount = base.dataBindContext.Get<UIInput>("TF_Solnum");
		// Number pad and integer validation limit typing, but the value can still be empty or too
		// large; Update clamps the upper side, and the handlers treat unparsable text as 0.
		this.m_tfSolAmount.keyboardType = UIInput.KeyboardType.NumberPad;
		this.m_tfSolAmount.validation = UIInput.Validation.Integer;
		// Submit recomputes everything from the typed value; typing without submitting is only
		// clamped by Update.
		this.m_tfSolAmount.onSubmit.Add(new EventDelegate(On_InputText));
		this.m_btMinus = base.dataBindContext.Get<UITextButton>("BT_HSMinus");
		this.m_btMinus.Click = On_Minus_Button;
		this.m_btPlus = base.dataBindContext.Get<UITextButton>("BT_HSPlus");
		this.m_btPlus.Click = On_Plus_Button;
		this.m_laTrainSol = base.dataBindContext.Get<UILabel>("La_TrainSol");
		// Each buy button's data is an int item id that OnClickBuyResource unboxes with (int); the
		// four ids are the ones Set_MineItemNum reads into slots 0 to 3.
		this.btBuyResource[0] = base.dataBindContext.Get<UITextButton>("BT_Rice");
		this.btBuyResource[0].Click = OnClickBuyResource;
		this.btBuyResource[0].data = 600001;
		this.btBuyResource[1] = base.dataBindContext.Get<UITextButton>("BT_Wood");
		this.btBuyResource[1].Click = OnClickBuyResource;
		this.btBuyResource[1].data = 600011;
		this.btBuyResource[2] = base.dataBindContext.Get<UITextButton>("BT_Copper");
		this.btBuyResource[2].Click = OnClickBuyResource;
		this.btBuyResource[2].data = 600021;
		this.btBuyResource[3] = base.dataBindContext.Get<UITextButton>("BT_Iron");
		this.btBuyResource[3].Click = OnClickBuyResource;
		this.btBuyResource[3].data = 600031;
		this.m_La_Gold = base.dataBindContext.Get<UILabel>("LB_GoldRemain");
		this.m_La_Rice = base.dataBindContext.Get<UILabel>("LB_RiceRemain");
		this.m_La_Wood = base.dataBindContext.Get<UILabel>("LB_WoodRemain");
		this.m_La_Copper = base.dataBindContext.Get<UILabel>("LB_CopperRemain");
		this.m_La_Iron = base.dataBindContext.Get<UILabel>("LB_IronrRemain");
		this.m_btGoldAdd = base.dataBindContext.Get<UITextButton>("BT_GoldBuy");
		// Only the gold button goes to OnClick_BuyResource, and its id is boxed as a long because
		// that handler unboxes with (long); a boxed int would throw InvalidCastException there.
		this.m_btGoldAdd.data = 700001L;
		this.m_btGoldAdd.Click = OnClick_BuyResource;
		this.m_btRiceAdd = base.dataBindContext.Get<UITextButton>("BT_RiceBuy");
		this.m_btRiceAdd.data = 600001;
		this.m_btRiceAdd.Click = OnClickBuyResource;
		this.m_btWoodAdd = base.dataBindContext.Get<UITextButton>("BT_WoodBuy");
		this.m_btWoodAdd.data = 600011;
		this.m_btWoodAdd.Click = OnClickBuyResource;
		this.m_btCopperAdd = base.dataBindContext.Get<UITextButton>("BT_CopperBuy");
		this.m_btCopperAdd.data = 600021;
		this.m_btCopperAdd.Click = OnClickBuyResource;
		this.m_btIronAdd = base.dataBindContext.Get<UITextButton>("BT_IronBuy");
		this.m_btIronAdd.data = 600031;
		this.m_btIronAdd.Click = OnClickBuyResource;
		this.m_laInfo = base.dataBindContext.Get<UILabel>("La_info");
		// The info label and layer 8 start hidden; Show_ChatWindow toggles them together.
		this.m_laInfo.gameObject.SetActive(false);
		SetShowLayer(8, false);
		this.m_DT_Rollshadow = base.dataBindContext.Get<UISprite>("DT_Rollshadow");
		this.m_DT_Rollshadow.transform.localEulerAngles = new Vector3(this.m_DT_Rollshadow.transform.localPosition.x, 0f - this.m_DT_Rollshadow.transform.localPosition.y, -0.3f);
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// Puts the scroll view's panel one depth above the container, so the list draws over the
		// dialog body.
		this.m_scroll.GetComponent<UIPanel>().depth = base.container.depth+1;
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
	/// Entry point, and the order of steps matters: Set_MineItemNum fills held counts before any
	/// count or cost work. Set_SoldierList fixes the selected kind that Set_General uses for its
	/// rate lookups. The final Set_Training_Count and Set_TrainingInfo then recompute with both in
	/// place.
	/// </summary>
	public void InitData(int a_nCellpos)
	{
		this.m_nCellPos = a_nCellpos;
		// The building is used without a null check, so the cell must hold a user building.
		Building building = Common_Building_Manager.Get_UserBuilding(this.m_nCellPos);
		this.m_nSelectBDIndex = building.Building_Unique;
		this.m_nSelectBDLevel = building.Level;
		this.m_nSelectBDID = building.BuildingID;
		// The function type comes from the building's unique id and is later compared as a raw int
		// in several branches.
		this.m_nBuildingType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
		Set_Text((eBUILDINGTYPE)this.m_nBuildingType);
		Set_MineItemNum();
		Set_SoldierList();
		Set_General();
		Set_Training_Count();
		Set_TrainingInfo();
	}

	/// <summary>
	/// For callers holding a button whose data is the cell position. After a normal init it
	/// switches to the requested kind, but only if that kind is in this building's make list;
	/// otherwise the highest unlocked kind stays selected.
	/// </summary>
	public void InitData(UITextButton a_nButton, int a_nSelectSolKind)
	{
		// The boxed data must be an int, since it is unboxed with (int).
		this.InitData((int)a_nButton.data);
		int[] makeSolKinds = Base_Soldier_Manager.Get_Instance().Get_MakeSol_byBDIndex(this.m_nSelectBDIndex);
		int slotIdx = -1;
		for (int i = 0; i < makeSolKinds.Length; i++)
		{
			if (makeSolKinds[i] == a_nSelectSolKind)
			{
				slotIdx = i;
				break;
			}
		}
		if (slotIdx >= 0)
		{
			// Selecting by kind refreshes the panels but does not move the slot highlight, which
			// stays on the slot clicked during Set_SoldierList.
			this.On_SelectSoldier(a_nSelectSolKind);
		}
	}

	/// <summary>
	/// Opens the store and chooses its tab from the id: the four resource ids select the material
	/// tab and the gold id selects the cash tab. Any other id returns without choosing a tab, after
	/// the store is already open and the grid hidden.
	/// </summary>
	private void OnClick_BuyResource(UITextButton obj)
	{
		if (obj.data == null)
		{
			return;
		}
		Store_Dlg storeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
		if (storeDlg == null)
		{
			return;
		}
		// The grid is hidden while the child dialog is up and shown again through CloseEvent; the
		// item dialog and the general picker use the same pattern.
		this.m_grid.gameObject.SetActive(false);
		storeDlg.CloseEvent = delegate
		{
			this.m_grid.gameObject.SetActive(true);
		};
		long itemUnique = (long)obj.data;
		if (itemUnique != 600001 && itemUnique != 600011 && itemUnique != 600021 && itemUnique != 600031)
		{
			if (itemUnique != 700001)
			{
				return;
			}
			storeDlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
		}
		else
		{
			storeDlg.Set_UserInfo(Store_Dlg.TB_INDEX.MATERIALINDEX);
		}
	}

	/// <summary>
	/// Builds the bundle name from the 128 image path, with an _and suffix on Android and _ios
	/// otherwise; for a path X on Android that is X_and.assetbundle. The returned texture is used
	/// as is.
	/// </summary>
	public Texture2D SolList_128BundleDownload(int a_nSolKind)
	{
		string image_Index = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128(a_nSolKind);
		string bundleName = string.Empty;
		if (TsPlatform.IsAndroid)
		{
			bundleName = string.Format("{0}_and.assetbundle", image_Index);
		}
		else
		{
			bundleName = string.Format("{0}_ios.assetbundle", image_Index);
		}
		return TsPlatform.Operator.GetTextureAtFile(bundleName);
	}

	/// <summary>
	/// Uses the same naming as the 128 loader, but with the 512 image, and hands it to
	/// BundleLoadManager to fill the given texture; a_nBuildingLevel does not enter the name.
	/// </summary>
	public void BundleDownload(UITexture a_dtSolIMG, int a_nSolKind, int a_nBuildingLevel)
	{
		string bundleName = string.Empty;
		string image_Index = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_512(a_nSolKind);
		if (TsPlatform.IsAndroid)
		{
			bundleName = string.Format("{0}_and.assetbundle", image_Index);
		}
		else
		{
			bundleName = string.Format("{0}_ios.assetbundle", image_Index);
		}
		BundleLoadManager.Load(a_dtSolIMG, bundleName, this, true);
	}

	public void Update()
	{
		if (this.m_hslSolAmount.value != this.m_fOldTrainingValue)
		{
			// The count is the slider value times the maximum, written as value*100 / (100/max).
			// Example: max 40 and value 0.5 give 50 / 2.5 = 20.
			int sliderCount = (int)(this.m_hslSolAmount.value * 100f / (100f / (float)this.m_nMaxTrainingNum));
			if (sliderCount % 1 == 0)
			{
				this.m_nTrainingNum = sliderCount;
				// A result of 0 becomes 1, so the left end of the slider still means one unit.
				if (this.m_nTrainingNum == 0)
				{
					this.m_nTrainingNum = 1;
				}
				this.m_tfSolAmount.value = this.m_nTrainingNum.ToString();
				this.m_fOldTrainingValue = this.m_hslSolAmount.value;
				Set_TrainingInfo();
			}
		}
		// Clamps the typed value to the maximum on every call; values below range or unparsable
		// text are left to the handlers.
		if (this.m_tfSolAmount.value != string.Empty)
		{
			int typedCount = 0;
			// A parse failure leaves 0, which is never above the maximum, so the field keeps what
			// was typed.
			int.TryParse(this.m_tfSolAmount.value, out typedCount);
			if (typedCount > this.m_nMaxTrainingNum)
			{
				this.m_tfSolAmount.value = this.m_nMaxTrainingNum.ToString();
			}
		}
	}

	/// <summary>
	/// Opens the item dialog for the resource id in the button's data and gives it CheckItemUse as
	/// its item check.
	/// </summary>
	private void OnClickBuyResource(UITextButton obj)
	{
		int iID = (int)obj.data;
		DLG_CustomUserItem customUserItemDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (customUserItemDlg != null)
		{
			this.m_grid.gameObject.SetActive(false);
			customUserItemDlg.CloseEvent = delegate
			{
				this.m_grid.gameObject.SetActive(true);
			};
			customUserItemDlg.SetItemListResource(iID);
			customUserItemDlg.CheckItemUse = CheckItemUse;
		}
	}

	/// <summary>
	/// Returns true only when Item_Total_Manager has no entry for the kind.
	/// </summary>
	private bool CheckItemUse(long kind)
	{
		Item_Total_Info itemInfo = Item_Total_Manager.Get_Instance().Get_Value(kind);
		return itemInfo == null;
	}

	/// <summary>
	/// Closes the custom item dialog if UIMgr still holds one; the argument is ignored.
	/// </summary>
	private void CloseProcess(object obj)
	{
		DLG_CustomUserItem customUserItemDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM, string.Empty);
		if (customUserItemDlg != null)
		{
			customUserItemDlg.Close();
		}
	}

	/// <summary>
	/// Accessors for the building chosen by InitData; they return zero before it has run.
	/// </summary>
	public int GetBuildingUnique()
	{
		return this.m_nSelectBDIndex;
	}

	public long GetBuildingID()
	{
		return this.m_nSelectBDID;
	}

	/// <summary>
	/// Does nothing when the field is empty. Otherwise it reads the count from the field, with
	/// failure giving 0, then branches on the boxed byte set in OnInitComponent. The event trigger
	/// fires for both buttons, with the name BT_make and the button's byte.
	/// </summary>
	private void On_Conscription(UITextButton obj)
	{
		if (this.m_tfSolAmount.value == string.Empty)
		{
			return;
		}
		int.TryParse(this.m_tfSolAmount.value, out this.m_nTrainingNum);
		if ((byte)obj.data == 0)
		{
			On_Conscription();
		}
		else
		{
			// Data_Init receives the gold and time from the last Set_TrainingInfo run, so these
			// must match the current count. It also receives the OK and NO callbacks that decide
			// whether the request is sent.
			Territory_MessageBox_DLG messageBox = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.MESSAGEBOX_TERRITORY, string.Empty);
			if (messageBox != null)
			{
				messageBox.Data_Init(On_OK, this.m_i32NeedGold, On_NO, this.m_lConTime, this.m_nCellPos, eTerritoryMsgBox_Type.eSOLDIER_NOW_TRAINING);
				messageBox.container.Open<Territory_MessageBox_DLG>();
			}
		}
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY, "BT_make", obj.data);
	}

	/// <summary>
	/// Confirmation accepted: sends the gold-paid request.
	/// </summary>
	public void On_OK(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		On_Now_Conscription();
	}

	/// <summary>
	/// Confirmation declined: only closes the box, and the training dialog stays open.
	/// </summary>
	public void On_NO(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		Territory_MessageBox_DLG messageBox = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.MESSAGEBOX_TERRITORY, string.Empty);
		if (messageBox != null)
		{
			messageBox.Close();
		}
	}

	/// <summary>
	/// Sends the request with mode 0 and the current cell, kind, count and general, then closes the
	/// dialog; the values are whatever the fields hold at this moment.
	/// </summary>
	private void On_Conscription()
	{
		Common_Building_Manager.Troops_Conscription(this.m_nCellPos, this.m_i32SelectSolKind, this.m_nTrainingNum, 0, this.m_lGeneralId);
		base.Close();
	}

	/// <summary>
	/// Same request with mode 1; reached only through the confirmation box's OK.
	/// </summary>
	private void On_Now_Conscription()
	{
		Common_Building_Manager.Troops_Conscription(this.m_nCellPos, this.m_i32SelectSolKind, this.m_nTrainingNum, 1, this.m_lGeneralId);
		base.Close();
	}

	private void On_InputText()
	{
		this._InPut_Text();
	}

	/// <summary>
	/// Shared by submit and the plus and minus buttons. It parses the field (0 on failure) and
	/// writes the count back through Set_PrograssBar so the slider and field agree. It then
	/// refreshes time, gold and materials.
	/// </summary>
	private void _InPut_Text()
	{
		int typedCount = 0;
		int.TryParse(this.m_tfSolAmount.value, out typedCount);
		this.Set_PrograssBar(typedCount);
		Set_TrainingInfo();
	}

	private void On_Plus_Button(UITextButton obj)
	{
		// Plays the click sound, then adds one to the field value. There is no upper check here;
		// the next Update clamps the field to the maximum.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		int typedCount = 0;
		int.TryParse(this.m_tfSolAmount.value, out typedCount);
		int nextCount = ++typedCount;
		this.m_tfSolAmount.value = nextCount.ToString();
		this._InPut_Text();
	}

	private void On_Minus_Button(UITextButton obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		int typedCount = 0;
		int.TryParse(this.m_tfSolAmount.value, out typedCount);
		// Decrements but never below 1. Example: field 1 gives max(1, 0) = 1, and an empty field
		// parses to 0 and also gives 1.
		int nextCount = Math.Max(1, --typedCount);
		this.m_tfSolAmount.value = nextCount.ToString();
		this._InPut_Text();
	}

	/// <summary>
	/// List-item path: if the toggle's active sprite has no name, it gets a default slot sprite and
	/// the atlas that holds it; then the kind in clickData is selected.
	/// </summary>
	private void On_SelectSoldier(LoopBaseItem obj)
	{
		UISprite selectSprite = obj.selectItem_Toggle.activeSprite.GetComponent<UISprite>();
		if (string.IsNullOrEmpty(selectSprite.spriteName))
		{
			selectSprite.spriteName = "Win_T_SlotSelect";
			selectSprite.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(selectSprite.spriteName);
		}
		On_SelectSoldier((int)obj.clickData);
	}

	/// <summary>
	/// Central selection step: upkeep costs, info panel, stats, then maximum count and training
	/// info. Set_Training_Count must come before Set_TrainingInfo, because the latter reads the
	/// count the former writes into the field.
	/// </summary>
	private void On_SelectSoldier(int i32SelectSolKind)
	{
		this.m_i32SelectSolKind = i32SelectSolKind;
		this.SetKeepCostInfo(this.m_i32SelectSolKind);
		Set_SoldierInfo();
		Set_MakeSolConditionList();
		Set_Training_Count();
		Set_TrainingInfo();
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY, "NLB_Sol", this.m_i32SelectSolKind);
	}

	/// <summary>
	/// Picks the title and label texts by building function, and each case also fires a placement
	/// event with a fixed key. Types outside the five cases leave the labels unchanged.
	/// </summary>
	private void Set_Text(eBUILDINGTYPE a_FucType)
	{
		switch (a_FucType)
		{
		case eBUILDINGTYPE.SWORDSTABLES:
			this.m_laTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("29");
			this.m_laHaveSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("203");
			this.m_laTrainSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("200");
			this.m_laCashMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("201");
			this.m_laMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("202");
			NrTSingleton<TapjoyEventManager>.Instance.Placement("infantry_training");
			break;
		case eBUILDINGTYPE.HORSERACE:
			this.m_laTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("30");
			this.m_laHaveSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("203");
			this.m_laTrainSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("200");
			this.m_laCashMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("201");
			this.m_laMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("202");
			NrTSingleton<TapjoyEventManager>.Instance.Placement("archer_training");
			break;
		case eBUILDINGTYPE.ARCHERYRANGES:
			this.m_laTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("31");
			this.m_laHaveSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("203");
			this.m_laTrainSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("200");
			this.m_laCashMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("201");
			this.m_laMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("202");
			NrTSingleton<TapjoyEventManager>.Instance.Placement("cavalry_training");
			break;
		// The two non-soldier cases share texts 799 and 800 for the make labels, while the three
		// soldier buildings share texts 200 to 203.
		case eBUILDINGTYPE.SIEGE:
			this.m_laTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("28");
			this.m_laHaveSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("802");
			this.m_laTrainSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("801");
			this.m_laCashMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("799");
			this.m_laMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("800");
			NrTSingleton<TapjoyEventManager>.Instance.Placement("siege_making");
			break;
		case eBUILDINGTYPE.TRAP:
			this.m_laTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("27");
			this.m_laHaveSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("797");
			this.m_laTrainSol.text = NrTSingleton<TableText>.Instance.GetTextByInterface("798");
			this.m_laCashMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("799");
			this.m_laMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("800");
			NrTSingleton<TapjoyEventManager>.Instance.Placement("trap_making");
			break;
		}
	}

	/// <summary>
	/// Builds one slot per kind the building makes, picks the highest unlocked kind, and clicks
	/// that slot so the selection and highlight start there.
	/// </summary>
	private void Set_SoldierList()
	{
		// Kinds come from the building's make list, and the slot order in the grid follows that
		// list.
		int[] solKinds = Base_Soldier_Manager.Get_Instance().Get_MakeSol_byBDIndex(this.m_nSelectBDIndex);
		for (int i = 0; i < solKinds.Length; i++)
		{
			// The soldier list is assumed ordered by the building level that unlocks each kind.
			// The first kind that cannot be made ends the scan, and the one before it becomes the
			// highest selectable kind. If index 0 is already locked, solKinds[i - 1] reads index -1
			// and throws.
			if (!Base_Soldier_Manager.Get_Instance().Is_MakeSol(solKinds[i], this.m_nSelectBDLevel))
			{
				this.m_curHighKind = solKinds[i - 1];
				this.m_i32SelectSolKind = this.m_curHighKind;
				break;
			}
		}
		// From building level 22 the last kind in the list is chosen, whatever the scan found.
		if (this.m_nSelectBDLevel >= 22)
		{
			this.m_curHighKind = solKinds[solKinds.Length - 1];
			this.m_i32SelectSolKind = this.m_curHighKind;
		}
		for (int j = 0; j < solKinds.Length; j++)
		{
			GameObject itemObject = NGUITools.AddChild(this.m_grid.gameObject, this.itemPrefab);
			itemObject.gameObject.SetActive(true);
			SetScrolItem(itemObject, solKinds[j]);
			if (this.m_curHighKind == solKinds[j])
			{
				// Calling the slot's own Click runs the handler set in SetScrolItem, which selects
				// the kind and shows its highlight, just as a tap would.
				itemObject.GetComponent<UITextButton>().Click(itemObject.GetComponent<UITextButton>());
				this.m_scroll.centerOnChild = itemObject.transform.GetComponent<UICenterOnChild>();
			}
		}
		// Reposition lays out the new children. The refresh after it also covers the case where no
		// slot matched m_curHighKind and so none was clicked.
		this.m_grid.Reposition();
		Set_SoldierInfo();
		SetKeepCostInfo(this.m_i32SelectSolKind);
		Set_MakeSolConditionList();
	}

	/// <summary>
	/// Binding for LoopBaseItem lists: it stores the kind in clickData for On_SelectSoldier, fills
	/// image, name and tier, and shows the lock icon for kinds not makeable at the building level.
	/// </summary>
	private void SetScrolItem(LoopBaseItem _item, object _data)
	{
		int solKind = (int)_data;
		_item.clickData = solKind;
		_item.Click = On_SelectSoldier;
		_item.dataContext.Get<UITexture>("DT_Sol").mainTexture = SolList_128BundleDownload(solKind);
		_item.dataContext.Get<UILabel>("La_Solname").text = Base_Soldier_Manager.Get_Instance().Get_SolName(solKind);
		_item.dataContext.Get<UILabel>("La_Tier").text = Base_Soldier_Manager.Get_Instance().Get_Tier(solKind).ToString();
		UISprite lockIcon = _item.dataContext.Get<UISprite>("DT_LockIcon");
		if (Base_Soldier_Manager.Get_Instance().Is_MakeSol(solKind, this.m_nSelectBDLevel))
		{
			lockIcon.gameObject.SetActive(false);
			this.m_nSelectItemNum = _item.index;
		}
		else
		{
			lockIcon.gameObject.SetActive(true);
		}
		UITexture levelTexture = _item.dataContext.Get<UITexture>("DT_Level");
	}

	private void OnChnageToggle(object sender)
	{
	}

	/// <summary>
	/// Binding for the prefab clones: it finds children by exact name among all descendant
	/// transforms, the root included, and if a name repeats the last match wins. The prefab must
	/// contain all five named children, because their variables are used later without null checks.
	/// </summary>
	private void SetScrolItem(GameObject _item, int solKind)
	{
		int num = solKind;
		Transform[] componentsInChildren = _item.GetComponentsInChildren<Transform>();
		UITextButton slotButton = _item.GetComponent<UITextButton>();
		UITexture utexture = null;
		UILabel nameLabel = null;
		UILabel tierLabel = null;
		UISprite lockIcon = null;
		UISprite DT_Select = null;
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Transform child = componentsInChildren[i];
			if (child.name.CompareTo("DT_Sol") == 0)
			{
				utexture = child.GetComponent<UITexture>();
			}
			else if (child.name.CompareTo("La_Solname") == 0)
			{
				nameLabel = child.GetComponent<UILabel>();
			}
			else if (child.name.CompareTo("La_Tier") == 0)
			{
				tierLabel = child.GetComponent<UILabel>();
			}
			else if (child.name.CompareTo("DT_LockIcon") == 0)
			{
				lockIcon = child.GetComponent<UISprite>();
			}
			else if (child.name.CompareTo("DT_Select") == 0)
			{
				DT_Select = child.GetComponent<UISprite>();
				// Each slot's highlight starts hidden; only a clicked slot shows its highlight.
				DT_Select.gameObject.SetActive(false);
			}
		}
		slotButton.data = solKind;
		// The closure captures this slot's DT_Select. On click it selects the kind from the button
		// data, hides the highlight recorded in m_selectSlot and records this one, so at most one
		// highlight is visible.
		slotButton.Click = delegate(UITextButton sender)
		{
			int selectedKind = (int)sender.data;
			On_SelectSoldier(selectedKind);
			if (m_selectSlot != null)
			{
				m_selectSlot.gameObject.SetActive(false);
			}
			DT_Select.gameObject.SetActive(true);
			m_selectSlot = DT_Select;
		};
		// Small list images come from the 128 loader, while the large panel image in
		// Set_SoldierInfo goes through BundleDownload.
		utexture.mainTexture = SolList_128BundleDownload(num);
		nameLabel.text = Base_Soldier_Manager.Get_Instance().Get_SolName(num);
		tierLabel.text = Base_Soldier_Manager.Get_Instance().Get_Tier(num).ToString();
		if (Base_Soldier_Manager.Get_Instance().Is_MakeSol(num, this.m_nSelectBDLevel))
		{
			lockIcon.gameObject.SetActive(false);
		}
		else
		{
			lockIcon.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Refreshes the right-hand panel for the selected kind. A kind makeable at this level shows
	/// layer 5 with the count and cost controls and hides the explanation; otherwise the reverse.
	/// Set_TrainingInfo may later hide single cost slots whose need is zero.
	/// </summary>
	private void Set_SoldierInfo()
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "MENU_TAB", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		string soldierName = Base_Soldier_Manager.Get_Instance().Get_SolName(this.m_i32SelectSolKind);
		this.m_laSoldierName.text = soldierName;
		BundleDownload(this.m_dtSoldierIMG, this.m_i32SelectSolKind, 1);
		// The explanation text is set for every kind but is only shown for a kind that cannot be
		// made yet.
		this.m_laSoldierText.text = Base_Soldier_Manager.Get_Instance().Get_SolExplain_N_CanMakeText(this.m_i32SelectSolKind, this.m_nSelectBDIndex, this.m_nSelectBDLevel);
		if (Base_Soldier_Manager.Get_Instance().Is_MakeSol(this.m_i32SelectSolKind, this.m_nSelectBDLevel))
		{
			this.m_laSoldierText.gameObject.SetActive(false);
			SetShowLayer(5, true);
			this.m_laNeedItem[0].gameObject.SetActive(true);
			this.m_laNeedItem[1].gameObject.SetActive(true);
			this.m_laNeedItem[2].gameObject.SetActive(true);
			this.m_laNeedItem[3].gameObject.SetActive(true);
			this.m_dtNeedItem[0].gameObject.SetActive(true);
			this.m_dtNeedItem[1].gameObject.SetActive(true);
			this.m_dtNeedItem[2].gameObject.SetActive(true);
			this.m_dtNeedItem[3].gameObject.SetActive(true);
			btBuyResource[0].gameObject.SetActive(true);
			btBuyResource[1].gameObject.SetActive(true);
			btBuyResource[2].gameObject.SetActive(true);
			btBuyResource[3].gameObject.SetActive(true);
			this.m_laTrainSol.gameObject.SetActive(true);
			this.m_hslSolAmount.gameObject.SetActive(true);
			this.m_tfSolAmount.gameObject.SetActive(true);
			this.m_btMinus.gameObject.SetActive(true);
			this.m_btPlus.gameObject.SetActive(true);
		}
		else
		{
			this.m_laSoldierText.gameObject.SetActive(true);
			SetShowLayer(5, false);
			this.m_laNeedItem[0].gameObject.SetActive(false);
			this.m_laNeedItem[1].gameObject.SetActive(false);
			this.m_laNeedItem[2].gameObject.SetActive(false);
			this.m_laNeedItem[3].gameObject.SetActive(false);
			this.m_dtNeedItem[0].gameObject.SetActive(false);
			this.m_dtNeedItem[1].gameObject.SetActive(false);
			this.m_dtNeedItem[2].gameObject.SetActive(false);
			this.m_dtNeedItem[3].gameObject.SetActive(false);
			btBuyResource[0].gameObject.SetActive(false);
			btBuyResource[1].gameObject.SetActive(false);
			btBuyResource[2].gameObject.SetActive(false);
			btBuyResource[3].gameObject.SetActive(false);
			this.m_laTrainSol.gameObject.SetActive(false);
			this.m_hslSolAmount.gameObject.SetActive(false);
			this.m_tfSolAmount.gameObject.SetActive(false);
			this.m_btMinus.gameObject.SetActive(false);
			this.m_btPlus.gameObject.SetActive(false);
		}
		// The player character is looked up with id 1, and its soldier list is used afterwards
		// without a check, so that character must exist.
		NrSoldierList nrSoldierList = null;
		NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		if (nrCharUser != null)
		{
			nrSoldierList = nrCharUser.GetPersonInfo().m_kSoldierList;
		}
		int solCount = nrSoldierList.GetSolCount(this.m_i32SelectSolKind);
		// The owned count adds soldiers in the user's list to those of the same kind held by the
		// war manager.
		solCount += NrTSingleton<WarManager>.Instance.GetSoldierNumBykind(this.m_i32SelectSolKind);
		string haveSolText = string.Empty;
		string haveSolFormat = string.Empty;
		// Types 3 and 4 use text 699 with a COUNT tag; all other types use 204 with a solnum tag.
		if (this.m_nBuildingType == 3 || this.m_nBuildingType == 4)
		{
			haveSolFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("699");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref haveSolText, haveSolFormat, "COUNT", solCount);
		}
		else
		{
			haveSolFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("204");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref haveSolText, haveSolFormat, "solnum", solCount);
		}
		this.m_laHavesolnum.text = haveSolText;
		// Only type 3 shows the extra button and a line with the current trap count against
		// Get_MaxTrap_Num.
		if (this.m_nBuildingType == 3)
		{
			this.m_btFired.gameObject.SetActive(true);
			this.m_laMaxSolNum.gameObject.SetActive(true);
			this.m_laHavesol02.gameObject.SetActive(true);
			int trapCount = nrSoldierList.GetTrapCount();
			string trapCountFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("876");
			string trapCountText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref trapCountText, trapCountFormat, "trapnum1", trapCount, "trapnum2", Common_Building_Manager.Get_MaxTrap_Num());
			this.m_laMaxSolNum.text = trapCountText;
		}
	}

	/// <summary>
	/// Shows layer 9 with per-kind upkeep amounts for every building type except 3, where the layer
	/// is hidden. Each label is skipped if its binding is null.
	/// </summary>
	private void SetKeepCostInfo(int nSoliderKind)
	{
		if (this.m_nBuildingType != 3)
		{
			SetShowLayer(9, true);
			if (this._laRiceCost != null)
			{
				this._laRiceCost.text = Base_Soldier_Manager.Get_Instance().GetRiceCost(nSoliderKind).ToString();
			}
			if (this._laWoodCost != null)
			{
				this._laWoodCost.text = Base_Soldier_Manager.Get_Instance().GetWoodCost(nSoliderKind).ToString();
			}
			if (this._laCooperCost != null)
			{
				this._laCooperCost.text = Base_Soldier_Manager.Get_Instance().GetCooperCost(nSoliderKind).ToString();
			}
			if (this._laIronCost != null)
			{
				this._laIronCost.text = Base_Soldier_Manager.Get_Instance().GetIronCost(nSoliderKind).ToString();
			}
		}
		else
		{
			SetShowLayer(9, false);
		}
	}

	/// <summary>
	/// Sets the maximum, then the starting count. For type 3 the maximum is the per-level make
	/// count capped by trap headroom. Example: make count 10, cap 30 and 25 owned give min(10, 5) =
	/// 5; 30 or more owned give 0. The starting count is the affordable amount from
	/// Training_Num_Item.
	/// </summary>
	private void Set_Training_Count()
	{
		if (this.m_nBuildingType == 3)
		{
			this.m_nMaxTrainingNum = Territory_Total_Manager.Get_Instance().Get_MakeCount(this.m_nSelectBDIndex, this.m_nSelectBDLevel);
			int maxTrapNum = Common_Building_Manager.Get_MaxTrap_Num();
			NrSoldierList nrSoldierList = null;
			NrCharUser nrCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
			if (nrCharUser != null)
			{
				nrSoldierList = nrCharUser.GetPersonInfo().m_kSoldierList;
			}
			int trapCount = nrSoldierList.GetTrapCount();
			if (trapCount > maxTrapNum)
			{
				this.m_nMaxTrainingNum = 0;
			}
			else if (maxTrapNum - trapCount < this.m_nMaxTrainingNum)
			{
				this.m_nMaxTrainingNum = maxTrapNum - trapCount;
			}
			if (this.m_nMaxTrainingNum < 0)
			{
				this.m_nMaxTrainingNum = 0;
			}
		}
		else
		{
			// Other types ask the building manager for a maximum tied to m_lGeneralId, so this
			// must run again after the general changes.
			this.m_nMaxTrainingNum = Common_Building_Manager.Get_MaxTraining_Num(this.m_lGeneralId);
		}
		int affordableCount = Training_Num_Item();
		this.Set_PrograssBar(affordableCount);
	}

	/// <summary>
	/// Computes the time, gold and material display for the count. It returns early for a locked
	/// kind, leaving the previous values on screen.
	/// </summary>
	public void Set_TrainingInfo()
	{
		if (!Base_Soldier_Manager.Get_Instance().Is_MakeSol(this.m_i32SelectSolKind, this.m_nSelectBDLevel))
		{
			return;
		}
		// Time uses m_nTrainingNum as it is on entry, while materials below use the value re-read
		// from the field; callers keep the two equal by going through Set_PrograssBar first.
		long makeTime = Base_Soldier_Manager.Get_Instance().Get_MakeTime(this.m_i32SelectSolKind) * this.m_nTrainingNum;
		float trainingTimeDecreaseRate = Common_General.GetTrainingTimeDecreaseRate(this.m_lGeneralId, this.m_nCellPos, this.m_i32SelectSolKind, false);
		// The rate multiplies time and is shown as a percent cut. Example: rate 0.85 gives
		// round(15.0) = 15.
		int decreasePercent = (int)Math.Round((1f - trainingTimeDecreaseRate) * 100f);
		string statText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref statText, NrTSingleton<TableText>.Instance.GetTextByInterface("3102"), "GSetPer", decreasePercent);
		this.m_laStat.text = statText;
		// Example: 60 s per unit times 10 units at rate 0.85 gives 510 s; a negative product
		// clamps to 0.
		long conTime = (long)Mathf.Max(0f, (float)makeTime * trainingTimeDecreaseRate);
		this.m_laCon.text = Plugin_Common.TimeToText_Normal(conTime);
		// Gold rounds up to whole points. Example: 510 s with a point value of 60 gives ceil(8.5)
		// = 9.
		double needGold = Math.Ceiling((double)conTime / (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.SPEEDUP_GOLD_POINT));
		// The gold label takes color 1204 when held gold is below the amount needed.
		if ((double)Common_Item.GetItemNum(700001L) < needGold)
		{
			this.m_laNowCon.color = NrTSingleton<CTextParser>.Instance.GetTextColorInfo("1204");
		}
		this.m_laNowCon.text = needGold.ToString();
		this.m_i32NeedGold = (int)needGold;
		this.m_lConTime = conTime;
		// A parse failure or 0 becomes 1, so the material display is always for at least one unit.
		int.TryParse(this.m_tfSolAmount.value, out this.m_nTrainingNum);
		if (this.m_nTrainingNum == 0)
		{
			this.m_nTrainingNum = 1;
		}
		int[] needMaterials = this.GetNeedMaterials(this.m_nTrainingNum);
		// Per slot: a zero need hides the label, icon and buy button. Otherwise they are shown,
		// with the amount prefixed by color 1204 when held is below need and 1304 when it is
		// enough.
		for (int i = 0; i < this.m_anGetItemCNT.Length; i++)
		{
			if (needMaterials[i] == 0)
			{
				this.m_laNeedItem[i].gameObject.SetActive(false);
				this.m_dtNeedItem[i].gameObject.SetActive(false);
				this.btBuyResource[i].gameObject.SetActive(false);
			}
			else if (this.m_anGetItemCNT[i] < needMaterials[i])
			{
				this.m_laNeedItem[i].gameObject.SetActive(true);
				this.m_dtNeedItem[i].gameObject.SetActive(true);
				this.m_laNeedItem[i].text = NrTSingleton<CTextParser>.Instance.GetTextColor("1204") + needMaterials[i].ToString();
				this.btBuyResource[i].gameObject.SetActive(true);
			}
			else
			{
				this.m_laNeedItem[i].gameObject.SetActive(true);
				this.m_dtNeedItem[i].gameObject.SetActive(true);
				this.m_laNeedItem[i].text = NrTSingleton<CTextParser>.Instance.GetTextColor("1304") + needMaterials[i].ToString();
				this.btBuyResource[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Fills attack, defence, hp and move-speed labels for the selected kind and clears the two
	/// remaining labels.
	/// </summary>
	private void Set_MakeSolConditionList()
	{
		this.m_laAtt.text = Base_Soldier_Manager.Get_Instance().Get_Attack(this.m_i32SelectSolKind).ToString();
		this.m_laDef.text = Base_Soldier_Manager.Get_Instance().Get_Defence(this.m_i32SelectSolKind).ToString();
		this.m_laHP.text = Base_Soldier_Manager.Get_Instance().Get_Hp(this.m_i32SelectSolKind).ToString();
		this.m_laRange.text = Base_Soldier_Manager.Get_Instance().Get_MoveSpeedUI(this.m_i32SelectSolKind).ToString();
		this.m_laEnemy.text = string.Empty;
		this.m_laSuperior.text = string.Empty;
	}

	/// <summary>
	/// Reads held counts for the four resource ids into m_anGetItemCNT in the fixed slot order, and
	/// formats them and held gold into the top labels. Count and cost displays read this cache, so
	/// it must be refreshed before them.
	/// </summary>
	public void Set_MineItemNum()
	{
		this.m_anGetItemCNT[0] = Common_Item.GetItemNum(600001L);
		this.m_anGetItemCNT[1] = Common_Item.GetItemNum(600011L);
		this.m_anGetItemCNT[2] = Common_Item.GetItemNum(600021L);
		this.m_anGetItemCNT[3] = Common_Item.GetItemNum(600031L);
		this.m_La_Gold.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(700001L));
		this.m_La_Rice.text = Plugin_Common.Decimal_Number_Format(this.m_anGetItemCNT[0]);
		this.m_La_Wood.text = Plugin_Common.Decimal_Number_Format(this.m_anGetItemCNT[1]);
		this.m_La_Copper.text = Plugin_Common.Decimal_Number_Format(this.m_anGetItemCNT[2]);
		this.m_La_Iron.text = Plugin_Common.Decimal_Number_Format(this.m_anGetItemCNT[3]);
	}

	/// <summary>
	/// Toggles the info label and layer 8 together, keyed on the label's own active state.
	/// </summary>
	private void Show_ChatWindow(UITextButton obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		if (!this.m_laInfo.gameObject.activeSelf)
		{
			this.m_laInfo.gameObject.SetActive(true);
			SetShowLayer(8, true);
		}
		else
		{
			this.m_laInfo.gameObject.SetActive(false);
			SetShowLayer(8, false);
		}
	}

	/// <summary>
	/// Finds the largest count the held resources pay for. First it divides held by the
	/// undiscounted per-unit need of each needed resource and keeps the minimum, capped by the
	/// maximum. Then AddTrainNum is asked up to ten times how many more the discounted cost allows,
	/// and each answer is added.
	/// </summary>
	private int Training_Num_Item()
	{
		int maxCount = this.m_nMaxTrainingNum;
		int[] unitCost = new int[4];
		unitCost[0] = Base_Soldier_Manager.Get_Instance().Get_NeedRice(this.m_i32SelectSolKind);
		unitCost[1] = Base_Soldier_Manager.Get_Instance().Get_NeedWood(this.m_i32SelectSolKind);
		unitCost[2] = Base_Soldier_Manager.Get_Instance().Get_NeedCopper(this.m_i32SelectSolKind);
		unitCost[3] = Base_Soldier_Manager.Get_Instance().Get_NeedIron(this.m_i32SelectSolKind);
		for (int i = 0; i < this.m_anGetItemCNT.Length; i++)
		{
			if (unitCost[i] != 0)
			{
				int affordable = this.m_anGetItemCNT[i] / unitCost[i];
				maxCount = Math.Min(maxCount, affordable);
			}
		}
		// Example: max 50, per-unit rice 10 and copper 5, held 300 and 100 give min(50, 30, 20) =
		// 20. With a 50% discount, AddTrainNum(20) returns 20, so the total is 40; AddTrainNum(40)
		// finds no copper left and returns 0, so the result is min(40, 50) = 40.
		int trainCount = maxCount;
		if (trainCount > 0)
		{
			for (int j = 0; j < 10; j++)
			{
				int addCount = this.AddTrainNum(trainCount);
				if (addCount > 0)
				{
					trainCount += addCount;
					continue;
				}
				break;
			}
		}
		maxCount = trainCount;
		// The cap applies again because the added rounds can push the total past the maximum.
		return Math.Min(maxCount, this.m_nMaxTrainingNum);
	}

	/// <summary>
	/// Given a count, works out the per-unit discounted cost and how many more units the leftover
	/// resources buy. It returns the smallest such count across the needed resources, capped at
	/// l_nTrainingNum, so the total can at most double per step. It returns 0 as soon as any needed
	/// resource has no leftover or cannot fund one more unit. With l_nTrainingNum 0 the divisions
	/// throw, which the caller's trainCount &gt; 0 guard prevents.
	/// </summary>
	private int AddTrainNum(int l_nTrainingNum)
	{
		int[] needMaterials = this.GetNeedMaterials(l_nTrainingNum);
		int[] unitCost = new int[4];
		// Per-unit cost is recovered from the discounted total by integer division, so it rounds
		// down. Example: 50 for 20 units gives 2.
		unitCost[0] = needMaterials[0] / l_nTrainingNum;
		unitCost[1] = needMaterials[1] / l_nTrainingNum;
		unitCost[2] = needMaterials[2] / l_nTrainingNum;
		unitCost[3] = needMaterials[3] / l_nTrainingNum;
		int result = 0;
		bool hasCandidate = false;
		for (int i = 0; i < this.m_anGetItemCNT.Length; i++)
		{
			if (needMaterials[i] != 0)
			{
				int leftover = this.m_anGetItemCNT[i] - needMaterials[i];
				if (leftover > 0)
				{
					int extraCount = 0;
					if (unitCost[i] <= 0)
					{
						extraCount = 0;
					}
					else
					{
						extraCount = leftover / unitCost[i];
					}
					if (extraCount > 0)
					{
						if (!hasCandidate)
						{
							hasCandidate = true;
							result = l_nTrainingNum;
						}
						// The first fundable resource seeds the result with l_nTrainingNum, and
						// each later one lowers it to its own extra count.
						result = Math.Min(result, extraCount);
					}
					else
					{
						result = 0;
						break;
					}
				}
				else
				{
					result = 0;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Writes the count into the field and moves the slider to count / max, the inverse of the
	/// mapping in Update. Example: 20 of 40 gives 20/100 * 2.5 = 0.5, and a maximum of 0 puts the
	/// slider at 0. Storing the value in m_fOldTrainingValue stops the next Update from reading
	/// this move as a drag.
	/// </summary>
	private void Set_PrograssBar(int num)
	{
		this.m_nTrainingNum = num;
		this.m_tfSolAmount.value = this.m_nTrainingNum.ToString();
		float sliderValue = 0f;
		if (this.m_nMaxTrainingNum != 0)
		{
			sliderValue = (float)this.m_nTrainingNum / 100f * (100f / (float)this.m_nMaxTrainingNum);
		}
		this.m_hslSolAmount.value = sliderValue;
		this.m_fOldTrainingValue = sliderValue;
	}

	/// <summary>
	/// Returns the four needs for trainingCount units after discounts, in slot order. Each step
	/// subtracts a fraction of the amount and truncates: 1000 at rate 0.1 gives 900.
	/// </summary>
	private int[] GetNeedMaterials(int trainingCount)
	{
		int[] materials = new int[4];
		materials[0] = Base_Soldier_Manager.Get_Instance().Get_NeedRice(this.m_i32SelectSolKind) * trainingCount;
		materials[1] = Base_Soldier_Manager.Get_Instance().Get_NeedWood(this.m_i32SelectSolKind) * trainingCount;
		materials[2] = Base_Soldier_Manager.Get_Instance().Get_NeedCopper(this.m_i32SelectSolKind) * trainingCount;
		materials[3] = Base_Soldier_Manager.Get_Instance().Get_NeedIron(this.m_i32SelectSolKind) * trainingCount;
		float buffRate = 1f;
		eGeneralAddStatType addStatType = default(eGeneralAddStatType);
		// Type 3 uses one buff for all four slots. Types 5, 6, 7 and 4 fold a per-resource buff
		// with a building-wide one through GetBuffValueMul, passing the first result as the base
		// of the second. Other types get no buff discount. The branch also sets which general
		// add-stat type is used below.
		if (this.m_nBuildingType == 3)
		{
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 18800);
			materials[0] = (int)((float)materials[0] - (float)materials[0] * buffRate);
			materials[1] = (int)((float)materials[1] - (float)materials[1] * buffRate);
			materials[2] = (int)((float)materials[2] - (float)materials[2] * buffRate);
			materials[3] = (int)((float)materials[3] - (float)materials[3] * buffRate);
			addStatType = eGeneralAddStatType.Train_Traps;
		}
		else if (this.m_nBuildingType == 5)
		{
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 26400);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39400);
			materials[0] = (int)((float)materials[0] - (float)materials[0] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 26600);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39400);
			materials[1] = (int)((float)materials[1] - (float)materials[1] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 26800);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39400);
			materials[2] = (int)((float)materials[2] - (float)materials[2] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27000);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39400);
			materials[3] = (int)((float)materials[3] - (float)materials[3] * buffRate);
			addStatType = eGeneralAddStatType.Train_Swords;
		}
		else if (this.m_nBuildingType == 6)
		{
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27200);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39600);
			materials[0] = (int)((float)materials[0] - (float)materials[0] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27400);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39600);
			materials[1] = (int)((float)materials[1] - (float)materials[1] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27600);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39600);
			materials[2] = (int)((float)materials[2] - (float)materials[2] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 27800);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39600);
			materials[3] = (int)((float)materials[3] - (float)materials[3] * buffRate);
			addStatType = eGeneralAddStatType.Train_Swords;
		}
		else if (this.m_nBuildingType == 7)
		{
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28000);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39800);
			materials[0] = (int)((float)materials[0] - (float)materials[0] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28200);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39800);
			materials[1] = (int)((float)materials[1] - (float)materials[1] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28400);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39800);
			materials[2] = (int)((float)materials[2] - (float)materials[2] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28600);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 39800);
			materials[3] = (int)((float)materials[3] - (float)materials[3] * buffRate);
			addStatType = eGeneralAddStatType.Train_Swords;
		}
		else if (this.m_nBuildingType == 4)
		{
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 28800);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 40000);
			materials[0] = (int)((float)materials[0] - (float)materials[0] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 29000);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 40000);
			materials[1] = (int)((float)materials[1] - (float)materials[1] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 29200);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 40000);
			materials[2] = (int)((float)materials[2] - (float)materials[2] * buffRate);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0.0, 0L, 29400);
			buffRate = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul((double)buffRate, 0L, 40000);
			materials[3] = (int)((float)materials[3] - (float)materials[3] * buffRate);
			addStatType = eGeneralAddStatType.Train_Traps;
		}
		// The general discount applies only when the general's territory stat reaches
		// TERRITORY_GENERAL_STAT_BETWEEN_2, and it stacks on the buff discount. The rate arrives
		// in ten-thousandths and is capped by a percent constant. Example: 1500 gives 0.15, a cap
		// constant of 10 gives 0.10, so 900 becomes 810.
		int generalStatForTerritory = Common_General.GetGeneralStatForTerritory(this.m_nCellPos, this.m_lGeneralId);
		if (generalStatForTerritory >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TERRITORY_GENERAL_STAT_BETWEEN_2))
		{
			float generalRate = (float)(Common_General.GetGeneralAddStatForResourceRate(addStatType, this.m_nCellPos, this.m_lGeneralId) / 10000.0);
			float maxGeneralRate = (float)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TERRITORY_START_GENERAL_ADD_STAT_DECREASE1) / 100f;
			if (generalRate > maxGeneralRate)
			{
				generalRate = maxGeneralRate;
			}
			materials[0] = (int)((float)materials[0] - (float)materials[0] * generalRate);
			materials[1] = (int)((float)materials[1] - (float)materials[1] * generalRate);
			materials[2] = (int)((float)materials[2] - (float)materials[2] * generalRate);
			materials[3] = (int)((float)materials[3] - (float)materials[3] * generalRate);
		}
		return materials;
	}

	/// <summary>
	/// Chooses the general for this building: the one recorded for the building ID, or else a
	/// position-type-0 general from the active list. It then recomputes the maximum and shows the
	/// portrait and name, or clears them.
	/// </summary>
	private void Set_General()
	{
		// The recorded general comes from the user data, keyed by building ID.
		long generalID = NrTSingleton<UserData>.Instance.FirstActingGeneral.GetGeneralID(this.m_nSelectBDID);
		NrGeneral nrGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID);
		NrGeneral[] activeGeneralList = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();
		float bestRate = 0f;
		float rate = 0f;
		// With no recorded general, only the first position-type-0 general in the list is
		// considered, and it is taken only if its time cut is above 0.
		if (nrGeneral == null)
		{
			for (int i = 0; i < activeGeneralList.Length; i++)
			{
				if (activeGeneralList[i].GetPosType() == 0)
				{
					rate = 1f - Common_General.GetTrainingTimeDecreaseRate(activeGeneralList[i].GetGeneralID(), this.m_nCellPos, this.m_i32SelectSolKind, false);
					if (bestRate < rate)
					{
						bestRate = rate;
						generalID = activeGeneralList[i].GetGeneralID();
						nrGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID);
					}
					break;
				}
			}
		}
		// If the chosen general is missing, is not position type 0, or GetActive is not 1, all
		// position-type-0 generals are scanned. The one with the largest time cut, 1 minus the
		// rate, wins; bestRate carries over from the first loop, so a candidate must beat it.
		if (nrGeneral == null || nrGeneral.GetPosType() != 0 || nrGeneral.GetActive() != 1)
		{
			activeGeneralList = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();
			for (int j = 0; j < activeGeneralList.Length; j++)
			{
				if (activeGeneralList[j].GetPosType() == 0)
				{
					rate = 1f - Common_General.GetTrainingTimeDecreaseRate(activeGeneralList[j].GetGeneralID(), this.m_nCellPos, this.m_i32SelectSolKind, false);
					if (bestRate < rate)
					{
						bestRate = rate;
						generalID = activeGeneralList[j].GetGeneralID();
						nrGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID);
					}
				}
			}
		}
		// The id is stored before Set_Training_Count so that the maximum uses this general.
		this.m_lGeneralId = generalID;
		Set_Training_Count();
		// Details show only for a positive id whose general is position type 0; otherwise the
		// portrait is cleared and the name label hidden.
		if (this.m_lGeneralId > 0L && nrGeneral != null && nrGeneral.GetPosType() == 0)
		{
			this.m_dtGeneral.mainTexture = Common_General.Get_Portrait_Small(this.m_lGeneralId);
			string generalText = string.Empty;
			// Text 378 is filled with the general's level and name.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalText, NrTSingleton<TableText>.Instance.GetTextByInterface("378"), "GLV", NrTSingleton<NrCharacterManager>.Instance.GetLevel(this.m_lGeneralId), "GName", NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(this.m_lGeneralId));
			this.m_laGeneral.text = generalText;
			this.Set_GeneralState();
		}
		else
		{
			this.m_dtGeneral.mainTexture = null;
			this.m_laGeneral.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the general picker in AssignTerritory mode for this cell and kind, hiding the grid
	/// until the picker's CloseEvent.
	/// </summary>
	private void On_GeneralSelect(UITextButton obj)
	{
		SubGeneral_Select_Dlg generalSelectDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
		this.m_grid.gameObject.SetActive(false);
		if (generalSelectDlg != null)
		{
			generalSelectDlg.CloseEvent = delegate
			{
				this.m_grid.gameObject.SetActive(true);
			};
			generalSelectDlg.SetOpenMode(OpenMode.AssignTerritory, 1, GENERAL_SORT_SUBGENRAL.LV_HIGH, this.m_nCellPos, this.m_i32SelectSolKind);
		}
	}

	/// <summary>
	/// Sets the given general and refreshes. For a positive id it redraws portrait, name and stats,
	/// recomputes the maximum, and applies the count Set_Training_Count just chose through
	/// Set_PrograssBar. Set_TrainingInfo runs for any id, so time and gold follow the new general.
	/// </summary>
	public void Set_General(long a_lGeneralID)
	{
		this.m_lGeneralId = a_lGeneralID;
		if (this.m_lGeneralId > 0L)
		{
			this.m_dtGeneral.mainTexture = Common_General.Get_Portrait_Small(this.m_lGeneralId);
			string generalText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref generalText, NrTSingleton<TableText>.Instance.GetTextByInterface("378"), "GLV", NrTSingleton<NrCharacterManager>.Instance.GetLevel(this.m_lGeneralId), "GName", NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(this.m_lGeneralId));
			this.m_laGeneral.text = generalText;
			this.Set_GeneralState();
			this.Set_Training_Count();
			this.Set_PrograssBar(this.m_nTrainingNum);
		}
		else
		{
			this.m_dtGeneral.mainTexture = null;
			this.m_laGeneral.gameObject.SetActive(false);
		}
		Set_TrainingInfo();
	}

	/// <summary>
	/// Fills the comment text and the two need-stat rows for the current general; with no building
	/// at the cell, every row is cleared.
	/// </summary>
	private void Set_GeneralState()
	{
		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(this.m_nCellPos);
		if (building == null)
		{
			this.m_laState[0].text = string.Empty;
			this.m_laState[1].text = string.Empty;
			this.m_laGeneral_State[0].text = string.Empty;
			this.m_laGeneral_State[1].text = string.Empty;
			return;
		}
		int functionType = Territory_Total_Manager.Get_Instance().Get_FunctionType(building.Building_Unique);
		switch ((eBUILDINGTYPE)functionType)
		{
		case eBUILDINGTYPE.SWORDSTABLES:
		case eBUILDINGTYPE.HORSERACE:
		case eBUILDINGTYPE.ARCHERYRANGES:
			this.m_laComment.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1212");
			break;
		case eBUILDINGTYPE.TRAP:
		case eBUILDINGTYPE.SIEGE:
			this.m_laComment.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1213");
			break;
		}
		float bestRate = 0f;
		float rate = 0f;
		NrGeneral[] activeGeneralList = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList();
		// A negative id picks the first position-type-0 general whose time cut is above 0.
		if (this.m_lGeneralId < 0)
		{
			for (int i = 0; i < activeGeneralList.Length; i++)
			{
				if (activeGeneralList[i].GetPosType() == 0)
				{
					rate = 1f - Common_General.GetTrainingTimeDecreaseRate(activeGeneralList[i].GetGeneralID(), this.m_nCellPos, this.m_i32SelectSolKind, false);
					if (bestRate < rate)
					{
						bestRate = rate;
						this.m_lGeneralId = activeGeneralList[i].GetGeneralID();
						break;
					}
				}
			}
		}
		UnityEngine.Debug.LogError("generalID = " + this.m_lGeneralId);
		// The building's two need-state codes choose what each row shows: 1, 2, 3 and 4 select
		// Get_CMD, Get_STR, Get_INT and Get_POL, with name texts 113 to 116. Any other code leaves
		// that row as it was.
		if (this.m_lGeneralId > 0)
		{
			int[] needStates = new int[2];
			// Need states are looked up by the building's unique id.
			needStates[0] = Territory_Total_Manager.Get_Instance().Get_NeedState1(building.Building_Unique);
			needStates[1] = Territory_Total_Manager.Get_Instance().Get_NeedState2(building.Building_Unique);
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(this.m_lGeneralId);
			if (general == null)
			{
				TsLog.LogError("Error!!!!! Not Find General. GID={0}", new object[]
				{
					this.m_lGeneralId
				});
				return;
			}
			float totalStat = 0f;
			float baseStat = 0f;
			float addStat = 0f;
			for (int j = 0; j < 2; j++)
			{
				if (needStates[j] == 1)
				{
					this.m_laState[j].text = NrTSingleton<TableText>.Instance.GetTextByInterface("113");
					// Argument 0 is used as the total and 1 as the base. A positive difference
					// uses format 1214 with total, base and add, so 120 and 100 show 120, 100 and
					// 20; otherwise only the total is shown.
					totalStat = general.Get_CMD(general.GetGrade(), 0);
					baseStat = general.Get_CMD(general.GetGrade(), 1);
					addStat = totalStat - baseStat;
					string cmdText = string.Empty;
					if (addStat > 0f)
					{
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref cmdText, NrTSingleton<TableText>.Instance.GetTextByInterface("1214"), "total", Plugin_Common.Number_Format(totalStat), "base", Plugin_Common.Number_Format(baseStat), "add", Plugin_Common.Number_Format(addStat));
					}
					else
					{
						cmdText = Plugin_Common.Number_Format(totalStat);
					}
					this.m_laGeneral_State[j].text = cmdText;
				}
				else if (needStates[j] == 2)
				{
					this.m_laState[j].text = NrTSingleton<TableText>.Instance.GetTextByInterface("114");
					totalStat = general.Get_STR(general.GetGrade(), 0);
					baseStat = general.Get_STR(general.GetGrade(), 1);
					addStat = totalStat - baseStat;
					string strText = string.Empty;
					if (addStat > 0f)
					{
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByInterface("1214"), "total", Plugin_Common.Number_Format(totalStat), "base", Plugin_Common.Number_Format(baseStat), "add", Plugin_Common.Number_Format(addStat));
					}
					else
					{
						strText = Plugin_Common.Number_Format(totalStat);
					}
					this.m_laGeneral_State[j].text = strText;
				}
				else if (needStates[j] == 3)
				{
					this.m_laState[j].text = NrTSingleton<TableText>.Instance.GetTextByInterface("115");
					totalStat = general.Get_INT(general.GetGrade(), 0);
					baseStat = general.Get_INT(general.GetGrade(), 1);
					addStat = totalStat - baseStat;
					string intText = string.Empty;
					if (addStat > 0f)
					{
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref intText, NrTSingleton<TableText>.Instance.GetTextByInterface("1214"), "total", Plugin_Common.Number_Format(totalStat), "base", Plugin_Common.Number_Format(baseStat), "add", Plugin_Common.Number_Format(addStat));
					}
					else
					{
						intText = Plugin_Common.Number_Format(totalStat);
					}
					this.m_laGeneral_State[j].text = intText;
				}
				else if (needStates[j] == 4)
				{
					this.m_laState[j].text = NrTSingleton<TableText>.Instance.GetTextByInterface("116");
					totalStat = general.Get_POL(general.GetGrade(), 0);
					baseStat = general.Get_POL(general.GetGrade(), 1);
					addStat = totalStat - baseStat;
					string polText = string.Empty;
					if (addStat > 0f)
					{
						NrTSingleton<CTextParser>.Instance.ReplaceParam(ref polText, NrTSingleton<TableText>.Instance.GetTextByInterface("1214"), "total", Plugin_Common.Number_Format(totalStat), "base", Plugin_Common.Number_Format(baseStat), "add", Plugin_Common.Number_Format(addStat));
					}
					else
					{
						polText = Plugin_Common.Number_Format(totalStat);
					}
					this.m_laGeneral_State[j].text = polText;
				}
			}
		}
		else
		{
			this.m_laState[0].text = string.Empty;
			this.m_laState[1].text = string.Empty;
			this.m_laGeneral_State[0].text = string.Empty;
			this.m_laGeneral_State[1].text = string.Empty;
		}
	}
}
