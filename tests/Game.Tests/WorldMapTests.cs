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
            foreach (WorldUnit tile in tiles)
                Assert.Contains(string.Format("Lv.{0} {1}({2:N0})", tile.Level, names[tile.ResourceType], tile.Amount), Labels());
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Transform>().Count(x => x.name == "BT_Monster" && x.gameObject.activeInHierarchy));

            t.Click("BT_Resource");
            Assert.True(MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.WORLD_RESOURCEMENU_DLG));
            t.Click("BT_Attack1");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG), 10, "no march window");
            Assert.True(t.Logged("GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ"));

            MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.SELECT_SOL_DLG);
            t.Click("BT_Territory");
            t.Stage("StgTerritory", 60);
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.TERRITORY_MAIN_DLG), 30, "the territory window did not come back");
        }

        static string[] Labels() =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy).Select(l => l.text).ToArray();
    }
}
