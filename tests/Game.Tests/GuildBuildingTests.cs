using System.Linq;
using GameServer;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A guild building from the territory entered in-process: on the world map, the guild
    /// window's buildings button opens the guild's buildings (asked of the stand-in), the
    /// warehouse tab's build button the placing window; the map moved by its GPS window to a place
    /// that a castle holds is refused by the code's own check, to a free one is confirmed and built: the
    /// stand-in keeps it for the guild and the buildings window lists it being built.
    /// </summary>
    [Collection("Territory")]
    public class GuildBuildingTests
    {
        const int WAREHOUSE = 400;
        readonly TerritoryEntry t;

        public GuildBuildingTests(TerritoryEntry t)
        {
            this.t = t;
        }

        [Fact]
        public void AGuildWarehouseIsPlacedOnTheWorldMapAndBuilt()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            bool made = !NrTSingleton<NewGuildManager>.Instance.IsExistGuild();
            if (made)
            {
                t.Click("BT_Alliance");
                t.Click("BT_MakeGuild");
                t.RunUntil(() => ui.Get<NewGuild_GuildInfo_Dlg>(G_ID.NEWGUILD_GUILDINFO_DLG) != null, 10, "no page to make a guild");
                NewGuild_GuildInfo_Dlg make = ui.Get<NewGuild_GuildInfo_Dlg>(G_ID.NEWGUILD_GUILDINFO_DLG);
                make.GetControl<UIInput>("TF_MGName").value = "Builders";
                make.GetControl<UIInput>("TF_MGName2").value = "BLD";
                t.Click("BT_OK");
                t.RunUntil(() => NrTSingleton<NewGuildManager>.Instance.IsExistGuild(), 10, "no guild made");
                ui.Close(G_ID.NEWGUILD_GUILDINFO_DLG);
                ui.Close(G_ID.NEWGUILD_MAIN_DLG);
            }

            t.Click("BT_World");
            t.Stage("StgWorldNew", 60);
            t.RunUntil(() => NrTSingleton<WorldCellManager>.Instance.GetUnitListCount() > 0, 30, "no units on the world map");
            t.RunFor(2f);

            t.Click("BT_Alliance");
            t.Click("BT_Building");
            t.RunUntil(() => t.Logged("GS_GUILDBUILDING_INFO_GET_REQ"), 10, "the guild's buildings were not asked for");
            Assert.NotNull(forms.GetForm(G_ID.NEWGUILD_BUILDING_MAIN_DLG));
            t.Click("TB_ToolBar_Tab3");
            t.Click("BT_Build");
            DLG_World_GuildBuilding_Build build = forms.GetForm(G_ID.WORLD_GUILD_BUILDING_BUILD) as DLG_World_GuildBuilding_Build;
            Assert.NotNull(build);
            Assert.Null(forms.GetForm(G_ID.NEWGUILD_BUILDING_MAIN_DLG));

            // The world map hands the window its centre as the player moves it (the GPS window: the
            // map centred on a castle's place there, its middle cell): first the castle's cell, then a free one.
            Avatar avatar = t.Server.State.FindAvatar("Hero1");
            GoTo(build, avatar.CastleX - 1, avatar.CastleY - 1);
            t.Click("Button_OK");
            t.RunUntil(() => Shown("A guild building cannot stand there."), 5, "no notice of the taken place");
            t.Click("Button_OK");
            Assert.False(t.Logged("GS_GUILDBUILDING_BUILD_REQ"));

            int x = avatar.CastleX + 8, y = avatar.CastleY + 8;
            GoTo(build, x - 1, y - 1);
            t.Click("Button_OK");
            t.RunUntil(() => Shown("Build Guild warehouse for 0 guild points and 100 gold? Its HP fills up in 0 days."), 5, "no confirmation");
            t.Click("Button_OK");
            t.RunUntil(() => NrTSingleton<GuildBuildingManager>.Instance.IsExistBuilding(WAREHOUSE), 10, "the warehouse was not built");

            Guild guild = t.Server.State.GuildOf(avatar.CID);
            GuildBuilding kept = guild.Buildings.Single(b => b.Unique == WAREHOUSE);
            Assert.Equal((x, y), (kept.X, kept.Y));
            CGuildBuilding shown = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(WAREHOUSE);
            Assert.Equal(kept.ID, shown.get_gbid());
            Assert.Equal((x, y), (shown.get_pos_x(), shown.get_pos_y()));
            Assert.Null(forms.GetForm(G_ID.WORLD_GUILD_BUILDING_BUILD));

            ui.Close(G_ID.NEWGUILD_MAIN_MYGUILD_DLG);
            if (made)
            {
                // The guild made here is taken away again: the tests after this one find the avatar as it was.
                lock (t.Server.State)
                    t.Server.State.Guilds.Remove(guild);
                NrTSingleton<NewGuildManager>.Instance.Clear();
                NrTSingleton<GuildBuildingManager>.Instance.Clear();
            }
            t.Click("BT_Territory");
            t.Stage("StgTerritory", 60);
            t.RunFor(3f);
        }

        void GoTo(DLG_World_GuildBuilding_Build build, int x, int y)
        {
            t.Click("Button_GPS");
            t.Click("TF_X");
            PlayerInput.Type(x.ToString());
            t.Click("TF_Y");
            PlayerInput.Type(y.ToString());
            t.Click("BT_Move");
            string cell = string.Format("({0}, {1})", x + 1, y + 1);
            t.RunUntil(() => ((UnityForms.Label)build.GetControl("La_GPS")).Text == cell, 10, "the map is not at " + cell);
            t.RunFor(0.5f);
        }

        static bool Shown(string text) =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == text);
    }
}
