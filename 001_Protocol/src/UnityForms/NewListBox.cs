using System.Collections.Generic;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A list whose rows are made from a row file (the UI file its ObjectData names): each row is
    /// a container holding one control per column of that file, filled from a NewListItem (text,
    /// image, value, data, handlers, shown or not, enabled or not). Columns are found by their
    /// name in the row file (GetIdx). With ReUse the list asks its ReUse handlers for the contents
    /// of each row when it lays them out; the handlers answer with UpdateContents. With
    /// MultiSelectMode a click adds a row to SelectedItems or takes it out.
    /// </summary>
    public class NewListBox : UIScrollList
    {
        public bool ReUse = false;
        public bool MultiSelectMode = false;
        /// <summary>
        /// The rows get no button of their own behind their controls.
        /// </summary>
        public bool NonUseBackButton = false;
        /// <summary>
        /// A row added scrolls the list to it.
        /// </summary>
        public bool AutoScroll = false;
        public readonly Dictionary<int, IUIListObject> SelectedItems = new Dictionary<int, IUIListObject>();

        private string m_strRowFile = null;
        private List<string> m_Columns = new List<string>();
        private EZReUseScrollDelegate m_ReUseDelegate;

        public static NewListBox Create(string name, Vector3 pos)
        {
            return (NewListBox)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(NewListBox));
        }

        protected virtual void Awake()
        {
            AddValueChangedDelegate(OnSelected);
        }

        /// <summary>
        /// The row file: the ObjectData of this list's line in its window's UI file, read once.
        /// </summary>
        private string RowFile
        {
            get
            {
                if (m_strRowFile == null)
                {
                    EzFormPanel panel = GetComponentInParent<EzFormPanel>();
                    m_strRowFile = panel != null ? NrTSingleton<UIBaseFileManager>.Instance.GetControlValue(panel.resourceFileName, name, "ObjectData") : string.Empty;
                    m_Columns = m_strRowFile.Length > 0 ? NrTSingleton<UIBaseFileManager>.Instance.GetControlNames(m_strRowFile) : new List<string>();
                }
                return m_strRowFile;
            }
        }

        public int ColumnNum
        {
            get { return RowFile.Length > 0 ? m_Columns.Count : 0; }
        }

        /// <summary>
        /// The column of that name, or -1.
        /// </summary>
        public int GetIdx(string parserName)
        {
            return RowFile.Length > 0 ? m_Columns.IndexOf(parserName) : -1;
        }

        public UIListItemContainer Add(NewListItem item)
        {
            GameObject go = new GameObject(name + "_Row" + Count);
            go.layer = gameObject.layer;
            UIListItemContainer row = go.AddComponent<UIListItemContainer>();
            row.Index = Count;
            List<Component> controls = NrTSingleton<UIBaseFileManager>.Instance.MakeControls(RowFile, go.transform);
            float w = 0f, h = 0f;
            foreach (Component control in controls)
            {
                if (control == null)
                    continue;
                row.MakeChild(control.gameObject);
                SpriteRoot sprite = control as SpriteRoot;
                if (sprite != null)
                {
                    Vector3 pos = control.transform.localPosition;
                    w = Mathf.Max(w, pos.x + sprite.width);
                    h = Mathf.Max(h, -pos.y + sprite.height);
                }
            }
            row.SetSize(w, h);
            if (!NonUseBackButton)
                row.AddBoxCollider();
            Fill(row, item);
            AddItem(row);
            if (AutoScroll)
                ScrollToItem(Count - 1);
            return row;
        }

        /// <summary>
        /// Fills the row at index anew (the ReUse handlers' answer).
        /// </summary>
        public void UpdateContents(int index, NewListItem item)
        {
            UIListItemContainer row = GetItem(index) as UIListItemContainer;
            if (row != null)
                Fill(row, item);
        }

        private void Fill(UIListItemContainer row, NewListItem item)
        {
            row.Data = item.Data;
            row.controlIsEnabled = item.GetEnable();
            for (int i = 0; i < row.ElementCount && i < m_Columns.Count; i++)
            {
                NewListItem.NewListItemData data = item.GetData(i);
                IUIObject element = row.GetElement(i);
                if (data == null || element == null)
                    continue;
                Apply(element, data);
            }
        }

        private static void Apply(IUIObject element, NewListItem.NewListItemData data)
        {
            element.Visible = data.visible;
            element.Data = data.data;
            AutoSpriteControlBase control = element as AutoSpriteControlBase;
            if (control == null)
                return;

            control.controlIsEnabled = data.enable;
            if (data.eventDelegate != null)
                control.SetValueChangedDelegate(data.eventDelegate);

            DrawTexture image = control as DrawTexture;
            if (image != null)
            {
                if (data.realData is Texture2D)
                    image.SetTexture((Texture2D)data.realData);
                else if (data.realData is UIBaseInfoLoder)
                    image.SetTexture((UIBaseInfoLoder)data.realData);
                else if (data.realData is string)
                    image.SetTexture((string)data.realData);
                if (!string.IsNullOrEmpty(data.m_strTextureKey))
                    image.SetTexture(data.m_strTextureKey);
                if (data.isGrayTexture)
                    image.SetColor(Color.gray);
                return;
            }

            EzUIProgressBar bar = control as EzUIProgressBar;
            if (bar != null)
            {
                bar.Value = data.m_fValue;
                return;
            }

            if (data.realData is string)
                control.Text = (string)data.realData;
            else if (data.realData is int)
                control.Text = ((int)data.realData).ToString();
        }

        /// <summary>
        /// Shows or hides the columns of one layer of the row's file in the row's contents.
        /// </summary>
        public void SetVisibleLayer(ref NewListItem item, int layer, bool visible)
        {
            List<int> layers = NrTSingleton<UIBaseFileManager>.Instance.GetControlLayers(RowFile);
            for (int i = 0; i < layers.Count; i++)
            {
                if (layers[i] == layer)
                    item.SetListItemData(i, visible);
            }
        }

        public T Get_Element<T>(int column) where T : class
        {
            UIListItemContainer row = SelectedItem as UIListItemContainer;
            return row != null ? row.GetElement(column) as T : null;
        }

        public T Get_Element<T>(int rowIndex, int column) where T : class
        {
            UIListItemContainer row = GetItem(rowIndex) as UIListItemContainer;
            return row != null ? row.GetElement(column) as T : null;
        }

        public T Get_Element<T>(int rowIndex, string column) where T : class
        {
            return Get_Element<T>(rowIndex, GetIdx(column));
        }

        public int GetSelectIndex()
        {
            return SelectedIndex;
        }

        public IUIListObject GetSelectItem()
        {
            return SelectedItem;
        }

        public void Clear()
        {
            ClearList(true);
            SelectedItems.Clear();
        }

        private void OnSelected(IUIObject obj)
        {
            if (!MultiSelectMode)
                return;
            UIListItemContainer row = SelectedItem as UIListItemContainer;
            if (row == null)
                return;
            if (SelectedItems.ContainsKey(row.Index))
                SelectedItems.Remove(row.Index);
            else
                SelectedItems.Add(row.Index, row);
        }

        public void SetReUseScrollDelegate(EZReUseScrollDelegate del)
        {
            m_ReUseDelegate = del;
        }

        public void AddReUseScrollDelegate(EZReUseScrollDelegate del)
        {
            m_ReUseDelegate = (EZReUseScrollDelegate)System.Delegate.Combine(m_ReUseDelegate, del);
        }

        /// <summary>
        /// Whether the rows reach past the list's viewable area, so that rows are reused.
        /// </summary>
        public bool IsReUseListItemsExcced()
        {
            return ContentExtent > (orientation == ORIENTATION.VERTICAL ? viewableArea.y : viewableArea.x);
        }

        /// <summary>
        /// Lays the rows out; with ReUse the handlers first fill each row.
        /// </summary>
        public new void RepositionItems()
        {
            if (ReUse && m_ReUseDelegate != null)
            {
                for (int i = 0; i < Count; i++)
                    m_ReUseDelegate(this, i);
            }
            base.RepositionItems();
        }
    }
}
