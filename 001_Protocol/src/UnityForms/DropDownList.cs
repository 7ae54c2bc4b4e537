using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A button that shows the chosen row of its list: a click opens the list under it, and
    /// choosing a row closes the list, puts the row's first text on the button and tells the
    /// value-changed delegate. The list's rows are ListItems (ColumnNum, SetColumnRect... as on a
    /// ListBox).
    /// </summary>
    public class DropDownList : AutoSpriteControlBase
    {
        /// <summary>
        /// Any value the caller keeps with the list besides Data.
        /// </summary>
        public object TempData;

        private ListBox m_List;
        private bool m_bSilent = false;

        public static DropDownList Create(string name, Vector3 pos)
        {
            return (DropDownList)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(DropDownList));
        }

        private ListBox List
        {
            get
            {
                if (m_List == null)
                {
                    m_List = ListBox.Create(name + "_List", Vector3.zero);
                    m_List.gameObject.layer = gameObject.layer;
                    m_List.transform.parent = transform;
                    m_List.transform.localPosition = new Vector3(0f, -height, -0.1f);
                    m_List.viewableArea = new Vector2(width, 0f);
                    m_List.LineHeight = height > 0f ? height : m_List.LineHeight;
                    m_List.AutoListBox = false;
                    m_List.AddValueChangedDelegate(OnRowChosen);
                    m_List.Visible = false;
                }
                return m_List;
            }
        }

        public int ColumnNum
        {
            get { return List.ColumnNum; }
            set { List.ColumnNum = value; }
        }

        public bool UseColumnRect
        {
            get { return List.UseColumnRect; }
            set { List.UseColumnRect = value; }
        }

        public void SetColumnRect(int index, float x, float y, float w, float h)
        {
            List.SetColumnRect(index, x, y, w, h);
        }

        public void SetColumnRect(int index, float x, float y, float w, float h, SpriteText.Anchor_Pos anchor, float fontSize)
        {
            List.SetColumnRect(index, x, y, w, h, anchor, fontSize);
        }

        /// <summary>
        /// How many rows the open list shows at a time.
        /// </summary>
        public void SetViewArea(int lineCount)
        {
            List.SetViewArea(lineCount);
        }

        public void Add(ListItem item)
        {
            List.Add(item);
        }

        public void Clear()
        {
            List.Clear();
            Text = string.Empty;
        }

        public void RepositionItems()
        {
            List.RepositionItems();
        }

        public int Count
        {
            get { return List.Count; }
        }

        public IUIListObject SelectedItem
        {
            get { return List.SelectedItem; }
        }

        /// <summary>
        /// The chosen row; setting it chooses the row as a click on it does.
        /// </summary>
        public int SelectIndex
        {
            get { return List.SelectedIndex; }
            set { List.SetSelectedItem(value); }
        }

        /// <summary>
        /// Chooses the row quietly: the button shows it, no one is told.
        /// </summary>
        public void SetIndex(int index)
        {
            m_bSilent = true;
            List.SetSelectedItem(index);
            m_bSilent = false;
        }

        public void SetFirstItem()
        {
            SetIndex(0);
        }

        /// <summary>
        /// Shows or hides the button; the list stays closed.
        /// </summary>
        public void SetVisible(bool visible)
        {
            Visible = visible;
            SetHideList();
        }

        public void SetHideList()
        {
            List.Visible = false;
        }

        protected override void OnClick()
        {
            List.Visible = !List.Visible;
        }

        private void OnRowChosen(IUIObject list)
        {
            IUIListObject row = List.SelectedItem;
            ListItem item = row != null ? row.Data as ListItem : null;
            ListItem.Column first = item != null ? item.GetColumn(0) : null;
            Text = first != null ? first.text : string.Empty;
            List.Visible = false;
            if (!m_bSilent)
                RaiseValueChanged();
        }
    }
}
