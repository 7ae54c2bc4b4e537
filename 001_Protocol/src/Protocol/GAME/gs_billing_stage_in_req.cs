/*
 * Holds a single byte field, uiTemp, and no other data at all.
 */
namespace PROTOCOL.GAME
{
    public class GS_BILLING_STAGE_IN_REQ
    {
        public byte uiTemp;
    }
}
