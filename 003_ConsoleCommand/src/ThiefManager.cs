/*
 * Places thieves on the territory map and removes them when caught or expired. Cell positions come
 * from table rows through Set_LocationDataValue and name rows through Set_DataValue; Set_Thief
 * takes a cell from GetCellData and builds a sprite, label and button there, while Del_Thief hides
 * and frees the cell, plays a death animation and queues a reward notice that Update shows about
 * half a second later. Without a territory dialog, indices wait in m_ReserveIndex and
 * m_ReserveDeleteIndex until Make_ReservationThief replays them, and ThiefSave tears shown thieves
 * down into that reserve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ThiefManager : NrTSingleton<ThiefManager>
{
	/// <summary>
	/// Set by Del_Thief; while it is set Update adds frame time to m_OpenTime.
	/// </summary>
	private bool m_bOpenCheck;

	private float m_OpenTime;

	private List<Territory_Thief_Data> m_ThiefListData = new List<Territory_Thief_Data>();

	private List<Thief_Cell_Data> m_Thief_Cell_Data = new List<Thief_Cell_Data>();

	/// <summary>
	/// Thief indices waiting for a territory dialog before they can be placed.
	/// </summary>
	private List<int> m_ReserveIndex = new List<int>();

	/// <summary>
	/// Indices deleted while reservations were pending; Make_ReservationThief applies them after
	/// placing the reserved thieves.
	/// </summary>
	private List<int> m_ReserveDeleteIndex = new List<int>();

	/// <summary>
	/// Random order of cell indices that GetCellData consumes before refilling.
	/// </summary>
	private Queue<int> m_CellIndex = new Queue<int>();

	/// <summary>
	/// Sprite IDs waiting for their die animation to end; animationComplete takes them in enqueue
	/// order.
	/// </summary>
	private Queue<long> m_ThiefUnit = new Queue<long>();

	private Queue<Thief_Reward_Data> m_ThiefReward = new Queue<Thief_Reward_Data>();

	private ThiefManager()
	{
	}

	public void Clear()
	{
		this.Clear_DataValue();
	}

	public void Update()
	{
		if (this.m_bOpenCheck)
		{
			// The threshold is checked before the frame time is added, so the notice appears on
			// the first frame after 0.5 seconds have built up.
			if ((double)this.m_OpenTime > 0.5)
			{
				Thief_Reward_Data reward = (this.m_ThiefReward.Count > 0) ? this.m_ThiefReward.Dequeue() : null;
				// An empty reward queue ends the wait; one reward is shown per activation and any
				// others stay queued until Del_Thief sets the flag again.
				if (reward == null)
				{
					this.m_OpenTime = 0f;
					this.m_bOpenCheck = false;
					return;
				}
				// The interface text gets the reward count and the item name for the item ID
				// substituted into it.
				string format = null;
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref format, new object[]
				{
					NrTSingleton<TableText>.Instance.GetTextByInterface("268"),
					"rewardnum",
					reward.rewardNum,
					"itemname",
					Item_Total_Manager.Get_Instance().GetItemNameByItemID(reward.rewardUnique)
				});
				DLG_Notify_Message_mobile notifyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
				if (notifyDlg == null)
				{
					return;
				}
				notifyDlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eTHIEF_REWARD, format, (int)reward.rewardUnique, 0, 0L, false, string.Empty, string.Empty, string.Empty, true, false);
				this.m_OpenTime = 0f;
				this.m_bOpenCheck = false;
			}
			this.m_OpenTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// m_ReserveIndex and m_ThiefReward are left unchanged here.
	/// </summary>
	public void Clear_DataValue()
	{
		this.m_ThiefListData.Clear();
		this.m_Thief_Cell_Data.Clear();
		this.m_CellIndex.Clear();
		this.m_ThiefUnit.Clear();
		this.m_ReserveDeleteIndex.Clear();
	}

	/// <summary>
	/// Ignores null and any row whose IDX is already stored, so the first row for an IDX wins.
	/// </summary>
	public void Set_DataValue(Territory_Thief_Data _pData)
	{
		if (_pData == null)
		{
			return;
		}
		for (int i = 0; i < this.m_ThiefListData.Count; i++)
		{
			if (this.m_ThiefListData[i].IDX == _pData.IDX)
			{
				return;
			}
		}
		this.m_ThiefListData.Add(_pData);
	}

	public void Set_LocationDataValue(Territory_Thief_Location _pData)
	{
		if (_pData == null)
		{
			return;
		}
		// A new cell starts free, with no widgets and zero index and unit ID.
		Thief_Cell_Data cellData = new Thief_Cell_Data();
		cellData.Cell_X = _pData.Cell_X;
		cellData.Cell_Y = _pData.Cell_Y;
		cellData.active = false;
		cellData.button = null;
		cellData.thiefName = null;
		cellData.thiefDrawtexture = null;
		cellData.UnitID = 0L;
		cellData.Index = 0;
		if (!this.m_Thief_Cell_Data.Contains(cellData))
		{
			this.m_Thief_Cell_Data.Add(cellData);
		}
	}

	/// <summary>
	/// When the queue is empty, draws as many random indices as there are cells and keeps only
	/// distinct ones, so 4 cells drawing 3,1,3,0 queue 3,1,0. Queued indices are taken until one
	/// names a free cell, which is marked active; indices taken are consumed even when their cell
	/// is busy. If none helps, the first free cell in list order is used, and null means every cell
	/// is active.
	/// </summary>
	public Thief_Cell_Data GetCellData()
	{
		Thief_Cell_Data cellData = null;
		if (this.m_CellIndex.Count == 0)
		{
			System.Random random = new System.Random();
			for (int i = 0; i < this.m_Thief_Cell_Data.Count; i++)
			{
				int cellIdx = random.Next(this.m_Thief_Cell_Data.Count);
				if (cellIdx < this.m_Thief_Cell_Data.Count)
				{
					if (!this.m_CellIndex.Contains(cellIdx))
					{
						this.m_CellIndex.Enqueue(cellIdx);
					}
				}
			}
		}
		for (int j = 0; j < this.m_CellIndex.Count; j++)
		{
			int index = this.m_CellIndex.Dequeue();
			if (!this.m_Thief_Cell_Data[index].active)
			{
				this.m_Thief_Cell_Data[index].active = true;
				cellData = this.m_Thief_Cell_Data[index];
				break;
			}
		}
		if (cellData == null)
		{
			for (int k = 0; k < this.m_Thief_Cell_Data.Count; k++)
			{
				if (!this.m_Thief_Cell_Data[k].active)
				{
					this.m_Thief_Cell_Data[k].active = true;
					cellData = this.m_Thief_Cell_Data[k];
					break;
				}
			}
		}
		return cellData;
	}

	/// <summary>
	/// Frees the active cell holding this index; Index goes back to 0, so the cell matches no thief
	/// afterwards.
	/// </summary>
	public void CellDataInit(int index)
	{
		for (int i = 0; i < this.m_Thief_Cell_Data.Count; i++)
		{
			if (this.m_Thief_Cell_Data[i].Index == index && this.m_Thief_Cell_Data[i].active)
			{
				this.m_Thief_Cell_Data[i].active = false;
				this.m_Thief_Cell_Data[i].Index = 0;
				this.m_Thief_Cell_Data[i].UnitID = 0L;
			}
		}
	}

	/// <summary>
	/// Matches by Index alone, active or not; hiding also destroys the cell's effect at once.
	/// </summary>
	public void SetCellDataEnable(bool value, int index)
	{
		for (int i = 0; i < this.m_Thief_Cell_Data.Count; i++)
		{
			if (this.m_Thief_Cell_Data[i].Index == index)
			{
				if (this.m_Thief_Cell_Data[i].button != null)
				{
					this.m_Thief_Cell_Data[i].button.Visible = value;
				}
				if (this.m_Thief_Cell_Data[i].thiefName != null)
				{
					this.m_Thief_Cell_Data[i].thiefName.Visible = value;
				}
				if (this.m_Thief_Cell_Data[i].thiefDrawtexture != null)
				{
					this.m_Thief_Cell_Data[i].thiefDrawtexture.Visible = value;
				}
				if (this.m_Thief_Cell_Data[i].effect != null && !value)
				{
					this.m_Thief_Cell_Data[i].effect.SetDestroyTime(0f);
					this.m_Thief_Cell_Data[i].effect = null;
				}
			}
		}
	}

	public void Del_Thief(int Index, bool timeEnd = false, long rewardUnique = 0L, int rewardNum = 0)
	{
		DLG_TerritoryMain territoryDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
		// With no dialog nothing is drawn, so a caught or expired thief only loses its
		// reservation.
		if (territoryDlg == null)
		{
			if (this.m_ReserveIndex.Contains(Index))
			{
				this.m_ReserveIndex.Remove(Index);
			}
			return;
		}
		// Pending reservations mean Make_ReservationThief has not run yet, so the delete is
		// recorded to be replayed after it.
		if (this.m_ReserveIndex.Count > 0 && !this.m_ReserveDeleteIndex.Contains(Index))
		{
			this.m_ReserveDeleteIndex.Add(Index);
		}
		if (!this.ThiefActiveCheck(Index))
		{
			return;
		}
		Vector3 thiefButtonPosition = this.GetThiefButtonPosition(Index);
		long thiefUnitId = this.GetThiefUnitId(Index);
		if (thiefUnitId < 0L)
		{
			TsLog.LogWarning("UnitIDZero Index::{0} UnitId{1}", new object[]
			{
				Index,
				thiefUnitId
			});
			return;
		}
		// Hiding must come before CellDataInit, which clears Index and would leave
		// SetCellDataEnable nothing to match.
		this.SetCellDataEnable(false, Index);
		this.CellDataInit(Index);
		// An expired thief vanishes at once with no reward; a caught one plays its die animation,
		// queues a reward and shows a ghost effect offset 35 right and 15 down from the button.
		if (timeEnd)
		{
			NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(thiefUnitId, false);
		}
		else
		{
			this.m_ThiefUnit.Enqueue(thiefUnitId);
			Thief_Reward_Data reward = new Thief_Reward_Data();
			reward.rewardUnique = rewardUnique;
			reward.rewardNum = rewardNum;
			this.m_ThiefReward.Enqueue(reward);
			NrTSingleton<tk2dManager>.Instance.SetState(thiefUnitId, tk2dManager.Tk2dObject.eState.die, false, new Action(this.animationComplete));
			BaseEffect ghostEffect = BaseEffectManager.GetInstance().CreateUnit(territoryDlg.container.formUI, "fx_ghost", 1f);
			if (ghostEffect != null)
			{
				ghostEffect.SetPosition(new Vector3(thiefButtonPosition.x + 35f, thiefButtonPosition.y - 15f, thiefButtonPosition.z));
			}
			this.m_bOpenCheck = true;
		}
	}

	/// <summary>
	/// Callback for the die animation; disables the oldest queued sprite, and does nothing when the
	/// queue is empty.
	/// </summary>
	private void animationComplete()
	{
		if (this.m_ThiefUnit.Count <= 0)
		{
			return;
		}
		try
		{
			long unitID = this.m_ThiefUnit.Dequeue();
			NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(unitID, false);
		}
		catch (Exception ex)
		{
			TsLog.LogWarning("ThiefManager.animationComplete() => null object in collection : " + ex.Message, new object[0]);
		}
	}

	/// <summary>
	/// Puts thief Index on a free thief cell of the territory: the thief (a yangsang-gunja sprite)
	/// stands at the cell's place, with his name over him and a button on him that catches him.
	/// With no territory dialog the thief is reserved and made when the dialog is built; a thief
	/// already standing, or no free cell, makes nothing.
	/// </summary>
	public void Set_Thief(DLG_TerritoryMain dlgTerritory, int Index)
	{
		if (dlgTerritory == null || dlgTerritory.container == null || dlgTerritory.container.formUI == null)
		{
			if (!this.m_ReserveIndex.Contains(Index))
			{
				this.m_ReserveIndex.Add(Index);
			}
			return;
		}
		if (this.ThiefActiveCheck(Index))
		{
			return;
		}
		Thief_Cell_Data cell = this.GetCellData();
		if (cell == null)
		{
			return;
		}
		// Set before the widgets are built so that SetCellDataEnable and ThiefActiveCheck can find
		// this cell by index.
		cell.Index = Index;

		Transform parent = dlgTerritory.container.formUI.transform;
		// The cell's table coordinates become the local position, at depth -60.
		Vector3 position = new Vector3((float)cell.Cell_X, (float)cell.Cell_Y, -60f);
		cell.UnitID = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(tk2dManager.eTK2D_TYPE.MONSTER_YANGSANGUNJA, parent, position, 12), false);
		NrTSingleton<tk2dManager>.Instance.SetState(cell.UnitID, tk2dManager.Tk2dObject.eState.idle, true);

		cell.button = UnityForms.Button.Create(string.Format("BT_Thief{0}", Index), Vector3.zero);
		cell.button.transform.parent = parent;
		cell.button.transform.localPosition = position;
		// OnClickThiefCatch reads the index back from the button's data as text.
		cell.button.Data = Index.ToString();
		cell.button.Click = new EZValueChangedDelegate(this.OnClickThiefCatch);

		cell.thiefName = UnityForms.Label.Create(string.Format("LB_Thief{0}", Index), Vector3.zero);
		cell.thiefName.transform.parent = parent;
		// The name label sits 40 units above the thief.
		cell.thiefName.transform.localPosition = new Vector3(position.x, position.y + 40f, position.z);
		cell.thiefName.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface(this.GetThiefTextKey(Index)));

		this.SetCellDataEnable(true, Index);
	}

	public void Make_ReservationThief(DLG_TerritoryMain dlgTerritory)
	{
		for (int i = 0; i < this.m_ReserveIndex.Count; i++)
		{
			// A reserved thief that is already shown is kept, and any delete pending for it is
			// dropped.
			if (this.ThiefActiveCheck(this.m_ReserveIndex[i]))
			{
				if (this.m_ReserveDeleteIndex.Contains(this.m_ReserveIndex[i]))
				{
					this.m_ReserveDeleteIndex.Remove(this.m_ReserveIndex[i]);
				}
			}
			else if (!this.m_ReserveDeleteIndex.Contains(this.m_ReserveIndex[i]))
			{
				this.Set_Thief(dlgTerritory, this.m_ReserveIndex[i]);
			}
		}
		// Cleared before the deletes run: Del_Thief adds to m_ReserveDeleteIndex only while
		// reservations exist, so the list being looped over cannot grow.
		this.m_ReserveIndex.Clear();
		if (this.m_ReserveDeleteIndex.Count > 0)
		{
			for (int j = 0; j < this.m_ReserveDeleteIndex.Count; j++)
			{
				this.Del_Thief(this.m_ReserveDeleteIndex[j], false, 0L, 0);
			}
			this.m_ReserveDeleteIndex.Clear();
		}
	}

	private void OnClickThiefCatch(IUIObject obj)
	{
		TsAudioManager.Container.RequestAudioClip("VOICE", "NPC", "YANGSANG", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		PROTOCOL.GAME.GS_THIEF_CATCH_REQ req = new PROTOCOL.GAME.GS_THIEF_CATCH_REQ();
		// Reads the thief index back from the button data and sends it in the catch request.
		req.index = int.Parse(obj.Data.ToString());
		PROTOCOL.SendPacket.GetInstance().SendObject(51350, req);
	}

	/// <summary>
	/// Returns an empty key when no name row has this IDX.
	/// </summary>
	private string GetThiefTextKey(int index)
	{
		for (int i = 0; i < this.m_ThiefListData.Count; i++)
		{
			if (this.m_ThiefListData[i].IDX == index)
			{
				return this.m_ThiefListData[i].Name_Text_Idx;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// -1 means no active cell holds the index.
	/// </summary>
	private long GetThiefUnitId(int index)
	{
		for (int i = 0; i < this.m_Thief_Cell_Data.Count; i++)
		{
			if (this.m_Thief_Cell_Data[i].Index == index && this.m_Thief_Cell_Data[i].active)
			{
				return this.m_Thief_Cell_Data[i].UnitID;
			}
		}
		return -1L;
	}

	/// <summary>
	/// Uses the button's world position; Vector3.zero when no active cell holds the index.
	/// </summary>
	private Vector3 GetThiefButtonPosition(int index)
	{
		for (int i = 0; i < this.m_Thief_Cell_Data.Count; i++)
		{
			if (this.m_Thief_Cell_Data[i].Index == index && this.m_Thief_Cell_Data[i].active)
			{
				return this.m_Thief_Cell_Data[i].button.transform.position;
			}
		}
		return Vector3.zero;
	}

	private bool ThiefActiveCheck(int index)
	{
		for (int i = 0; i < this.m_Thief_Cell_Data.Count; i++)
		{
			if (this.m_Thief_Cell_Data[i].Index == index && this.m_Thief_Cell_Data[i].active)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Drops pending animation and reward queues, moves every shown thief back into m_ReserveIndex
	/// and frees its cell, and destroys any cell effect, so Make_ReservationThief can rebuild the
	/// thieves on the next dialog.
	/// </summary>
	public void ThiefSave()
	{
		this.m_ThiefUnit.Clear();
		this.m_ThiefReward.Clear();
		for (int i = 0; i < this.m_Thief_Cell_Data.Count; i++)
		{
			if (this.m_Thief_Cell_Data[i].active)
			{
				int index = this.m_Thief_Cell_Data[i].Index;
				if (!this.m_ReserveIndex.Contains(index))
				{
					this.m_ReserveIndex.Add(index);
				}
				this.SetCellDataEnable(false, index);
				this.CellDataInit(index);
			}
			if (this.m_Thief_Cell_Data[i].effect != null)
			{
				this.m_Thief_Cell_Data[i].effect.SetDestroyTime(0f);
				this.m_Thief_Cell_Data[i].effect = null;
			}
		}
	}
}
