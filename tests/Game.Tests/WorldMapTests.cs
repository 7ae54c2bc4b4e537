using System.Linq;
using GameServer;
using Protocol.Plugin.Define;
using Teldetec.Framework.Stage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class WorldMapTests
    {
        readonly TerritoryEntry t;

        public WorldMapTests(TerritoryEntry t)
        {
            this.t = t;
        }

        /// <summary>
        /// From the territory to the world map by MAINLEFT's BT_World and home as its BT_Territory moves: the scene is the
        /// world's one name, the avatar's castle stands where the stand-in placed it, the resource
        /// tiles and monsters it laid around the castle are drawn with their kind, level and
        /// amount, and a tile's menu asks the stand-in for the tile and opens the march window.
        /// </summary>
        [Fact]
        public void TheWorldMapShowsTheCastleAndItsTilesAndATileOpensTheMarch()
        {
            t.Click("BT_World");
            t.Stage("StgWorldNew", 60);
            t.RunUntil(() => NrTSingleton<WorldCellManager>.Instance.GetUnitListCount() > 0, 30, "no units on the world map");
            t.RunFor(2f);
            Assert.Equal(Scene.Type.WORLD, Scene.CurScene);

            Avatar avatar = t.Server.State.FindAvatar("Hero1");
            Assert.True(avatar.HasCastle);
            TERRITORY_INFO castle = UserTerritroyManager.Get_UserTerritoryInfo();
            Assert.Equal((avatar.CastleX, avatar.CastleY), (castle.i32PosX, castle.i32PosY));
            Assert.Contains(Labels(), text => text.EndsWith(avatar.Name));

            string[] names = { "Rice", "Wood", "Copper", "Iron" };
            WorldUnit[] tiles = t.Server.State.World.Units.Where(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.USER_RESOURCE).ToArray();
            Assert.Equal(4, tiles.Length);
            string[] shown = tiles.Select(tile => string.Format("Lv.{0} {1}({2:N0})", tile.Level, names[tile.ResourceType], tile.Amount)).ToArray();
            t.RunUntil(() => shown.All(Labels().Contains), 10, "the tiles are not drawn as the stand-in has them: " + string.Join("|", shown));
            Assert.Equal(t.Server.State.World.Units.Count(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.MONSTER),
                UnityEngine.Object.FindObjectsOfType<Transform>().Count(x => x.name == "BT_Monster" && x.gameObject.activeInHierarchy));

            t.Click("BT_Resource");
            Assert.True(MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.WORLD_RESOURCEMENU_DLG));
            t.Click("BT_Attack1");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG), 10, "no march window");
            Assert.True(t.Logged("GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ"));

            MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.SELECT_SOL_DLG);
            GoHome();
        }

        /// <summary>
        /// A march to a resource tile: with no soldiers picked (auto-fill off) the march window says so and
        /// nothing is sent; with them, the march sets out, the stand-in resolves it at the tile and it comes
        /// home, the tile's amount falling by what the rice on the top menu grows by.
        /// </summary>
        [Fact]
        public void AMarchGathersATileAndOneWithoutSoldiersIsRefused()
        {
            EnterWorld();
            int[] before = Tiles();
            int rice = Rice();

            t.Click("BT_Resource");
            t.Click("BT_Attack1");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG), 10, "no march window");
            t.Click("BT_Auto");
            t.Click("BT_select");
            t.RunUntil(() => Labels().Contains("Choose the soldiers to send."), 5, "no notice of the soldiers: " + string.Join("|", Labels()));
            Assert.False(t.Logged("GS_WAR_START_REQ"));

            t.Click("BT_Auto");
            t.Click("BT_select");
            t.RunUntil(() => t.Logged("is home with"), 60, "the march did not come home");
            t.RunUntil(() => Rice() > rice, 10, "the rice did not grow");
            int[] after = Tiles();
            Assert.Equal(Rice() - rice, before.Sum() - after.Sum());
            Assert.Single(before.Zip(after, (b, a) => b != a), changed => changed);
            GoHome();
            t.RunFor(2f);
            Assert.True(!t.ClientLog.Any(line => line.StartsWith("Exception")), t.ClientLog.FirstOrDefault(line => line.StartsWith("Exception")));
        }

        /// <summary>
        /// A monster attacked from its info window (its next target found by the stand-in first): the march sets out to it, the stand-in fights it from
        /// the monster's soldiers and the march brings its load home.
        /// </summary>
        [Fact]
        public void AMonsterIsAttackedAndTheMarchComesHome()
        {
            EnterWorld();
            int homes = t.Log.Count(line => line.Contains("is home with"));

            t.Click("BT_Monster");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.WORLD_MONSTER_INFO_DLG), 10, "no monster window");
            t.Click("BT_NextTarget");
            t.RunUntil(() => t.Logged("nearest"), 10, "no monster found");
            t.RunFor(1f);
            Assert.Contains(t.Server.State.World.Units.Where(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.MONSTER).Select(u => u.X + ", " + u.Y), Labels().Contains);
            t.Click("BT_Attack");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG), 10, "no march window");
            t.Click("BT_select");
            t.RunUntil(() => t.Logged("(MONSTER)"), 10, "no march to the monster");
            t.RunUntil(() => t.Log.Count(line => line.Contains("is home with")) > homes, 60, "the march did not come home");
            Assert.Contains(t.Log, line => line.Contains("at unit") && line.Contains("won"));
            t.RunUntil(() => NrTSingleton<WarManager>.Instance.GetWarCount() == 0, 10, "the march stayed on the march list");
            t.Click("Button_Close");
            GoHome();
            t.RunFor(2f);
            Assert.True(!t.ClientLog.Any(line => line.StartsWith("Exception")), t.ClientLog.FirstOrDefault(line => line.StartsWith("Exception")));
        }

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
            // The territory window opens the HUD again once its cells are made: the next test clicks on that one.
            t.RunFor(3f);
        }

        int[] Tiles() =>
            t.Server.State.World.Units.Where(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.USER_RESOURCE).OrderBy(u => u.ID).Select(u => u.Amount).ToArray();

        static int Rice() =>
            int.Parse(UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == "La_Rice" && l.gameObject.activeInHierarchy).text,
                System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);

        static string[] Labels() =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy).Select(l => l.text).ToArray();
    }
}
