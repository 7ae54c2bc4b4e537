/// <summary>
/// A warp the player picked from a chat link, sent once (NrChatManager.MobileWarpDataSet).
/// </summary>
public class NrMobilechatingWarpData
{
    public bool bWarp;
    public short i16CastleID;
    public byte bySectionID;
    public int i32WarpSectionID;
}
