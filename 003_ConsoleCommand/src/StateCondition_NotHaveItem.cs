/// <summary>
/// Passes when Common_Item.IsItem reports that the player does not hold Item_HaveNum of item
/// Item_Unique. To be valid, the unique must be positive and known to Item_Total_Manager, and the
/// count must be positive.
/// </summary>
public class StateCondition_NotHaveItem : EventTriggerItem_StateCondition
{
    public long Item_Unique = 0;
    public int Item_HaveNum = 1;

    public StateCondition_NotHaveItem()
    {
    }

    public override bool IsVaildValue()
    {
        if (Item_Unique <= 0 || Item_Total_Manager.Get_Instance().Is_Value(Item_Unique) == false || Item_HaveNum <= 0)
        {
            return false;
        }


        return true;
    }

    public override bool Verify()
    {
        if (!Common_Item.IsItem(Item_Unique, Item_HaveNum))
            return true;

        return false;
    }

    public override string GetComment()
    {
        return string.Format("Itme_Unique : {0}을 {1}개 가지고 있다면", Item_Unique, Item_HaveNum);
    }
}
