using UnityEngine;

/// <summary>
/// The forge's reinforcing window. While a reinforcement runs (ForgeManager.IsReinforcing) it shows
/// the equipment being reinforced, what it turns into and the time left, and nothing can be
/// started; otherwise the player picks a piece of equipment (SetTargetItem), sees how many
/// matching items the inventory holds as material (Common_Item.GetReinforcableMateralItems) and
/// sends it to be reinforced, as the merge window does (GS_ITEM_REINFORCE_REQ); the window stays to
/// show the item the answer brings.
/// </summary>
public class Forge_Reinforce_Dlg : Form, IUpdateable
{
	private UITexture m_DT_Target;
	private UILabel m_La_TargetName;
	private UILabel m_La_OutputName;
	private UILabel m_La_MaterialNum;
	private UILabel m_La_RemainTime;
	private UITextButton m_BT_Reinforce;

	private Plugin_Item.GameItem m_TargetItem;

	public override void OnInitComponent()
	{
		m_DT_Target = GetControl<UITexture>("DT_Target");
		m_La_TargetName = GetControl<UILabel>("La_TargetName");
		m_La_OutputName = GetControl<UILabel>("La_OutputName");
		m_La_MaterialNum = GetControl<UILabel>("La_MaterialNum");
		m_La_RemainTime = GetControl<UILabel>("La_RemainTime");
		m_BT_Reinforce = GetControl<UITextButton>("BT_Reinforce");
		m_BT_Reinforce.Click = OnClickReinforce;
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	/// <summary>
	/// Shows the reinforcement under way, or the equipment picked last when none runs.
	/// </summary>
	public void Init()
	{
		Plugin_Item.GameItem target = null;
		if (ForgeManager.ReinforceSelectedTargetEquipId != 0L)
		{
			target = Common_Item.GetItem((byte)Plugin_Item.E_ITEM_POSTYPE.INVENTORY, ForgeManager.ReinforceSelectedTargetEquipId);
		}
		SetTargetItem(target);
	}

	public void SetTargetItem(Plugin_Item.GameItem item)
	{
		m_TargetItem = item;
		bool reinforcing = ForgeManager.IsReinforcing;
		if (item != null && !reinforcing)
		{
			ForgeManager.ReinforceSelectedTargetEquipId = item.m_lID;
		}

		m_DT_Target.gameObject.SetActive(item != null);
		if (item != null)
		{
			m_DT_Target.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(item.m_lUnique);
			m_La_TargetName.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(item);
			m_La_MaterialNum.text = Plugin_Common.Number_Format((long)Common_Item.GetReinforcableMateralItems(item.m_lUnique).Length);
		}
		else
		{
			m_La_TargetName.text = string.Empty;
			m_La_MaterialNum.text = string.Empty;
		}

		m_La_OutputName.gameObject.SetActive(reinforcing);
		m_La_RemainTime.gameObject.SetActive(reinforcing);
		m_La_OutputName.text = reinforcing ? ForgeManager.ReinforceOutputEquipName : string.Empty;
		m_BT_Reinforce.gameObject.SetActive(!reinforcing && item != null);
	}

	public void Update()
	{
		if (ForgeManager.IsReinforcing && !Plugin_Common.Is_End_Time(ForgeManager.ForgeWorkEndTime))
		{
			m_La_RemainTime.text = Plugin_Common.CustomConvertTime_Ing(Plugin_Common.Ticks_To_LossSecond(ForgeManager.ForgeWorkEndTime));
		}
	}

	private void OnClickReinforce(UITextButton obj)
	{
		if (m_TargetItem == null || ForgeManager.IsReinforcing)
		{
			return;
		}
		PROTOCOL.GAME.GS_ITEM_REINFORCE_REQ req = new PROTOCOL.GAME.GS_ITEM_REINFORCE_REQ();
		req.m_TargetItem.Set_Item(m_TargetItem);
		PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_REINFORCE_REQ, req);
	}
}
