using static Plugin_Item;

/// <summary>
/// One chat line: its tab type, the sender, the colour it shows in, the text and the item it
/// links to.
/// </summary>
public class MainChatMsgData
{
    public CHAT_TYPE type = CHAT_TYPE.CHAT_TYPE_NORMAL;
    public string name = string.Empty;
    public string color = string.Empty;
    public string msg = string.Empty;
    public GameItem linkItem;

    public MainChatMsgData()
    {
    }

    public MainChatMsgData(CHAT_TYPE _type, string _name, string _color, string _msg, GameItem _linkItem)
    {
        type = _type;
        name = _name;
        color = _color;
        msg = _msg;
        linkItem = _linkItem;
    }
}
