using System.Collections.Generic;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// One row of a ListBox or DropDownList before it is shown: per column a text and, when given,
    /// an image (a UI image key, a texture or an image's place) with data of its own. Key is the
    /// caller's value for the row; the row shown keeps the ListItem as its Data.
    /// </summary>
    public class ListItem
    {
        public class Column
        {
            public string text = string.Empty;
            public string imageKey = string.Empty;
            public Texture2D texture;
            public UIBaseInfoLoder image;
            public object data;

            public bool HasImage
            {
                get { return texture != null || image != null || !string.IsNullOrEmpty(imageKey); }
            }
        }

        public object Key;

        private readonly List<Column> m_Columns = new List<Column>();

        public ListItem()
        {
        }

        public int ColumnCount
        {
            get { return m_Columns.Count; }
        }

        public Column GetColumn(int index)
        {
            return index >= 0 && index < m_Columns.Count ? m_Columns[index] : null;
        }

        private Column At(int index)
        {
            while (m_Columns.Count <= index)
            {
                m_Columns.Add(new Column());
            }
            return m_Columns[index];
        }

        public void SetColumnStr(int index, string text)
        {
            At(index).text = text ?? string.Empty;
        }

        /// <summary>
        /// The text with a colour tag (color, e.g. "[#FFFFFF]") put before it.
        /// </summary>
        public void SetColumnStr(int index, string text, string color)
        {
            At(index).text = (color ?? string.Empty) + (text ?? string.Empty);
        }

        public void SetColumnGUIContent(int index, string text)
        {
            SetColumnStr(index, text);
        }

        public void SetColumnGUIContent(int index, string text, string imageKey)
        {
            Column column = At(index);
            column.text = text ?? string.Empty;
            column.imageKey = imageKey ?? string.Empty;
        }

        public void SetColumnGUIContent(int index, string text, Texture2D texture)
        {
            Column column = At(index);
            column.text = text ?? string.Empty;
            column.texture = texture;
        }

        public void SetColumnGUIContent(int index, string text, UIBaseInfoLoder image, object data)
        {
            Column column = At(index);
            column.text = text ?? string.Empty;
            column.image = image;
            column.data = data;
        }
    }
}
