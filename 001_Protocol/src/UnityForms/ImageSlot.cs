namespace UnityForms
{
    /// <summary>
    /// What one slot of an ImageView holds: the item (or general) it shows, its place, and the
    /// window it belongs to.
    /// </summary>
    public class ImageSlot
    {
        public int WindowID;
        public Plugin_Item.GameItem p_cItem;
        public int Index;
        public int m_nKey;
        public long m_lGeneralID;
        public int m_nCharKind;
        /// <summary>
        /// The slot holds a piece of an item rather than the item.
        /// </summary>
        public bool ItemPiece;

        public ImageSlot()
        {
        }
    }
}
