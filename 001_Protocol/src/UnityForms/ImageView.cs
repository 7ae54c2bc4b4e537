using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A grid of image slots (the items of an inventory-like window): SetImageView sets its
    /// columns, rows, slot size and spacing; each slot is a row of the list whose Data is its
    /// ImageSlot, showing the slot's item picture, and takes the handlers given with it.
    /// </summary>
    public class ImageView : UIScrollList
    {
        public bool IsDraggable = true;
        /// <summary>
        /// Whether the whole grid scrolls when dragged.
        /// </summary>
        public bool ListDrag = true;
        /// <summary>
        /// Whether the slots draw grid lines between them.
        /// </summary>
        public bool line = true;
        /// <summary>
        /// Whether a slot plays its effect when used.
        /// </summary>
        public bool UsingEffect = true;

        private int m_iColumns = 1;
        private int m_iRows = 1;
        private float m_fSlotWidth;
        private float m_fSlotHeight;
        private float m_fSpaceX;
        private float m_fSpaceY;
        private EZValueChangedDelegate m_MouseOverDelegate;
        private EZValueChangedDelegate m_MouseOutDelegate;

        public static ImageView Create(string name, Vector3 pos)
        {
            return (ImageView)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(ImageView));
        }

        public Vector2 GetSize()
        {
            return viewableArea;
        }

        public void SetImageView(int columns, int rows, int slotWidth, int slotHeight, int spaceX, int spaceY, int width)
        {
            m_iColumns = Mathf.Max(1, columns);
            m_iRows = Mathf.Max(1, rows);
            m_fSlotWidth = slotWidth;
            m_fSlotHeight = slotHeight;
            m_fSpaceX = spaceX;
            m_fSpaceY = spaceY;
            viewableArea = new Vector2(width, m_iRows * (slotHeight + spaceY));
        }

        public void AddMouseOverDelegate(EZValueChangedDelegate del)
        {
            m_MouseOverDelegate = (EZValueChangedDelegate)System.Delegate.Combine(m_MouseOverDelegate, del);
        }

        public void AddMouseOutDelegate(EZValueChangedDelegate del)
        {
            m_MouseOutDelegate = (EZValueChangedDelegate)System.Delegate.Combine(m_MouseOutDelegate, del);
        }

        public void Clear()
        {
            ClearList(true);
        }

        public UIListItemContainer SetImageSlot(ImageSlot slot)
        {
            return SetImageSlot(Count, slot, null, null, null, null);
        }

        public UIListItemContainer SetImageSlot(int index, ImageSlot slot)
        {
            return SetImageSlot(index, slot, null, null, null, null);
        }

        public UIListItemContainer SetImageSlot(ImageSlot slot, EZValueChangedDelegate click, EZValueChangedDelegate mouseOver, EZValueChangedDelegate mouseOut, EZValueChangedDelegate dragDrop)
        {
            return SetImageSlot(Count, slot, click, mouseOver, mouseOut, dragDrop);
        }

        /// <summary>
        /// Puts the slot in its place of the grid (replacing a slot there), showing its item; a
        /// dragged slot dropped elsewhere tells dragDrop.
        /// </summary>
        private UIListItemContainer SetImageSlot(int index, ImageSlot slot, EZValueChangedDelegate click, EZValueChangedDelegate mouseOver, EZValueChangedDelegate mouseOut, EZValueChangedDelegate dragDrop)
        {
            if (index < Count)
                RemoveItem(index, true);

            GameObject go = new GameObject(name + "_Slot" + index);
            go.layer = gameObject.layer;
            UIListItemContainer row = go.AddComponent<UIListItemContainer>();
            row.Data = slot;
            row.SetSize(m_fSlotWidth, m_fSlotHeight);
            row.AddBoxCollider();
            if (click != null)
                row.AddValueChangedDelegate(click);
            row.AddMouseOverDelegate(mouseOver ?? m_MouseOverDelegate);
            row.AddMouseOutDelegate(mouseOut ?? m_MouseOutDelegate);
            if (dragDrop != null && IsDraggable)
                row.AddInputDelegate(delegate (ref POINTER_INFO ptr)
                {
                    if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
                        dragDrop(row);
                });

            if (slot != null && slot.p_cItem != null)
            {
                DrawTexture image = DrawTexture.Create(go.name + "_Image", Vector3.zero);
                image.gameObject.layer = go.layer;
                image.autoResize = false;
                image.SetSize(m_fSlotWidth, m_fSlotHeight);
                image.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(slot.p_cItem));
                image.transform.parent = go.transform;
                image.transform.localPosition = new Vector3(0f, 0f, -0.01f);
                row.MakeChild(image.gameObject);
            }

            InsertItem(row, index);
            RepositionItems();
            return row;
        }

        /// <summary>
        /// Lays the slots out in the grid, row after row.
        /// </summary>
        public new void RepositionItems()
        {
            for (int i = 0; i < Count; i++)
            {
                IUIListObject slot = GetItem(i);
                if (slot == null)
                    continue;
                int column = i % m_iColumns;
                int rowIndex = i / m_iColumns;
                slot.transform.localPosition = new Vector3(column * (m_fSlotWidth + m_fSpaceX), -rowIndex * (m_fSlotHeight + m_fSpaceY), -0.01f);
            }
        }
    }
}
