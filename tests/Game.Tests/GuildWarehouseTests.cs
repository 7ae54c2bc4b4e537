using System.Linq;
using GameServer;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A guild warehouse from the territory entered in-process: the guild's warehouse that the
    /// stand-in keeps stands on the world map; its button opens its menu with what the stand-in
    /// answers for the asking member, and the menu's preview shows what that member keeps in it
    /// against what the warehouse's level protects (guildbuilding_detail).
    /// </summary>
    [Collection("Territory")]
    public class GuildWarehouseTests
    {
        const int WAREHOUSE = 400;
        readonly TerritoryEntry t;

        public GuildWarehouseTests(TerritoryEntry t)
        {
            this.t = t;
        }

        [Fact]
        public void TheGuildsWarehouseOnTheWorldMapShowsWhatTheMemberKeepsInIt()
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
                make.GetControl<UIInput>("TF_MGName").value = "Keepers";
                make.GetControl<UIInput>("TF_MGName2").value = "KPR";
                t.Click("BT_OK");
                t.RunUntil(() => NrTSingleton<NewGuildManager>.Instance.IsExistGuild(), 10, "no guild made");
                ui.Close(G_ID.NEWGUILD_GUILDINFO_DLG);
                ui.Close(G_ID.NEWGUILD_MAIN_DLG);
            }

            // The guild's warehouse, standing beside the castle, with what the avatar keeps in it.
            Avatar avatar = t.Server.State.FindAvatar("Hero1");
            Guild guild = t.Server.State.GuildOf(avatar.CID);
            GuildBuilding warehouse;
            lock (t.Server.State)
            {
                warehouse = new GuildBuilding { ID = t.Server.State.World.NextUnitID++, Unique = WAREHOUSE, Level = 1, X = avatar.CastleX + 4, Y = avatar.CastleY + 2, HP = 100 };
                warehouse.Saves.Add(new GuildWarehouseSave { CID = avatar.CID, Rice = 3000, Wood = 2000, Iron = 500 });
                guild.Buildings.Add(warehouse);
            }

            t.Click("BT_World");
            t.Stage("StgWorldNew", 60);
            t.Click("BT_WareHouse");
            t.RunUntil(() => t.Logged("GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_REQ"), 10, "the warehouse was not asked for");
            EzForm menu = forms.GetForm(G_ID.WORLD_GUIDLBUILDING_WAREHOUSE_MENU_DLG);
            t.RunUntil(() => menu.GetControl("BT_Preview").Visible, 10, "no warehouse menu");
            Assert.Equal($"{warehouse.X}, {warehouse.Y}", ((Label)menu.GetControl("Label_Coordinate")).Text);
            Assert.True(menu.GetControl("BT_Save").Visible);

            t.Click("BT_Preview");
            EzForm preview = forms.GetForm(G_ID.GB_WAREHOUSE_PREVIEW_DLG);
            Assert.NotNull(preview);
            Assert.Equal(new[] { "3,000/50,000", "2,000/50,000", "0/50,000", "500/50,000" },
                Enumerable.Range(0, 4).Select(i => ((Label)preview.GetControl("La_SaveResNum_" + i)).Text));
            forms.CloseForm(G_ID.GB_WAREHOUSE_PREVIEW_DLG);

            // The guild and warehouse made here are taken away again: the tests after this one find the avatar as it was.
            lock (t.Server.State)
            {
                guild.Buildings.Remove(warehouse);
                if (made)
                    t.Server.State.Guilds.Remove(guild);
            }
            if (made)
                NrTSingleton<NewGuildManager>.Instance.Clear();
            t.Click("BT_Territory");
            t.Stage("StgTerritory", 60);
            t.RunFor(3f);
            Assert.False(menu.GetControl("BT_Preview").Visible);
        }
    }
}
