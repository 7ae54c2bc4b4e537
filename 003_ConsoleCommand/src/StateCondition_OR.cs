/// <summary>
/// Logical OR of both operands. Null operands are skipped, the right operand is checked only if the
/// left fails, and two null operands give false.
/// </summary>
public class StateCondition_OR : EventTriggerItem_StateConditionOperation
{
    public override string GetComment()
    {
        return "OR";
    }

    public override bool Verify()
    {
        if (null != lItem && true == lItem.Verify())
        {
            return true;
        }

        if (null != rItem && true == rItem.Verify())
        {
            return true;
        }
       
        return false;
    }
}
