/// <summary>
/// One NPC the client made for a quest, with the quest states between which it stays.
/// </summary>
public class NrQuestNpcCheck
{
    public short i16Unique;
    public int i32ID;
    public NrNpcClientCondition kStartCon;
    public NrNpcClientCondition kEndCon;
}
