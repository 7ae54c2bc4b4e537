using System.Collections.Generic;

/// <summary>
/// The client-made quest NPCs of one character code.
/// </summary>
public class NrQuestNpcCheckInfo
{
    public string charCode = string.Empty;
    public List<NrQuestNpcCheck> kList = new List<NrQuestNpcCheck>();
}
