using PROTOCOL.GAME;

/// <summary>
/// Offers to buy with gold the resources (up to four) the player lacks for a task, and, when the
/// caller hands its task on, to do the task in the same request once bought.
/// </summary>
public class MsgBox_BuyResource_Dlg : Form
{
	public const int ITEM_MAX = 4;

	private UILabel[] m_La_ItemNum = new UILabel[ITEM_MAX];
	private UISprite[] m_DT_Item = new UISprite[ITEM_MAX];
	private GS_TERRITORY_BUY_RESOURCE_REQ m_Request = new GS_TERRITORY_BUY_RESOURCE_REQ();

	public override void OnInitComponent()
	{
		for (int i = 0; i < ITEM_MAX; i++)
		{
			m_La_ItemNum[i] = GetControl<UILabel>(string.Format("La_BuyResource{0}", i));
			m_DT_Item[i] = GetControl<UISprite>(string.Format("DT_Resource{0}", i));
		}
		GetControl<UITextButton>("BT_OK").Click = OnClickOK;
		SetCloseButton(GetControl<UITextButton>("BT_Cancel"));
	}

	public void Set_BuyItem(long itemUnique, int itemNum)
	{
		Set_BuyItem(itemUnique, itemNum, 0L, 0, 0L, 0, 0L, 0);
	}

	/// <summary>
	/// The items to buy and how many; an item unique of 0 leaves its slot empty.
	/// </summary>
	public void Set_BuyItem(long itemUnique0, int itemNum0, long itemUnique1, int itemNum1, long itemUnique2, int itemNum2, long itemUnique3, int itemNum3)
	{
		long[] uniques = new long[] { itemUnique0, itemUnique1, itemUnique2, itemUnique3 };
		// Callers give the amount short either way round (Building_Construction as held minus
		// needed): it is the amount's size that is bought.
		int[] nums = new int[] { System.Math.Abs(itemNum0), System.Math.Abs(itemNum1), System.Math.Abs(itemNum2), System.Math.Abs(itemNum3) };
		for (int i = 0; i < ITEM_MAX; i++)
		{
			bool show = uniques[i] != 0L && nums[i] > 0;
			m_Request.m_alItemUnique[i] = show ? uniques[i] : 0L;
			m_Request.m_anItemNum[i] = show ? nums[i] : 0;
			m_La_ItemNum[i].gameObject.SetActive(show);
			m_DT_Item[i].gameObject.SetActive(show);
			if (show)
			{
				m_La_ItemNum[i].text = string.Format("{0} {1:n0}", Item_Total_Manager.Get_Instance().GetItemNameByItemID(uniques[i]), nums[i]);
			}
		}
	}

	public void Set_Tasking(int packetID)
	{
		Set_Tasking(packetID, 0, 0, 0, 0, 0, 0L, 0L, false);
	}

	/// <summary>
	/// The task to do once bought: its request's packet id and the values that request carries
	/// (cell, building, state, soldier kind and number, general, research).
	/// </summary>
	public void Set_Tasking(int packetID, int cellPos, int buildingUnique, byte nowState, int solKind, int solNum, long generalID, long researchIDX, bool isOnProcess = false)
	{
		m_Request.m_nPACKET_ID = packetID;
		m_Request.m_i32CellPos = cellPos;
		m_Request.i32Building_Unique = buildingUnique;
		m_Request.m_ui8NowState = nowState;
		m_Request.m_i32SolKind = solKind;
		m_Request.m_i32Sol_Num = solNum;
		m_Request.m_i64Work_GeneralID = generalID;
		m_Request.m_i64ResearchIDX = researchIDX;
		m_Request.m_bIsOnProcess = isOnProcess;
	}

	private void OnClickOK(UITextButton obj)
	{
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_TERRITORY_BUY_RESOURCE_REQ, m_Request);
		base.Close();
	}
}
