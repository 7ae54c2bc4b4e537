using System.Linq;
using GameServer;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class GeneralTerritoryTests
    {
        readonly TerritoryEntry m_Territory;

        public GeneralTerritoryTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>The player's press on the button of the main menu's row of that name.</summary>
        void ClickMenuRow(string name)
        {
            NewListBox list = ((Main_Menu_Dlg)NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MAIN_MENU_DLG)).Get_MainList();
            UIListItemContainer row = Enumerable.Range(0, list.Count).Select(i => (UIListItemContainer)list.GetItem(i))
                .Single(r => ((Label)r.GetElement(0)).Text == name);
            AutoSpriteControlBase button = row.transform.Find("BT_Menu").GetComponent<AutoSpriteControlBase>();
            POINTER_INFO ptr = new POINTER_INFO { targetObj = button, evt = POINTER_INFO.INPUT_EVENT.PRESS };
            button.OnInput(ref ptr);
            ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
            button.OnInput(ref ptr);
            m_Territory.RunFor(0.5f);
        }

        /// <summary>
        /// From the territory: the main menu's Recruit row opens the pub with the stand-in's offer,
        /// the avatar's dragon jade shown, its buy button leading to the store (whose generals tab
        /// leads to the pick-up gacha); the general bought
        /// with the jade joins it, and the Generals row
        /// opens the general book, which lists it.
        /// </summary>
        [Fact]
        public void PubAndGeneralBookOpenFromTheMainMenu()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            Avatar hero;
            lock (m_Territory.Server.State)
                hero = m_Territory.Server.State.FindAvatar("Hero1");
            // More dragon jade than a new avatar has; the stand-in keeps what it is given.
            lock (m_Territory.Server.State)
                hero.Items.Add(new GameServer.Item { ID = m_Territory.Server.State.NextItemID++, Unique = 700072, Count = 100, Level = 1, PosType = Plugin_Item.GetPosType(700072), Pos = 90 });

            ClickMenuRow("Recruit");
            m_Territory.RunUntil(() => ui.Get<Pub_Dlg>(G_ID.PUB_DLG) != null && NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.Get_UserTimeShopItemListCount() > 0, 10, "no pub offer");
            Pub_Dlg pub = ui.Get<Pub_Dlg>(G_ID.PUB_DLG);
            PubOffer offer;
            lock (m_Territory.Server.State)
                offer = hero.Pub.Offers[0];
            Assert.Equal(offer.Price.ToString(), pub.GetControl<UILabel>("LB_Price").text);
            Assert.Contains(Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(700072)), pub.GetControl<UILabel>("LB_DragonJadeRemain").text);
            // The jade's buy button opens the store.
            m_Territory.Click("BT_DragonJadeBuy");
            Assert.NotNull(ui.Get<Store_Dlg>(G_ID.STORE_DLG));
            // Its generals tab's pick-up row opens the pick-up gacha on the stand-in's cards.
            m_Territory.Click("TabButton_2");
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Purchase", 3), 10, "no pick-up row");
            m_Territory.RunUntil(() => ui.Get<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA)?.GetControl<UILabel>("La_PickupCardCount").text == "[ffcc00]50[-]/50", 10, "no pick-up cards");
            ui.Close(G_ID.DLG_PICKUP_GACHA);
            ui.Close(G_ID.STORE_DLG);
            m_Territory.RunFor(0.5f);
            m_Territory.Click("BT_Purchase");
            m_Territory.Click("BT_OK");
            m_Territory.RunUntil(() => pub.GetControl<UILabel>("La_Soldout").gameObject.activeSelf, 10, "the offer was not bought");
            long id;
            lock (m_Territory.Server.State)
                id = hero.Generals.First(g => g.Kind == offer.Kind).ID;
            pub.Close();

            ClickMenuRow("Generals");
            m_Territory.RunUntil(() => Object.FindObjectsOfType<UITextButton>().Any(b => b.name == "BT_Select" && id.Equals(b.data)), 10, "the book does not list the general");
            Assert.Equal(NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue().Count(), ui.Get<General_Book_Dlg>(G_ID.GENERAL_BOOK_DLG).GetControl<BindScrollView>("NLB_GBookList").loopManager.itemDatas.Count);
            ui.Close(G_ID.GENERAL_BOOK_DLG);
        }
    }
}
