/// <summary>
/// Logical AND of the left and right operands. A null operand is skipped as if true, and the right
/// operand is evaluated only when the left passes.
/// </summary>
public class StateCondition_AND : EventTriggerItem_StateConditionOperation
{
    public override string GetComment()
    {
        return "AND";
    }

    public override bool Verify()
    {
        if (null != lItem  && false == lItem.Verify())
        {
            return false;
        }

        if (null != rItem && false == rItem.Verify())
        {
            return false;
        }
        
        return true;
    }
}
