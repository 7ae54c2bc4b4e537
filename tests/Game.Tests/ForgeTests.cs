/*
 * Reinforces a piece of equipment at the forge by clicking buttons by name and running frames
 * until each condition holds or its time runs out. It works in the entered territory shared by the
 * Territory collection.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class ForgeTests
    {
        readonly TerritoryEntry m_Territory;

        /// <summary>
        /// xUnit hands in the fixture shared by the collection, so every test in it works on the
        /// same entered territory and sees what earlier tests left.
        /// </summary>
        public ForgeTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>The equipment of that id in whichever bag holds it.</summary>
        static Plugin_Item.GameItem Held(long id) => Enum.GetValues(typeof(Plugin_Item.E_ITEM_POSTYPE)).Cast<Plugin_Item.E_ITEM_POSTYPE>()
            .Select(p => Common_Item.GetItem((byte)p, id)).FirstOrDefault(i => i != null && i.m_nNum > 0);

        /// <summary>
        /// The forge's menu opens the reinforcing window; the equipment picked in the inventory is
        /// the one it reinforces, to the next level of item_rank_info (the answer's levels told),
        /// and again to the level after.
        /// </summary>
        [Fact]
        public void EquipmentPickedInTheInventoryIsReinforcedAtTheForge()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            m_Territory.Click("BT_BDSelect8");
            m_Territory.Click("BT_BuildingMenu2");
            m_Territory.RunUntil(() => ui.Get<Forge_Reinforce_Dlg>(G_ID.FORGE_REINFORCE_DLG) != null, 10, "no reinforcing window");
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 3), 10, "no inventory row");
            m_Territory.Click("TabButton_1");
            m_Territory.Click("BT_Select0");
            // The pick is read from ForgeManager rather than from the window; 0 means that nothing
            // has been picked yet.
            m_Territory.RunUntil(() => ForgeManager.ReinforceSelectedTargetEquipId != 0L, 10, "no equipment picked for the forge");
            Plugin_Item.GameItem item = Held(ForgeManager.ReinforceSelectedTargetEquipId);
            // The level is kept before reinforcing, because later checks compare the item's
            // current level with level + 1 and then level + 2.
            short level = item.m_Reinforce;
            m_Territory.Click("BT_Close");
            m_Territory.Click("BT_Close");

            m_Territory.Click("BT_Reinforce");
            // Held looks the id up again in every bag each time the condition runs, so it sees the
            // current level; starting at +3, this waits for +4.
            m_Territory.RunUntil(() => Held(item.m_lID).m_Reinforce == level + 1, 20, "the item was not reinforced");
            string told = "Reinforced from +" + level + " to +" + (level + 1) + ".";
            m_Territory.RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == "Label_Note" && l.text == told), 10, "the levels were not told");
            m_Territory.Click("Button_OK");

            m_Territory.Click("BT_Reinforce");
            m_Territory.RunUntil(() => Held(item.m_lID).m_Reinforce == level + 2, 20, "the second reinforce was refused");
            m_Territory.Click("Button_OK");
            m_Territory.Click("BT_Close");
            // Any client log line that starts with Exception fails the test, even when every
            // visible result was right.
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }
    }
}
