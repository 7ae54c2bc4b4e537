using System;
using System.Linq;
using GameServer;
using Protocol.Plugin.Define;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class EnthroneTests
    {
        readonly TerritoryEntry t;

        public EnthroneTests(TerritoryEntry t)
        {
            this.t = t;
        }

        /// <summary>
        /// The capital stands on the world map where world_enthrone puts it; its menu's office asks the
        /// stand-in who reigns and shows the holder the world keeps (its title and name), nobody before.
        /// </summary>
        [Fact]
        public void TheCapitalsOfficeShowsItsHolder()
        {
            Avatar hero = t.Server.State.FindAvatar("Hero1");
            lock (t.Server.State)
                t.Server.State.World.ThroneCID = 0;
            EnterWorld();
            OpenOffice();
            t.RunUntil(() => t.Logged("building 1 is held by no one"), 10, "no answer of the reign");
            t.RunFor(1f);
            Assert.True(string.IsNullOrEmpty(UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == "La_Emperor" && l.gameObject.activeInHierarchy).text));
            t.Click("BT_Close");

            lock (t.Server.State)
            {
                t.Server.State.World.ThroneCID = hero.CID;
                t.Server.State.World.ThroneSince = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
            OpenOffice();
            t.RunUntil(() => Labels().Contains("Emperor " + hero.Name), 10, "the holder is not shown: " + string.Join("|", Labels()));
            Assert.Contains("Imperial Castle", Labels());
            t.Click("BT_Close");
            GoHome();
        }

        /// <summary>
        /// The holder's office places the capital's flag: at the castle's cell the code refuses it, at a
        /// free cell of the flag area (gone to by its coordinates) the stand-in keeps it and the map draws
        /// it; the flag's menu demolishes it, the stand-in's unit and the marker gone.
        /// </summary>
        [Fact]
        public void TheHoldersFlagIsPlacedAndDemolished()
        {
            Avatar hero = t.Server.State.FindAvatar("Hero1");
            lock (t.Server.State)
            {
                t.Server.State.World.ThroneCID = hero.CID;
                t.Server.State.World.ThroneSince = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                // The map's view moves a cell or two from the castle at the map's middle: the cell
                // beside it is freed of the monster there (as one beaten before).
                t.Server.State.World.Units.RemoveAll(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.MONSTER && u.X <= hero.CastleX - 1 && u.X + 2 >= hero.CastleX - 2 && u.Y <= hero.CastleY && u.Y + 2 >= hero.CastleY - 1);
            }
            EnterWorld();
            OpenOffice();
            t.RunUntil(() => Labels().Contains("Emperor " + hero.Name), 10, "the holder is not shown");
            t.Click("BT_Func03");
            t.RunUntil(() => t.Logged("GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ"), 10, "no flag window");
            t.Click("Button_GPS");
            t.Click("TF_X");
            PlayerInput.Type("597");
            t.Click("TF_Y");
            PlayerInput.Type("598");
            t.Click("BT_Move");
            t.RunUntil(() => Labels().Contains("X 598 Y 599"), 10, "the map is not at the cell gone to: " + string.Join("|", Labels()));
            t.RunFor(1f);
            t.Click("Button_OK");
            t.RunUntil(() => t.Logged("sets the flag"), 10, "no flag set");
            WorldUnit flag = t.Server.State.World.Units.Single(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_FLAG);
            Assert.Equal((hero.CID, 1L), (flag.OwnerCID, flag.Unique));
            t.RunUntil(() => Shown("BT_World_Flag"), 10, "the flag is not drawn");

            t.Click("BT_World_Flag");
            t.Click("BT_Demolish");
            t.Click("Button_OK");
            t.RunUntil(() => t.Logged("demolishes the flag"), 10, "the flag was not demolished");
            Assert.DoesNotContain(t.Server.State.World.Units, u => u.Type == (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_FLAG);
            t.RunUntil(() => !Shown("BT_World_Flag"), 10, "the flag is still drawn");
            GoHome();
            t.RunFor(2f);
            Assert.True(!t.ClientLog.Any(line => line.StartsWith("Exception")), t.ClientLog.FirstOrDefault(line => line.StartsWith("Exception")));
        }

        void OpenOffice()
        {
            t.Click("BT_Enthrone");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.WORLD_ENTHRONE_CAPITAL_MENU_DLG), 10, "no capital menu");
            t.Click("BT_Office");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.DLG_ENTHRONE_MAIN), 10, "no office");
        }

        static bool Shown(string name) =>
            UnityEngine.Object.FindObjectsOfType<Transform>().Any(x => x.name == name && x.gameObject.activeInHierarchy);

        static string[] Labels() =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy).Select(l => l.text).ToArray();

        void EnterWorld()
        {
            t.Click("BT_World");
            t.Stage("StgWorldNew", 60);
            t.RunUntil(() => NrTSingleton<WorldCellManager>.Instance.GetUnitListCount() > 0, 30, "no units on the world map");
            t.RunFor(2f);
        }

        void GoHome()
        {
            t.Click("BT_Territory");
            t.Stage("StgTerritory", 60);
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.TERRITORY_MAIN_DLG), 30, "the territory window did not come back");
            t.RunFor(3f);
        }
    }
}
