    /// <summary>
    /// Holds one talk menu entry's button, label and icon; Show toggles all three together and
    /// needs every field assigned first.
    /// </summary>
    public class TalkButton
    {
        public UnityForms.Button m_NPCTalk_menutitle;
        public UnityForms.Label m_Label_menutitle_font;
        public UnityForms.DrawTexture m_NPCTalk_menuicon;

        public void Show(bool bShow)
        {
            m_NPCTalk_menutitle.Visible = bShow;
            m_Label_menutitle_font.Visible = bShow;
            m_NPCTalk_menuicon.Visible = bShow;
        }
    }
