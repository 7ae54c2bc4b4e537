/*
 * Shows the player's cumulative gold-purchase reward tiers in a scrolling list, stamping the tiers
 * already received. OnInitComponent binds the controls and hooks SetNLB_Item as the list's row
 * callback. It then builds the five per-row slot names and calls SetInfo. SetInfo shows the user's
 * gold point and runs SetNewListBox, which stores the received-tier count in curRewardNum before
 * adding one row per GoldReward_Data entry. Closing the dialog asks an open store dialog to play
 * its gold effect.
 */
using UnityEngine;

public class AccPurchaseReward_Dlg : Form
{
	private string La_BuyGold = "La_BuyGold";
	private string DT_Complete = "DT_Complete";
	private string[] DT_RewardIcn = new string[5];
	private string[] La_RewardInfo = new string[5];
	
	private UITextButton m_BT_Close;
	private UILabel m_La_MyGold;
	private BindScrollView m_NLB_AccPurchaseReward;
	/// <summary>
	/// Count of reward tiers already received; SetNLB_Item compares each row index against it, so
	/// SetNewListBox sets it before adding rows.
	/// </summary>
	int curRewardNum = 0;
	
	public AccPurchaseReward_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		container.isBlackBg = true;

		m_BT_Close = GetControl<UITextButton>("BT_Close");
		SetCloseButton(m_BT_Close);
		m_La_MyGold = GetControl<UILabel>("La_MyGold");
		m_NLB_AccPurchaseReward = GetControl<BindScrollView>("NLB_AccPurchaseReward");
		m_NLB_AccPurchaseReward.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_AccPurchaseReward.OnChange += SetNLB_Item;
		
		// Five matches the slot loop in SetNLB_Item; the names run from _0 to _4 and must exist in
		// every row prefab.
		for( int i = 0; i < 5 ; i++ )
		{
			DT_RewardIcn[i] = string.Format("DT_RewardIcn_{0}",i);
			La_RewardInfo[i] = string.Format("La_RewardInfo_{0}",i);
		}
		
		// Runs after the name arrays are filled, because drawing rows indexes DT_RewardIcn and
		// La_RewardInfo.
		SetInfo();
	}
	
	public override void OnInitData()
	{
	}
	
	public override void OnShow()
	{
		// Init took the container depth at init time, so the list depth is re-synced on every
		// show.
		m_NLB_AccPurchaseReward.depth = this.container.depth;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}
	
	public override void OnClose()
	{
		// Get returns null when the store dialog is not open, and the effect is then skipped.
		Store_Dlg store = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG);
		if( store != null )
		{
			store.SetGoldEffect();
		}
	}
		
	public override void OnRefresh()
	{
	}
	
	void SetInfo()
	{
		int goldPoint = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward().m_GoldPoint;
		
		m_La_MyGold.text = goldPoint.ToString();
		SetNewListBox();
	}
	
	void SetNewListBox()
	{
		m_NLB_AccPurchaseReward.Clear();

		GoldReward_Data[] goldData = NrTSingleton<GoldRewardManager>.Instance.GetGoldReward_Data();
		curRewardNum = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserGoldReward().m_GoldRewardNum;
		
		for(int i = 0; i < goldData.Length; ++i)
			m_NLB_AccPurchaseReward.AddItem(goldData[i]);
		
		m_NLB_AccPurchaseReward.Repostiion();
	}
	void SetNLB_Item(LoopBaseItem _item, object _data)
	{
		int StampPos = _item.index;
		GoldReward_Data data = (GoldReward_Data)_data;
		
		UISprite complete = _item.Get<UISprite>(DT_Complete);
		// Row indexes are zero-based: with curRewardNum 3, rows 0, 1 and 2 show the complete stamp
		// and rows 3 and later hide it.
		if(StampPos+1 <= curRewardNum)
		{
			complete.gameObject.SetActive(true);
		}
		else
		{
			complete.gameObject.SetActive(false);
		}
		
		UILabel BuyGold = _item.Get<UILabel>(La_BuyGold);
		// The "n0" format adds group separators, so 10000 shows as x10,000 under a culture that
		// uses commas.
		BuyGold.text = string.Format("x{0}", data.BuyGold.ToString("n0"));
		
		
		for(int k=0; k<5; k++)
		{
			long rewardChk = data.ItemUnique[k];
			
			UISprite rewardTexture = _item.Get<UISprite>(DT_RewardIcn[k]);
			UILabel rewardInfo = _item.Get<UILabel>(La_RewardInfo[k]);
			// An ItemUnique of zero or less marks an empty slot. Both branches set visibility
			// explicitly so the row state depends only on the current data.
			if(rewardChk > 0)
			{
				rewardTexture.gameObject.SetActive(true);
				rewardInfo.gameObject.SetActive(true);
				
				// 텍스쳐 변경
				rewardTexture.spriteName = Item_Total_Manager.Get_Instance().Get_Item_SpriteName(rewardChk);
				string strInterface = string.Empty;
				// ReplaceParam fills the itemname and rewardnum placeholders of interface text 514
				// into strInterface.
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strInterface, 
					NrTSingleton<TableText>.Instance.GetTextByInterface("514"), 
					"itemname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(rewardChk),
					"rewardnum", data.ItemNum[k]
				);
				rewardInfo.text = strInterface;
			}
			else
			{
				rewardTexture.gameObject.SetActive(false);
				rewardInfo.gameObject.SetActive(false);
			}
		}
	}
}
