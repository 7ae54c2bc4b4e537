// Stand-in for EZ GUI's link text, as the game's build had it: a name in a text wrapped in a "{@"
// tag (NrLinkText: N an NPC, P a player, I an item) that the reader can tap; the tap goes to the
// game's LinkTextProcessor with the link's kind.
public class LinkText
{
    public enum TYPE
    {
        NPC,
        PLAYER,
        ITEM
    }
}
