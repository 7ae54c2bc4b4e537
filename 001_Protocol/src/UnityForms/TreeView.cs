using System.Collections.Generic;
using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A list of parent rows each followed by its child rows. A tree node is made with
    /// InsertChildRoot (and AddChild for its children) and shown with InsertChildNode; each row
    /// is a container whose Data is its node, with the node's text on a label, children set in by
    /// ChildStartX.
    /// </summary>
    public class TreeView : UIScrollList
    {
        public class TreeNode
        {
            public string Text = string.Empty;
            public object ObjectData;
            public bool Expanded = true;
            public TreeNode Parent;
            public readonly List<TreeNode> Children = new List<TreeNode>();

            public TreeNode(string text, object data)
            {
                Text = text ?? string.Empty;
                ObjectData = data;
            }

            public TreeNode AddChild(string text, object data)
            {
                TreeNode child = new TreeNode(text, data);
                child.Parent = this;
                Children.Add(child);
                return child;
            }
        }

        public float LineHeight = 20f;
        public float ChildStartX = 0f;
        public int ParentFontSize = 0;
        public int ChildFontSize = 0;
        public SpriteText.Alignment_Type ParentAlignment = SpriteText.Alignment_Type.LEFT;
        public SpriteText.Alignment_Type ChildAlignment = SpriteText.Alignment_Type.LEFT;
        /// <summary>
        /// The UI images of the parent and child rows' backgrounds.
        /// </summary>
        public string ParentImageStyle = string.Empty;
        public string ChildImageStyle = string.Empty;
        /// <summary>
        /// Whether a right click chooses a row too.
        /// </summary>
        public bool RightMouseSelect = false;
        /// <summary>
        /// Whether the rows show a check mark of their state.
        /// </summary>
        public bool CheckButton = false;

        private readonly List<TreeNode> m_Roots = new List<TreeNode>();
        private EZValueChangedDelegate m_RightMouseDelegate;
        private EZValueChangedDelegate m_MouseOverDelegate;
        private IUIListObject m_LastMouseItem;

        public static TreeView Create(string name, Vector3 pos)
        {
            return (TreeView)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(TreeView));
        }

        public void InitTreeData()
        {
            ClearList(true);
            m_Roots.Clear();
        }

        public TreeNode InsertChildRoot(string text, bool expanded)
        {
            return InsertChildRoot(text, null, expanded);
        }

        public TreeNode InsertChildRoot(string text, object data, bool expanded)
        {
            TreeNode node = new TreeNode(text, data);
            node.Expanded = expanded;
            m_Roots.Add(node);
            return node;
        }

        /// <summary>
        /// Shows the node's row and, under it, its children's rows.
        /// </summary>
        public void InsertChildNode(TreeNode node)
        {
            if (node == null)
                return;
            AddItem(MakeRow(node, 0));
            foreach (TreeNode child in node.Children)
            {
                AddItem(MakeRow(child, 1));
            }
        }

        private UIListItemContainer MakeRow(TreeNode node, int depth)
        {
            GameObject go = new GameObject(name + "_Node" + Count);
            go.layer = gameObject.layer;
            UIListItemContainer row = go.AddComponent<UIListItemContainer>();
            row.Data = node;
            row.SetSize(viewableArea.x, LineHeight);
            row.AddBoxCollider();

            bool child = depth > 0;
            string style = child ? ChildImageStyle : ParentImageStyle;
            if (!string.IsNullOrEmpty(style))
                UICreateControl.SetSprite(row, style);

            Label label = Label.Create(go.name + "_Text", Vector3.zero);
            label.gameObject.layer = go.layer;
            float x = child ? ChildStartX : 0f;
            label.transform.parent = go.transform;
            label.transform.localPosition = new Vector3(x, 0f, -0.01f);
            label.SetSize(viewableArea.x - x, LineHeight);
            label.Text = node.Text;
            label.spriteText.SetAlignment(child ? ChildAlignment : ParentAlignment);
            int fontSize = child ? ChildFontSize : ParentFontSize;
            if (fontSize > 0)
                label.SetFontSize(fontSize);
            row.MakeChild(label.gameObject);
            return row;
        }

        public void SetRightMouseDelegate(EZValueChangedDelegate del)
        {
            m_RightMouseDelegate = del;
        }

        public void SetMouseOverDelegate(EZValueChangedDelegate del)
        {
            m_MouseOverDelegate = del;
        }

        /// <summary>
        /// A right click on the row under the pointer: chooses it when RightMouseSelect is on, and
        /// tells the right-click handler.
        /// </summary>
        public void RightMouseClick()
        {
            if (MouseItem == null)
                return;
            if (RightMouseSelect)
                SetSelectedItem(MouseItem);
            if (m_RightMouseDelegate != null)
                m_RightMouseDelegate(this);
        }

        void Update()
        {
            if (MouseItem != m_LastMouseItem)
            {
                m_LastMouseItem = MouseItem;
                if (MouseItem != null && m_MouseOverDelegate != null)
                    m_MouseOverDelegate(this);
            }
        }
    }
}
