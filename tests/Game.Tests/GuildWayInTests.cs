using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The way into the guild from the territory entered in-process: the HUD's guild button
    /// (MAINRIGHT's BT_Alliance, under the guild badge) opens the player's guild for a member and
    /// the guild list, asked of the stand-in, otherwise.
    /// </summary>
    [Collection("Territory")]
    public class GuildWayInTests
    {
        readonly TerritoryEntry m_Territory;

        public GuildWayInTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        int ListAsked()
        {
            lock (m_Territory.Log)
                return m_Territory.Log.FindAll(l => l.Contains("GS_NEWGUILD_LIST_REQ")).Count;
        }

        [Fact]
        public void TheHudsGuildButtonOpensTheGuildOfAMemberOrTheGuildList()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            bool member = NrTSingleton<NewGuildManager>.Instance.IsExistGuild();
            int asked = ListAsked();

            m_Territory.Click("BT_Alliance");
            m_Territory.RunFor(1f);

            G_ID shown = member ? G_ID.NEWGUILD_MAIN_MYGUILD_DLG : G_ID.NEWGUILD_MAIN_DLG;
            Assert.True(ui.IsVisible(shown));
            Assert.False(ui.IsVisible(member ? G_ID.NEWGUILD_MAIN_DLG : G_ID.NEWGUILD_MAIN_MYGUILD_DLG));
            if (!member)
            {
                m_Territory.RunUntil(() => ListAsked() > asked, 10, "the guild list was not asked for");
                NewGuild_Main_Dlg list = ui.Get<NewGuild_Main_Dlg>(G_ID.NEWGUILD_MAIN_DLG);
                Assert.True(list.GetControl<UITextButton>("BT_MakeGuild").gameObject.activeSelf);
            }
            ui.Close(shown);
            m_Territory.RunFor(0.5f);
        }
    }
}
