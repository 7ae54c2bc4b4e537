/*
 * Shows chat messages in a vertical recycled scroll list built on BindScrollView, whose cell
 * template is a single left-aligned label inside a container. OnInit and Init both make sure the
 * template exists and that SetChatLabel is subscribed to OnChange, which copies each message
 * string into a cell's label. PushText overloads append a string to loopManager.itemDatas,
 * optionally after formatting a name and colour prefix and turning an item name in angle brackets
 * into a link tag. ScrollListTo and ScrollListToEnd move the panel with a SpringPanel when the
 * list is taller than the view.
 */
using System;
using UnityEngine;

public class ChatView : BindScrollView
{
    protected override void OnInit()
    {
        scrollDirection = UIScrollView.Movement.Vertical;
        base.OnInit();

        Init_Prefab();
    }

    private void Init_Prefab()
    {
        // The template is built at runtime only once; later calls find it and just resize it in
        // Init.
        if (cellprefab_Go == null)
        {
            UIWidget container = NGUITools.AddChild<UIWidget>(this.gameObject);
            container.gameObject.name = "ChatLabelContainer";
            container.height = cellHeight;
            container.width = cellWidth;

            UILabel prefLabel = NGUITools.AddChild<UILabel>(container.gameObject);
            prefLabel.height = cellHeight;
            prefLabel.width = cellWidth;
            prefLabel.fontSize = cellHeight;
            prefLabel.alignment = NGUIText.Alignment.Left;
            prefLabel.trueTypeFont = UIMgr.Instance.mainFontTT;
            prefLabel.gameObject.name = "La_ChatMsg";
            NGUITools.AddWidgetCollider(prefLabel.gameObject);
            prefLabel.gameObject.AddComponent<UIDragScrollView>();

            BindLinkComp bl = prefLabel.gameObject.AddComponent<BindLinkComp>();
            bl.linkGameObject = prefLabel.gameObject;
            // The label's BindLinkComp and the container's DataBindContext share the group key,
            // which lets a cell resolve "La_ChatMsg" through LoopBaseItem.Get.
            bl.bindGroupKey = "ChatLabelView";

            NGUITools.AddWidgetCollider(container.gameObject);
            LoopBaseItem a = container.gameObject.AddComponent<LoopBaseItem>();
            a.ContainerItem_Go = prefLabel.gameObject;
            DataBindContext dc = container.gameObject.AddComponent<DataBindContext>();
            dc.bindGroupKey = bl.bindGroupKey;
            a.dataContext = dc;

            cellprefab_Go = container.gameObject;
            // The template is kept inactive; it only serves as the source for cells.
            cellprefab_Go.SetActive(false);
        }
        // Removing before adding keeps SetChatLabel subscribed exactly once, even though both
        // OnInit and Init run this.
        OnChange -= SetChatLabel;
        OnChange += SetChatLabel;
    }

    public override void Init(int _depth = 0, int _layer = 0)
    {
        if (cellprefab_Go != null)
        {
            var container = cellprefab_Go.GetComponent<UIWidget>();
            container.height = cellHeight;
            container.width = cellWidth;
            LoopBaseItem lbItem = cellprefab_Go.GetComponent<LoopBaseItem>();
            UILabel prefLabel = lbItem.ContainerItem_Go.GetComponent<UILabel>();
            // Font size is set equal to cellHeight so one line of text fills a row.
            prefLabel.fontSize = cellHeight;
            prefLabel.width = cellWidth;
            prefLabel.height = cellHeight;
        }
        else
        {
            Init_Prefab();
        }
        OnChange -= SetChatLabel;
        OnChange += SetChatLabel;
        base.Init(_depth, _layer);
    }

    private void SetChatLabel(LoopBaseItem _item, object _data)
    {
        // Data that is not a string gives a null label text.
        string msg = _data as string;
        _item.Get<UILabel>("La_ChatMsg").text = msg;
    }

    public void PushText(string _msg)
    {
        if (loopManager != null)
        {
            // The message is appended only when loopManager exists, but Repostiion runs either
            // way.
            loopManager.itemDatas.Add(_msg);
        }
        Repostiion();
    }

    public void PushText(string _msg, Plugin_Item.GameItem linkItem)
    {
        ParseLinkText(ref _msg, linkItem);
        PushText(_msg);
    }

    public void PushText(string _name, string _msg, string _color, Plugin_Item.GameItem _linkItem)
    {
        // With name "Hero" and message "hi", the text becomes the colour prefix for _color
        // followed by "[ Hero ] hi".
        string _value = string.Format("{0}{1}{2}{3}{4}",  NrTSingleton<CTextParser>.Instance.GetTextColor(_color), "[ ", _name, " ] ", _msg);
        PushText(_value,_linkItem);
    }

    public void PushText(string _name, string _msg, string _color, Plugin_Item.GameItem _linkItem, CHAT_TYPE _ChatType)
    {
        PushText(_msg);
    }

    public override void Clear()
    {
        base.Clear();
        Repostiion();
    }

    public void Wait_ScrollListTo(int _index)
    {

    }
    public void ScrollListTo(int _index)
    {
        if (_index > loopManager.itemDatas.Count || _index < 0)
        {
            // An index past the count or below zero is replaced by the count, which aims at the
            // end of the list.
            _index = loopManager.itemDatas.Count;
        }
        // Example: index 10 gives 250; with a view height of 400 nothing moves, while index 20
        // gives 500 and springs the panel to y = 500 - 200 = 300.
        if (_index * 25 < loopManager.mScrollView.panel.GetViewSize().y)
        {
            return;
        }
        SpringPanel.Begin(loopManager.mScrollView.panel.cachedGameObject, new Vector3(0, _index * 25 - loopManager.mScrollView.panel.GetViewSize().y / 2, 0), 10);
       
    }
    public void ScrollListToEnd()
    {
        if (loopManager.itemDatas.Count*25 < loopManager.mScrollView.panel.GetViewSize().y)
        {
            return;
        }
        SpringPanel.Begin(loopManager.mScrollView.panel.cachedGameObject, new Vector3(0, loopManager.itemDatas.Count*25 - loopManager.mScrollView.panel.GetViewSize().y / 2, 0), 10);
       
    }
    public void ParseLinkText(ref string msg, Plugin_Item.GameItem linkItem)
    {
        // Example: with linked item name "Sword", "Got <Sword>!" gives iStart 4 and iEnd 10,
        // parseCheck "Sword", and the result "Got {@ISword}!".
        if (linkItem != null && linkItem.m_lUnique != 0)
        {
            int iStart = msg.IndexOf('<');
            // A '<' at the very start of the message is not treated as a link.
            if (0 < iStart)
            {
                int iEnd = msg.IndexOf('>', iStart);
                if (0 < iEnd)
                {
                    int lineEndPos = msg.IndexOf('\0');
                    string linkItemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(linkItem);
                    string parseCheck = msg.Substring(iStart + 1, iEnd - (iStart + 1));
                    if (linkItemName == parseCheck)
                    {
                        string leftstring = msg.Substring(0, iStart);
                        string linkText = "{@I" + linkItemName + "}";
                        string rightstring = string.Empty;
                        // When a '\0' appears in the message, the text after the link is cut off
                        // at it.
                        if (lineEndPos > 0)
                        {
                            rightstring = msg.Substring(iEnd + 1, lineEndPos - (iEnd + 1));
                        }
                        else
                        {

                            rightstring = msg.Substring(iEnd + 1, msg.Length - ( iEnd + 1));
                        }
                        msg = leftstring + linkText + rightstring;
                    }

                }
            }
        }
    }
}
