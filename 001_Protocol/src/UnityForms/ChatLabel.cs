using System.Collections;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A chat window's lines: each pushed text becomes a row (a container whose Data is the item
    /// linked into the message, with the text on a label), name and colour put before the text.
    /// </summary>
    public class ChatLabel : UIScrollList
    {
        public enum ChatLabel_Type
        {
            Normal,
            Battle_Replay,
        }

        public ChatLabel_Type CHATLABELTYPE = ChatLabel_Type.Normal;
        /// <summary>
        /// Whether the pointer is over the list (the chat window keeps it open meanwhile).
        /// </summary>
        public bool overList = false;

        private float m_fFontSize = 0f;
        private float m_fWidth;
        private float m_fHeight;

        public static ChatLabel Create(string name, Vector3 pos)
        {
            return (ChatLabel)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(ChatLabel));
        }

        public float FontSize
        {
            get { return m_fFontSize; }
            set
            {
                m_fFontSize = value;
                for (int i = 0; i < Count; i++)
                {
                    UIListItemContainer row = GetItem(i) as UIListItemContainer;
                    Label label = row != null ? row.GetElement(0) as Label : null;
                    if (label != null && value > 0f)
                        label.SetFontSize((int)value);
                }
            }
        }

        public void SetSize(float width, float height)
        {
            m_fWidth = width;
            m_fHeight = height;
            viewableArea = new Vector2(width, height);
        }

        public void SetLocation(float x, float y)
        {
            transform.localPosition = new Vector3(x, -y, transform.localPosition.z);
        }

        /// <summary>
        /// Puts the list's scroll bar at (x, y) of the window, along the list's right side.
        /// </summary>
        public void SetScrollBar(float x, float y)
        {
            if (slider == null)
                return;
            slider.transform.localPosition = new Vector3(x + m_fWidth, -y, slider.transform.localPosition.z);
            slider.SetSize(slider.width, m_fHeight);
        }

        public void SetBoxColliderVisible(bool visible)
        {
            BoxCollider box = GetComponent<BoxCollider>();
            if (box != null)
                box.enabled = visible;
            for (int i = 0; i < Count; i++)
            {
                UIListItemContainer row = GetItem(i) as UIListItemContainer;
                if (row != null)
                    row.SetUseBoxCollider(visible);
            }
        }

        public UIListItemContainer PushText(string text, Plugin_Item.GameItem linkItem)
        {
            return AddLine(text, linkItem);
        }

        public UIListItemContainer PushText(string name, string text, Plugin_Item.GameItem linkItem)
        {
            return AddLine(name + " : " + text, linkItem);
        }

        public UIListItemContainer PushText(string name, string text, string color, Plugin_Item.GameItem linkItem)
        {
            return AddLine(color + name + " : " + text, linkItem);
        }

        /// <summary>
        /// Adds a line made by the caller, with the text on it.
        /// </summary>
        public UIListItemContainer PushText(UIListItemContainer row, string text, Plugin_Item.GameItem linkItem)
        {
            if (row == null)
                return AddLine(text, linkItem);
            row.Data = linkItem;
            row.Text = text;
            AddItem(row);
            return row;
        }

        public UIListItemContainer SystemChatPushText(string name, string text, Plugin_Item.GameItem linkItem)
        {
            return PushText(name, text, linkItem);
        }

        public UIListItemContainer SystemChatPushText(string name, string text, string color, Plugin_Item.GameItem linkItem)
        {
            return PushText(name, text, color, linkItem);
        }

        private UIListItemContainer AddLine(string text, Plugin_Item.GameItem linkItem)
        {
            GameObject go = new GameObject(name + "_Line" + Count);
            go.layer = gameObject.layer;
            UIListItemContainer row = go.AddComponent<UIListItemContainer>();
            row.Data = linkItem;
            Label label = Label.Create(go.name + "_Text", Vector3.zero);
            label.gameObject.layer = go.layer;
            label.transform.parent = go.transform;
            label.transform.localPosition = new Vector3(0f, 0f, -0.01f);
            label.SetSize(viewableArea.x, 0f);
            label.SetMultiLine(true);
            label.Text = text;
            if (m_fFontSize > 0f)
                label.SetFontSize((int)m_fFontSize);
            float lineHeight = label.spriteText.TotalHeight;
            label.SetSize(viewableArea.x, lineHeight);
            row.SetSize(viewableArea.x, lineHeight);
            row.MakeChild(label.gameObject);
            AddItem(row);
            return row;
        }

        /// <summary>
        /// Scrolls to a position from 0 (the first line) to 1 (the last).
        /// </summary>
        public void ScrollListTo(float position)
        {
            ScrollPosition = position;
        }

        /// <summary>
        /// Scrolls once the lines just pushed are laid out (the next frame).
        /// </summary>
        public void Wait_ScrollListTo(float position)
        {
            StartCoroutine(ScrollNextFrame(position));
        }

        private IEnumerator ScrollNextFrame(float position)
        {
            yield return null;
            ScrollListTo(position);
        }
    }
}
