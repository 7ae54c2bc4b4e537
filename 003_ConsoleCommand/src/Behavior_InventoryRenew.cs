/*
 * Redraws the inventory dialog's items for its current tab in Init; does nothing when the dialog
 * is not open.
 */
using UnityEngine;

public class Behavior_InventoryRenew : EventTriggerItem_Behavior
{
	public Behavior_InventoryRenew() : base()
	{
	}

	public override void Init()
	{
		Inventory_Dlg dlg = UIMgr.Instance.Get<Inventory_Dlg>(G_ID.INVENTORY_DLG);
		if( null != dlg )
			dlg.Item_Draw( (byte)dlg.Get_Current_Pos_Type() );
	}

	public override bool Excute()
	{
		// Returns true on every call without setting m_Excute.
		return true;
	}

	public override bool IsPopNext()
	{
		return true;
	}

	public override string GetComment()
	{
		return string.Format("가방 아이템 다시 그리기");
	}

	public override float ExcuteTiemSecond()
	{
		return 0.0f;
	}

	public override Behavior._BEHAVIORTYPE GetBehaviorType()
	{
		return Behavior._BEHAVIORTYPE.ETC;
	}

	public override bool IsVaildValue()
	{
		return true;
	}
}
