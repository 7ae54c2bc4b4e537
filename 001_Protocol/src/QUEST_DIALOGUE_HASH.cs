using System.Collections;

/// <summary>
/// The lines of one quest dialogue, keyed by their order number.
/// </summary>
public class QUEST_DIALOGUE_HASH
{
    public string strDlgIdx = string.Empty;
    public Hashtable QuestDlgInfoHash = new Hashtable();
}
