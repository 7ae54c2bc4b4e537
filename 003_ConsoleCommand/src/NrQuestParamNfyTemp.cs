/// <summary>
/// A quest progress notice held back until what caused it shows (the monster dies, the item
/// drops, the battle ends); bCheck once announced.
/// </summary>
public class NrQuestParamNfyTemp
{
    public string strQuestUnique = string.Empty;
    public int i32Code;
    public long i64Unique;
    public QUEST_CONDITION[] stCondition = new QUEST_CONDITION[QUEST_CONST.QUEST_CONDITION_MAX];
    public bool bCheck;
}
