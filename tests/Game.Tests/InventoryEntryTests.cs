using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class InventoryEntryTests
    {
        readonly TerritoryEntry m_Territory;

        public InventoryEntryTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// From the territory the player enters, the main menu's inventory row opens the inventory
        /// (a UIMgr form the main menu shows through UIMgr) on the bag of the items the new avatar
        /// started with; a slot tapped opens its item's tooltip, named.
        /// </summary>
        [Fact]
        public void TheMainMenusInventoryRowOpensTheInventoryWithTheAvatarsItems()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 3), 30, "no inventory row in the main menu");
            m_Territory.RunFor(1f);
            Inventory_Dlg inventory = ui.Get<Inventory_Dlg>(G_ID.INVENTORY_DLG);
            Assert.NotNull(inventory);
            // The bag holds what the new avatar started with, and what the collection's other tests gave it (quests).
            List<long> bag = Common_Item.GetItems((byte)Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY).Select(i => i.m_lUnique).OrderBy(u => u).ToList();
            Assert.Superset(new HashSet<long> { 600101L, 700100L, 900001L }, new HashSet<long>(bag));
            m_Territory.Click("BT_Select" + (bag.IndexOf(700100L) + 1));
            m_Territory.RunFor(1f);
            Inventory_Tooltip_Dlg tooltip = ui.Get<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG);
            Assert.Equal("Silver Pouch", tooltip.GetControl<UILabel>("La_ItemName").text);
            tooltip.Close();
            inventory.Close();
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }
    }
}
