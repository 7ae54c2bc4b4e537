using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The account window's jobs that replace the avatar entered. The runner takes the classes of
    /// the collection in reverse order of their names, so this one comes last; it gives the entry's
    /// avatar back all the same.
    /// </summary>
    [Collection("Territory")]
    public class AccountTerritoryTests
    {
        readonly TerritoryEntry m_Territory;

        public AccountTerritoryTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>The entry's avatar (Hero1) and its account at the stand-in; the System row's account window opened.</summary>
        Avatar OpenAccountWindow(out Account account)
        {
            Avatar hero;
            lock (m_Territory.Server.State)
            {
                hero = m_Territory.Server.State.FindAvatar("Hero1");
                account = m_Territory.Server.State.Accounts.First(a => a.Avatars.Contains(hero));
            }
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 7), 15, "no System row");
            m_Territory.Click("BT_Account");
            return hero;
        }

        /// <summary>The guest's login again from the login stage, up to the territory entered.</summary>
        void LogInAgain()
        {
            m_Territory.Stage("StgLoginMobile", 30);
            m_Territory.RunFor(2f);
            m_Territory.Click("BT_Login_Guest");
            m_Territory.RunFor(1f);
            m_Territory.Click("BT_OK");
            m_Territory.Stage("StgTerritory", 60);
            m_Territory.RunFor(3f);
        }

        /// <summary>
        /// The system window's free character reset from the territory, then the box's BT_Buy: the
        /// game goes back to the login, the guest logs in again (the auth manager's and the auth
        /// server's connectors started again) and the territory of the avatar the stand-in made
        /// anew is entered.
        /// </summary>
        [Fact]
        public void AfterACharacterResetTheLoginLeadsToTheNewAvatarsTerritory()
        {
            TerritoryEntry t = m_Territory;
            Avatar old = OpenAccountWindow(out Account account);
            t.Click("BT_CharReset");
            t.Click("BT_FreeReset");
            t.Click("TextField_NowDelete");
            PlayerInput.Type("RESET");
            t.Click("Button_ok");
            t.RunUntil(() => t.Logged("reset avatar " + old.CID), 10, "no reset");

            t.Click("BT_Buy");
            LogInAgain();

            Avatar fresh;
            lock (t.Server.State)
                fresh = t.Server.State.FindAvatar("Hero1");
            Assert.NotEqual(old.CID, fresh.CID);
            Assert.True(fresh.LastLoginTime > 0);
            Assert.Equal(fresh.CID, NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID);

            // The collection's tests go on with the entry's avatar: the stand-in's account holds it
            // again, the game logs out and in to it, and its own character, which the automatic
            // connect makes none of, stands as the avatar choice makes it.
            lock (t.Server.State)
            {
                account.Avatars[account.Avatars.IndexOf(fresh)] = old;
                account.LastCID = old.CID;
            }
            t.RunUntil(() => PlayerInput.Click("BT_Menu", 7), 15, "no System row");
            t.Click("BT_Account");
            t.Click("BT_LogOut");
            t.Click("Button_OK");
            LogInAgain();
            Assert.Equal(old.CID, NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID);
            NrCharAccountInfo info = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            NrTSingleton<NrCharacterManager>.Instance.SetSelectChar(0, info.m_kCharInfo.First(c => c != null && c.CID == old.CID));
        }

        /// <summary>
        /// At the avatar choice (the logout, then the guest's login of an account whose avatar played
        /// last is gone) a second avatar is made and deleted, then the first, picked, is entered: its
        /// name in the top bar, and the stand-in keeps it as the one the next sign-in enters.
        /// </summary>
        [Fact]
        public void AfterTheLastAvatarIsDeletedTheOtherPickedAtTheChoiceIsEntered()
        {
            TerritoryEntry t = m_Territory;
            Avatar hero = OpenAccountWindow(out Account account);
            t.Click("BT_LogOut");
            t.Click("Button_OK");
            t.Stage("StgLoginMobile", 30);
            lock (t.Server.State)
                account.LastCID = 0;
            t.RunFor(2f);
            t.Click("BT_Login_Guest");
            t.RunFor(1f);
            t.Click("BT_OK");
            t.Stage("StgSelectAvatarMobile", 60);
            t.RunFor(2f);
            t.Click("Button_Button0");
            t.RunFor(4f);
            t.Click("name_Textfield");
            t.RunFor(2f);
            PlayerInput.Type("Hero2");
            t.RunFor(2f);
            for (int tries = 0; !t.Logged("\"Hero2\""); tries++)
            {
                Assert.True(tries < 5, "no Hero2 made" + t.Tail());
                t.Click("Button_Button0");
                t.RunFor(2f);
            }
            t.RunFor(3f);
            t.Click("CharSelection2_Button");
            t.Click("Button_Button2");
            t.Click("Button_OK");
            t.RunUntil(() => { lock (t.Server.State) return account.Avatars.Count == 1; }, 10, "Hero2 not deleted");
            t.RunFor(1f);
            t.Click("Button_OK");
            t.Click("CharSelection1_Button");
            t.Click("Button_Button1");
            t.Stage("StgTerritory", 60);
            t.RunFor(3f);

            Assert.Equal("Hero1", Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG).GetControl<UILabel>("La_Name").text);
            lock (t.Server.State)
                Assert.Equal(hero.CID, account.LastCID);
        }
    }
}
