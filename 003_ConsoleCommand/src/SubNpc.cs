/// <summary>
/// Plain data record for a sub NPC: its character code, two ids, and delete and load flags.
/// </summary>
public class SubNpc
{
    public string CharCode = string.Empty;
    public bool bDel = true;
    public short i16CharUnique = 0;
    public int i32ID = 0;
    public bool bLoad = false;
}
