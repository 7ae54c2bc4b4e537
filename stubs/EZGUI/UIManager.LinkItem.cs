// Stand-in for EZ GUI's UI manager, as the game's build had it: the item linked into the chat
// input (the chat reads it when a message is sent).
public partial class UIManager
{
    public Plugin_Item.GameItem LinkItem;
}
