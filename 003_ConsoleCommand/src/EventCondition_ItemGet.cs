/*
 * Sets Verify when the shared ItemGet event reports a matching item, in one of two modes chosen by
 * ItemTypeName. Under INVEN_ALL, the default, the item unique must match. Under any other type
 * name, every item of that type matches and the unique is ignored.
 */
using static Plugin_Item;

using System;

public class EventCondition_ItemGet : EventTriggerItem_EventCondition
{
	protected Plugin_Item.E_ITEM_POSTYPE ItemType;

	public int ItemUnique = -1;

	public string ItemTypeName = E_ITEM_POSTYPE.INVEN_ALL.ToString();

	public override void RegisterEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ItemGet.ItemGet += new EventHandler(this.IsVerify);
	}

	public override void CleanEvent()
	{
		NrTSingleton<EventConditionHandler>.Instance.ItemGet.ItemGet -= new EventHandler(this.IsVerify);
	}

	public override bool IsVaildValue()
	{
		// Valid when a specific type is named, or when INVEN_ALL is paired with a positive unique;
		// the default -1 fails this check.
		return !this.ItemTypeName.Equals(E_ITEM_POSTYPE.INVEN_ALL.ToString()) || this.ItemUnique > 0;
	}

	public override void IsVerify(object sender, EventArgs e)
	{
		EventArgs_ItemGet eventArgs_ItemGet = e as EventArgs_ItemGet;
		if (eventArgs_ItemGet == null)
		{
			return;
		}
		if (this.ItemTypeName.Equals(E_ITEM_POSTYPE.INVEN_ALL.ToString()))
		{
			if ((long)this.ItemUnique == eventArgs_ItemGet.ItemUnique)
			{
				base.Verify = true;
			}
		}
		else if (this.ItemTypeName.Equals(eventArgs_ItemGet.ItemType.ToString()))
		{
			base.Verify = true;
		}
	}

	public override string GetComment()
	{
		return string.Format("{0} 타입의 아이템을 얻으면. INVEN_ALL일 경우 유니크가 {1} 인 아이템을 얻으면.", this.ItemType, this.ItemUnique);
	}
}
