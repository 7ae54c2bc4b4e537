/*
 * Builds a list of rows, each a container holding one Label and/or DrawTexture per column of a
 * ListItem. Each column is placed in one of two ways. Per-column settings are kept in ColumnRect
 * entries, which Column() creates on demand. Otherwise SetColumnWidth widths apply, and any
 * remaining width is shared evenly. MakeRow picks a rect for each column, skips empty or hidden
 * columns, and places the controls with y flipped downward; Add then appends the row and, with
 * AutoListBox, grows the viewable area to the row count. Layout setters only affect rows made
 * after they are called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A list of rows in columns (ListItem rows). Each column has its place in the row
    /// (SetColumnRect) or, without UseColumnRect, its width (SetColumnWidth); a column shows its
    /// text on a Label and its image, when it has one, on a DrawTexture. A row chosen by a click
    /// or by SelectIndex tells SelectionChange and the list's value-changed delegate.
    /// </summary>
    public class ListBox : UIScrollList
    {
        public int ColumnNum = 1;
        public bool UseColumnRect = false;
        /// <summary>
        /// Height of every row, and together with itemSpacing the height per row that SetViewArea
        /// uses.
        /// </summary>
        public float LineHeight = 20f;
        /// <summary>
        /// The UI image of the chosen row's background.
        /// </summary>
        public string SelectStyle = string.Empty;
        /// <summary>
        /// Columns marked with SetColumSpot show their text on a label of their own place.
        /// </summary>
        public bool UseSpotLabel = false;
        public SpriteText.Font_Effect FontEffect = SpriteText.Font_Effect.FONT_EFFECT_NONE;
        /// <summary>
        /// Whether the list keeps its viewable area to its rows (SetViewArea on Add).
        /// </summary>
        public bool AutoListBox = true;
        public EZValueChangedDelegate SelectionChange;

        /// <summary>
        /// Created lazily by the BG getter on first read.
        /// </summary>
        private DrawTexture m_BG;

        protected class ColumnRect
        {
            public Rect rect;
            public SpriteText.Anchor_Pos anchor = SpriteText.Anchor_Pos.Middle_Left;
            public float fontSize;
            public bool spot = true;
        }

        /// <summary>
        /// Keyed by column index; an entry exists only for an index passed to a SetColumnRect
        /// overload or SetColumSpot. New entries have an empty rect, Middle_Left anchor, font size
        /// 0 (the label keeps its own size) and spot true.
        /// </summary>
        private readonly Dictionary<int, ColumnRect> m_ColumnRects = new Dictionary<int, ColumnRect>();
        /// <summary>
        /// Empty until SetColumnWidth is called; columns past its end share the row width evenly.
        /// </summary>
        private float[] m_ColumnWidths = new float[0];

        public static ListBox Create(string name, Vector3 pos)
        {
            return (ListBox)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(ListBox));
        }

        protected virtual void Awake()
        {
            // Hooked once here, so every selection the base list reports, by click or through
            // SelectIndex, reaches SelectionChange.
            AddValueChangedDelegate(OnSelected);
        }

        /// <summary>
        /// The list's background image.
        /// </summary>
        public DrawTexture BG
        {
            get
            {
                if (m_BG == null)
                {
                    m_BG = DrawTexture.Create(name + "_BG", Vector3.zero);
                    m_BG.transform.parent = transform;
                    m_BG.transform.localPosition = new Vector3(0f, 0f, 0.1f);
                    // Size is taken from the viewable area only when the image is first made;
                    // later SetSize or SetViewArea calls do not resize it.
                    m_BG.SetSize(viewableArea.x, viewableArea.y);
                }
                return m_BG;
            }
        }

        private void OnSelected(IUIObject obj)
        {
            if (SelectionChange != null)
                SelectionChange(this);
        }

        private ColumnRect Column(int index)
        {
            ColumnRect column;
            // Gets or creates the entry, so the setters can be called in any order; for example,
            // the plain SetColumnRect keeps the anchor and font size set earlier.
            if (!m_ColumnRects.TryGetValue(index, out column))
            {
                column = new ColumnRect();
                m_ColumnRects[index] = column;
            }
            return column;
        }

        public void SetColumnRect(int index, float x, float y, float width, float height)
        {
            Column(index).rect = new Rect(x, y, width, height);
        }

        public void SetColumnRect(int index, float x, float y, float width, float height, SpriteText.Anchor_Pos anchor)
        {
            SetColumnRect(index, x, y, width, height, anchor, 0f);
        }

        public void SetColumnRect(int index, float x, float y, float width, float height, SpriteText.Anchor_Pos anchor, float fontSize)
        {
            ColumnRect column = Column(index);
            column.rect = new Rect(x, y, width, height);
            column.anchor = anchor;
            column.fontSize = fontSize;
        }

        /// <summary>
        /// spot: whether the column shows its text when the list uses spot labels (SetColumSpot).
        /// </summary>
        public void SetColumnRect(int index, float x, float y, float width, float height, SpriteText.Anchor_Pos anchor, float fontSize, bool spot)
        {
            SetColumnRect(index, x, y, width, height, anchor, fontSize);
            // Column returns the entry the overload above has just filled, so only spot changes
            // here.
            Column(index).spot = spot;
        }

        public void SetColumnWidth(params int[] widths)
        {
            // Replaces the whole array; the int widths become floats.
            m_ColumnWidths = new float[widths.Length];
            for (int i = 0; i < widths.Length; i++)
                m_ColumnWidths[i] = widths[i];
        }

        public void SetColumSpot(int index, bool spot)
        {
            Column(index).spot = spot;
        }

        /// <summary>
        /// Shows that many rows at a time.
        /// </summary>
        public void SetViewArea(int lineCount)
        {
            // For example, LineHeight 20, itemSpacing 2 and 5 lines give a height of 110; the
            // width is unchanged, and 0 lines give a height of 0.
            viewableArea = new Vector2(viewableArea.x, lineCount * (LineHeight + itemSpacing));
        }

        /// <summary>
        /// The list's viewable size.
        /// </summary>
        public Vector2 GetSize()
        {
            return viewableArea;
        }

        public void SetSize(float width, float height)
        {
            viewableArea = new Vector2(width, height);
        }

        /// <summary>
        /// The local position (y up), as on the other controls.
        /// </summary>
        public Vector3 GetLocation()
        {
            return transform.localPosition;
        }

        /// <summary>
        /// Places the list x across and y down from its window's top left.
        /// </summary>
        public void SetLocation(float x, float y)
        {
            // Unity's local y goes up, so the downward y is negated; z is kept.
            transform.localPosition = new Vector3(x, -y, transform.localPosition.z);
        }

        public void SetLocationZ(float z)
        {
            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(pos.x, pos.y, z);
        }

        public int SelectIndex
        {
            get { return SelectedIndex; }
            set
            {
                // A negative index clears the old row's own selected flag and then the list's
                // selection.
                if (value < 0)
                {
                    UIListItemContainer old = SelectedItem as UIListItemContainer;
                    if (old != null)
                        old.selected = false;
                    SetSelectedItem((IUIListObject)null);
                }
                else
                {
                    // The index goes to the base list as is; it is not range-checked here.
                    SetSelectedItem(value);
                }
            }
        }

        public IUIListObject GetSelectItem()
        {
            return SelectedItem;
        }

        public void Clear()
        {
            ClearList(true);
        }

        /// <summary>
        /// Shows the row: its container holds one control per column.
        /// </summary>
        public UIListItemContainer Add(ListItem item)
        {
            UIListItemContainer row = MakeRow(item);
            AddItem(row);
            if (AutoListBox)
                SetViewArea(Count);
            return row;
        }

        protected UIListItemContainer MakeRow(ListItem item)
        {
            // Uses Count before AddItem, so rows are named from 0 in adding order.
            GameObject go = new GameObject(name + "_Row" + Count);
            go.layer = gameObject.layer;
            UIListItemContainer row = go.AddComponent<UIListItemContainer>();
            row.Data = item;
            // Rows take the list's viewable width at the moment they are made.
            float rowWidth = viewableArea.x;
            row.SetSize(rowWidth, LineHeight);
            row.AddBoxCollider();

            float x = 0f;
            // Uses the larger of ColumnNum and the item's own count; missing columns come back
            // null from GetColumn but still use up their share of width.
            int columns = Mathf.Max(ColumnNum, item.ColumnCount);
            for (int i = 0; i < columns; i++)
            {
                ListItem.Column data = item.GetColumn(i);
                Rect rect;
                ColumnRect place;
                m_ColumnRects.TryGetValue(i, out place);
                // A fixed rect is used only with UseColumnRect and an entry for this index; such a
                // column does not advance x.
                if (UseColumnRect && place != null)
                {
                    rect = place.rect;
                }
                else
                {
                    // For example, row width 300, ColumnNum 3 and widths {50}: column 0 is 50 wide
                    // at x 0, column 1 is 100 at x 50, column 2 is 100 at x 150.
                    float w = i < m_ColumnWidths.Length ? m_ColumnWidths[i] : (columns > 0 ? rowWidth / columns : 0f);
                    rect = new Rect(x, 0f, w, LineHeight);
                    x += w;
                }
                // x has already advanced, so an empty column still takes up its width.
                if (data == null)
                    continue;
                // Only columns with an entry can be hidden this way; columns without one always
                // show.
                if (UseSpotLabel && place != null && !place.spot)
                    continue;

                if (data.HasImage)
                {
                    DrawTexture image = DrawTexture.Create(row.name + "_Image" + i, Vector3.zero);
                    image.autoResize = false;
                    image.SetSize(rect.width, rect.height);
                    // Texture wins over the image loader, which wins over the key; HasImage
                    // ensures at least one is set.
                    if (data.texture != null)
                        image.SetTexture(data.texture);
                    else if (data.image != null)
                        image.SetTexture(data.image);
                    else
                        image.SetTexture(data.imageKey);
                    image.Data = data.data;
                    Place(row, image, rect);
                }
                // Image and text share the same rect; the label is added after the image.
                if (!string.IsNullOrEmpty(data.text))
                {
                    Label label = Label.Create(row.name + "_Text" + i, Vector3.zero);
                    label.SetSize(rect.width, rect.height);
                    label.Text = data.text;
                    label.SetFontEffect(FontEffect);
                    // Anchor and font size apply only to columns with an entry; a font size of 0
                    // leaves the label's size alone.
                    if (place != null)
                    {
                        label.spriteText.SetAnchor(place.anchor);
                        if (place.fontSize > 0f)
                            label.spriteText.SetCharacterSize(place.fontSize);
                    }
                    Place(row, label, rect);
                }
            }
            return row;
        }

        private static void Place(UIListItemContainer row, AutoSpriteControlBase control, Rect rect)
        {
            // Children take the row's layer, which MakeRow copied from the list.
            control.gameObject.layer = row.gameObject.layer;
            // The rect's y counts downward, so it is negated; z -0.01 offsets the control from the
            // row's plane.
            control.transform.localPosition = new Vector3(rect.x, -rect.y, -0.01f);
            row.MakeChild(control.gameObject);
        }
    }
}
