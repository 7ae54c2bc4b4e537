/// <summary>
/// A system message held until the quest system shows its queue.
/// </summary>
public class MESSAGE_TEMP
{
    public string strMessage = string.Empty;
    public SYSTEM_MESSAGE_TYPE type;
}
