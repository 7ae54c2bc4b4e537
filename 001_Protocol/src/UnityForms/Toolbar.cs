using UnityEngine;

namespace UnityForms
{
    /// <summary>
    /// A row of tabs (Control_Tab) of a window, of which one is chosen at a time. Choosing a tab
    /// tells its ButtonClick handlers, except through SetSelectTabIndexNoAction and InitSetting.
    /// The windows leave a toolbar out when they show or hide their layers: it shows its tabs
    /// itself.
    /// </summary>
    public class Toolbar : AutoSpriteControlBase
    {
        public enum TEXTPOS
        {
            CENTER,
            Right,
        }

        public UIPanelTab[] Control_Tab = new UIPanelTab[0];

        private TEXTPOS m_eTextPos = TEXTPOS.CENTER;

        public static Toolbar Create(string name, Vector3 pos)
        {
            return (Toolbar)new GameObject(name) { transform = { position = pos } }.AddComponent(typeof(Toolbar));
        }

        /// <summary>
        /// Where the tabs' texts stand on them.
        /// </summary>
        public TEXTPOS TextPos
        {
            get { return m_eTextPos; }
            set
            {
                m_eTextPos = value;
                foreach (UIPanelTab tab in Control_Tab)
                {
                    if (tab != null && tab.spriteText != null)
                        tab.spriteText.SetAlignment(value == TEXTPOS.Right ? SpriteText.Alignment_Type.RIGHT : SpriteText.Alignment_Type.CENTER);
                }
            }
        }

        /// <summary>
        /// Makes the tabs, side by side across the toolbar's width (the UI file's ToolbarCount), each
        /// with its page (panel) numbered from 0, the pages under the toolbar's own panel manager.
        /// </summary>
        public void MakeTabs(int count)
        {
            Control_Tab = new UIPanelTab[count];
            UIPanelManager pages = UIPanelManager.Create(name + "_Pages", Vector3.zero);
            pages.transform.parent = transform;
            float tabWidth = count > 0 ? width / count : 0f;
            for (int i = 0; i < count; i++)
            {
                GameObject go = new GameObject(name + "_Tab" + i);
                go.layer = gameObject.layer;
                go.transform.parent = transform;
                go.transform.localPosition = new Vector3(tabWidth * i, 0f, -0.01f);
                UIPanelTab tab = go.AddComponent<UIPanelTab>();
                tab.SetSize(tabWidth, height);
                // The page a tab stands for, which the windows tell apart by its index.
                tab.panel = new GameObject(name + "_Panel" + i).AddComponent<UIPanelBase>();
                tab.panel.transform.parent = pages.transform;
                tab.panel.index = i;
                tab.panelManager = pages;
                Control_Tab[i] = tab;
            }
            if (count > 0)
                pages.BringIn(Control_Tab[0].panel);
        }

        /// <summary>
        /// Chooses the first tab and tells its handlers.
        /// </summary>
        public void FirstSetting()
        {
            UIPanelTab tab = Tab(0);
            if (tab == null)
                return;
            tab.Value = true;
            if (tab.ButtonClick != null)
                tab.ButtonClick(tab);
        }

        /// <summary>
        /// Chooses the tab, telling no one: the window calls it before it binds the controls its
        /// handlers fill, and shows the tab's page itself (CommunityUI_DLG).
        /// </summary>
        public void SetFirstTab(int index)
        {
            SetSelectTabIndexNoAction(index);
        }

        public void SetSelectTabIndexNoAction(int index)
        {
            UIPanelTab tab = Tab(index);
            if (tab == null)
                return;
            tab.Value = true;
            tab.panelManager.BringIn(tab.panel);
        }

        /// <summary>
        /// Back to the first tab, telling no one.
        /// </summary>
        public void InitSetting()
        {
            SetSelectTabIndexNoAction(0);
        }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                foreach (UIPanelTab tab in Control_Tab)
                {
                    if (tab != null)
                        tab.Visible = value;
                }
            }
        }

        private UIPanelTab Tab(int index)
        {
            if (index < 0 || index >= Control_Tab.Length)
                return null;
            return Control_Tab[index];
        }
    }
}
