/*
 * Pairs a one-byte type tag with an unsigned 32-bit value.
 */
namespace Protocol.Plugin.Define
{
    struct GET_PURCHASEAMOUNT_ITEM_INFO
    {
        public byte type;
        public uint value;
    }
}
