/*
 * Holds one byte territory count, so it can be at most 255.
 */
namespace PROTOCOL.GAME
{
    public class GS_LOGIN_TERRITORY_INFO_NFY
    {
        public byte NumTerritories;
    }
}
