/*
 * Holds an order number and a product number as two ints.
 */
namespace PROTOCOL.GAME
{
    public class GS_GET_PURCHASEAMOUNT_REQ
    {
        public int i32OrderNum;
        public int i32ProductNum;
    }
}
