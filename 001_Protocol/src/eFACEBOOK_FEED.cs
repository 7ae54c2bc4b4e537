/// <summary>
/// The kinds of feed posts, by the index column of the feed table.
/// </summary>
public enum eFACEBOOK_FEED
{
}
