/*
 * Holds one int cell position, i32Cellpos, which is zero until assigned.
 */
namespace PROTOCOL.GAME
{
    public class GS_TERRITORY_CONSCRIPTION_CACEL_REQ
    {
        public int i32Cellpos;
    };
}
