using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A list that shows its rows to choose from and, folded (SetHideList), only the chosen one.
    /// Its rows are ListItems (or plain texts) laid out as on a ListBox; choosing a row tells the
    /// value-changed delegate, except through SetIndex and SetFirstItem.
    /// </summary>
    public class DropDownList : ListBox
    {
        /// <summary>
        /// Any value the caller keeps with the list besides Data.
        /// </summary>
        public object TempData;

        public static new DropDownList Create(string name, Vector3 pos)
        {
            return (DropDownList)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(DropDownList));
        }

        /// <summary>
        /// A row of one text.
        /// </summary>
        public UIListItemContainer Add(string text)
        {
            ListItem item = new ListItem();
            item.SetColumnStr(0, text);
            return Add(item);
        }

        /// <summary>
        /// Chooses the row quietly: no one is told.
        /// </summary>
        public void SetIndex(int index)
        {
            EZValueChangedDelegate listeners = changeDelegate;
            changeDelegate = null;
            SetSelectedItem(index);
            changeDelegate = listeners;
        }

        public void SetFirstItem()
        {
            SetIndex(0);
        }

        /// <summary>
        /// Shows (all rows) or hides the list.
        /// </summary>
        public void SetVisible(bool visible)
        {
            Visible = visible;
        }

        /// <summary>
        /// Folds the list: of its rows only the chosen one stays shown.
        /// </summary>
        public void SetHideList()
        {
            IUIListObject chosen = SelectedItem;
            for (int i = 0; i < Count; i++)
            {
                IUIListObject row = GetItem(i);
                if (row != null)
                    row.Visible = row == chosen;
            }
        }
    }
}
