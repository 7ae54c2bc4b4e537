/*
 * Declares a class with no fields, so an instance carries no data.
 */
namespace PROTOCOL.GAME
{
    public class GS_PLUNDER_TARGET_GET_REQ
    {
    }
}
