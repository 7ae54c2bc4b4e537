/*
 * Raises the shared static DummyItemMerge.IsActive flag in the behavior's Init, then redraws the
 * normal inventory tab of the inventory dialog if it can be found; the step itself completes at
 * once. DummyItemMerge holds nothing but that flag.
 */
using UnityEngine;
using UnityForms;


public class DummyItemMerge : MonoBehaviour
{
    static bool isActive = false;
    public static bool IsActive { get { return isActive; } set { isActive = value; } }
}

public class Behavior_TutorialItemMerge : EventTriggerItem_Behavior
{
	public override void	Init			()
	{
        DummyItemMerge.IsActive = true;

        Inventory_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Inventory_Dlg>(G_ID.INVENTORY_DLG, string.Empty);

        if (dlg != null)
        {
            // The redraw runs after the flag is set; when Get returns null, the redraw is skipped
            // and only the flag changes.
            dlg.Item_Draw((byte)Plugin_Item.E_ITEM_POSTYPE.INVEN_NORMAL);
        }
	}
	
	public override bool	Excute			()
	{
		return true;
	}

	public override bool	IsPopNext		()
	{
		return true;
	}

	public override string	GetComment		()	
    {
		return string.Format("아이템 승급 튜토리얼 시작");
	}

    public override float ExcuteTiemSecond()
    {
        return 0.0f;
    }

    public override Behavior._BEHAVIORTYPE GetBehaviorType()
    {
        return _BEHAVIORTYPE.ETC;
    }

	public override bool IsVaildValue()
	{
		return true;
	}
}
