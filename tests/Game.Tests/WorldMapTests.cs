using System;
using System.Collections.Generic;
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
        /// home, the tile's amount falling by what the rice on the top menu grows by, and the map showing
        /// the tile as the stand-in holds it after the gathering.
        /// </summary>
        [Fact]
        public void AMarchGathersATileAndOneWithoutSoldiersIsRefused()
        {
            EnterWorld();
            int[] before = Tiles();
            int rice = Rice();
            int starts = t.Log.Count(line => line.Contains("GS_WAR_START_REQ"));
            int homes = t.Log.Count(line => line.Contains("is home with"));

            t.Click("BT_Resource");
            t.Click("BT_Attack1");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG), 10, "no march window");
            t.Click("BT_Auto");
            t.Click("BT_select");
            t.RunUntil(() => Labels().Contains("Choose the soldiers to send."), 5, "no notice of the soldiers: " + string.Join("|", Labels()));
            Assert.Equal(starts, t.Log.Count(line => line.Contains("GS_WAR_START_REQ")));

            t.Click("BT_Auto");
            t.Click("BT_select");
            t.RunUntil(() => t.Log.Count(line => line.Contains("is home with")) > homes, 60, "the march did not come home");
            t.RunUntil(() => Rice() > rice, 10, "the rice did not grow");
            int[] after = Tiles();
            Assert.Equal(Rice() - rice, before.Sum() - after.Sum());
            Assert.Single(before.Zip(after, (b, a) => b != a), changed => changed);
            WorldUnit tile = t.Server.State.World.Units.Where(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.USER_RESOURCE).OrderBy(u => u.ID).ElementAt(Enumerable.Range(0, before.Length).Single(i => before[i] != after[i]));
            string shown = string.Format("Lv.{0} {1}({2:N0})", tile.Level, new[] { "Rice", "Wood", "Copper", "Iron" }[tile.ResourceType], tile.Amount);
            t.RunUntil(() => Labels().Contains(shown), 10, "the gathered tile is not drawn as the stand-in has it: " + shown);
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
            Assert.Contains(Labels(), text => text == "Lv.1 Wolves" || text == "Lv.3 Bandits");
            // Its soldiers are listed; the same monster found again shows the same battle point, the map (not moved) its units.
            Assert.Contains(Shown("La_SolName"), name => name.Length > 0);
            string bp = Shown("Label_BP").Single();
            int found = t.Log.Count(line => line.Contains("nearest"));
            t.Click("BT_NextTarget");
            t.RunUntil(() => t.Log.Count(line => line.Contains("nearest")) > found, 10, "no monster found again");
            t.RunFor(1f);
            Assert.Equal(bp, Shown("Label_BP").Single());
            Assert.NotEqual(0, NrTSingleton<WorldCellManager>.Instance.GetUnitListCount());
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

        /// <summary>
        /// The monster window shows a monster without drops after one with a drop: the drop's slot
        /// is hidden again.
        /// </summary>
        [Fact]
        public void AMonsterWithoutDropsHidesTheLastMonstersDrop()
        {
            EnterWorld();
            t.Click("BT_Monster");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.WORLD_MONSTER_INFO_DLG), 10, "no monster window");
            WORLDMAP_UNIT_INFO shown = NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo;
            if (NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(9001) == null)
            {
                NrTSingleton<NrTableWorldMonster_Manager>.Instance.SetValue(new global::WORLD_MONSTER { MonsterUnique = 9001, MonsterKind = 201, group_drop = 9001, group_mon = 1, imagepath_TK2D = "0" });
                NrTSingleton<NrTableWorldMonster_Manager>.Instance.SetValue(new global::WORLD_MONSTER { MonsterUnique = 9002, MonsterKind = 201, group_mon = 1, imagepath_TK2D = "0" });
                NrTSingleton<NrTableGroupDropItems_Manager>.Instance.SetValue(new GROUP_DROP_ITEMS { GroupIDX = 9001, ItemUnique = 600001, ItemNum_Min = 1, ItemNum_Max = 1, IsShow = 1 });
            }
            World_Monster_Info_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Monster_Info_Dlg>(G_ID.WORLD_MONSTER_INFO_DLG);
            dlg.SetMonster(new WORLDMAP_UNIT_INFO { unit_id = shown.unit_id, unique = 9001, pos = shown.pos, mon_info = shown.mon_info });
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Transform>(), x => x.name == "BT_SelectItem1" && x.gameObject.activeInHierarchy);
            dlg.SetMonster(new WORLDMAP_UNIT_INFO { unit_id = shown.unit_id, unique = 9002, pos = shown.pos, mon_info = shown.mon_info });
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), x => x.name == "BT_SelectItem1" && x.gameObject.activeInHierarchy);
            t.Click("Button_Close");
            GoHome();
        }

        /// <summary>
        /// The hunt prompt's OK for a guild-attack monster goes the guild's way (the guild battle
        /// call, or without a guild its notice), not to a march window of one's own.
        /// </summary>
        [Fact]
        public void TheHuntPromptsOkForAGuildMonsterCallsTheGuild()
        {
            EnterWorld();
            t.Click("BT_Monster");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.WORLD_MONSTER_INFO_DLG), 10, "no monster window");
            WORLDMAP_UNIT_INFO shown = NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo;
            if (NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(9003) == null)
                NrTSingleton<NrTableWorldMonster_Manager>.Instance.SetValue(new global::WORLD_MONSTER { MonsterUnique = 9003, MonsterKind = 201, group_drop = 1, group_mon = 1, imagepath_TK2D = "0", IsGuildAttack = 1 });
            World_Monster_Info_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Monster_Info_Dlg>(G_ID.WORLD_MONSTER_INFO_DLG);
            dlg.SetMonster(new WORLDMAP_UNIT_INFO { unit_id = shown.unit_id, unique = 9003, pos = shown.pos, mon_info = shown.mon_info });
            dlg.OnOKClick(null);
            t.RunFor(1f);
            Assert.False(MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG));
            Assert.Equal(NrTSingleton<NewGuildManager>.Instance.GetGuildID() > 0, MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.NEWGUILD_BATTLE_CALL_DLG));
            MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.SELECT_SOL_DLG);
            MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_BATTLE_CALL_DLG);
            t.Click("Button_Close");
            GoHome();
        }

        /// <summary>
        /// A march's losses: the soldiers the march window sends leave the avatar's (the client's
        /// soldier list hears of it), those the fight left come home, and the window then shows
        /// fewer waiting; a window that shows soldiers the avatar has lost since sends more than
        /// it holds, which is refused with the refusal's notice.
        /// </summary>
        [Fact]
        public void AMarchTakesItsSoldiersAndBringsHomeThoseTheFightLeft()
        {
            Avatar hero = t.Server.State.FindAvatar("Hero1");
            EnterWorld();
            int held = Waiting(), homes = t.Log.Count(line => line.Contains("is home with"));
            OpenMonsterMarch();
            t.Click("BT_select");
            t.RunUntil(() => Waiting() < held, 10, "the march's soldiers did not leave");
            t.RunUntil(() => t.Log.Count(line => line.Contains("is home with")) > homes, 60, "the march did not come home");
            t.RunUntil(() => NrTSingleton<WarManager>.Instance.GetWarCount() == 0, 10, "the march stayed on the march list");
            Assert.True(Waiting() < held);
            Assert.Equal(hero.Soldiers.Sum(x => x.Count), Waiting());

            OpenMonsterMarch();
            Assert.Equal(Waiting().ToString(), UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == "La_WaitSolNum").text);
            List<Soldier> kept = hero.Soldiers;
            lock (t.Server.State)
                hero.Soldiers = new List<Soldier>();
            t.Click("BT_select");
            t.RunUntil(() => t.Logged("more than held: refused"), 10, "a march of more soldiers than held was not refused");
            t.RunUntil(() => Labels().Contains("No more soldiers can be sent."), 10, "no notice of the refusal: " + string.Join("|", Labels()));
            Assert.Empty(hero.Marches);
            lock (t.Server.State)
                hero.Soldiers = kept;
            t.Click("Button_Close");
            GoHome();
        }

        /// <summary>
        /// Another avatar's castle beside the player's, as the stand-in keeps every avatar's castle: its
        /// menu's attack sends a march the stand-in resolves against the soldiers that avatar keeps,
        /// the defender losing what the fight took; both avatars keep the war report and the client hears of it.
        /// </summary>
        [Fact]
        public void AnotherAvatarsCastleIsAttackedAndBothKeepTheWarReport()
        {
            Avatar hero = t.Server.State.FindAvatar("Hero1"), rival = Neighbour();
            long firstReport = t.Server.State.NextWarReportID;
            EnterWorld();
            int reports = hero.WarReports.Count;
            OpenNeighbourMenu();
            t.Click("BT_Attack");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG), 10, "no march window");
            t.Click("BT_select");
            t.RunUntil(() => t.Logged("(USER_CASTLE)"), 10, "no march to the castle");
            t.RunUntil(() => t.Logged("attacks Neighbour's castle"), 60, "the castle was not fought");
            Assert.Contains(t.Log, line => line.Contains("attacks Neighbour's castle") && line.Contains("won"));
            Assert.Equal(0, rival.Soldiers.Sum(x => x.Count));
            Assert.Equal(reports + 1, hero.WarReports.Count);
            WarReport report = rival.WarReports.Single(r => r.HistoryType == (byte)WAR_HISTORY_TYPE.ATTACK);
            Assert.False(report.Attack || report.Win);
            Assert.Equal(2, report.Sides.Single(side => !side.Attack).Dead);
            t.RunUntil(() => NrTSingleton<WarManager>.Instance.GetWarCount() == 0, 60, "the march did not come home");
            GoHome();
            ForgetReports(firstReport, hero, rival);
            t.RunFor(2f);
            Assert.True(!t.ClientLog.Any(line => line.StartsWith("Exception")), t.ClientLog.FirstOrDefault(line => line.StartsWith("Exception")));
        }

        /// <summary>
        /// The neighbour's castle scouted from its menu: the scout window's scout sends the scout for its
        /// rice, the stand-in looks at the castle as it keeps it and the scouter keeps what it saw as a
        /// report (the neighbour's soldiers and resources), whose coming the client hears of.
        /// </summary>
        [Fact]
        public void AnotherAvatarsCastleIsScoutedFromItsState()
        {
            Avatar hero = t.Server.State.FindAvatar("Hero1"), rival = Neighbour();
            long firstReport = t.Server.State.NextWarReportID;
            EnterWorld();
            long rice = hero.Items.Where(i => i.Unique == 600001).Sum(i => (long)i.Count);
            int mailCounts = t.Log.Count(line => line.Contains("GS_NEW_MAILBOX_COUNT_REQ"));
            OpenNeighbourMenu();
            t.Click("BT_Scout");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.MSGBOX_SCOUT_DLG), 10, "no scout window");
            t.Click("BT_Scout");
            t.RunUntil(() => t.Logged("scouts Neighbour's castle"), 10, "no scout sent");
            Assert.True(hero.Items.Where(i => i.Unique == 600001).Sum(i => (long)i.Count) < rice);
            t.RunUntil(() => t.Logged("scout saw Neighbour's castle"), 60, "the scout did not arrive");
            WarReport report = hero.WarReports.Last(r => r.HistoryType == (byte)WAR_HISTORY_TYPE.KNOW_TARGET_HISTORY);
            Assert.Equal((rival.CastleX, rival.CastleY), (report.SeenX, report.SeenY));
            Assert.Equal(rival.Soldiers.Sum(x => x.Count), report.SeenSoldiers.Sum(x => x.Count));
            t.RunUntil(() => t.Log.Count(line => line.Contains("GS_NEW_MAILBOX_COUNT_REQ")) > mailCounts, 10, "the client did not hear of the scout's report");
            t.RunUntil(() => NrTSingleton<WarManager>.Instance.GetWarCount() == 0, 60, "the scout did not come home");
            GoHome();

            // The report, newest in the mailbox's war category, opens on what the scout saw.
            OpenNewestReport<WarHistory_Scout_Dlg>(G_ID.WARHISTORY_SCOUT_DLG);
            t.RunUntil(() => Labels().Contains("Neighbour"), 10, "the report does not name the castle's owner: " + string.Join("|", Labels()));
            Assert.Contains(report.SeenSoldiers.Sum(x => x.Count).ToString(), Labels());
            Assert.True(report.Read);
            UIMgr.Instance.Get<WarHistory_Scout_Dlg>(G_ID.WARHISTORY_SCOUT_DLG, string.Empty).Close();
            UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty).Close();
            ForgetReports(firstReport, hero, rival);
            t.RunFor(2f);
            Assert.True(!t.ClientLog.Any(line => line.StartsWith("Exception")), t.ClientLog.FirstOrDefault(line => line.StartsWith("Exception")));
        }

        /// <summary>
        /// A castle fight's replay, kept for both sides' war reports as the stand-in resolved the fight:
        /// the march's soldiers against the defender's (a general with the soldiers it leads, the unled
        /// ones under the avatar itself); the attacker's report, reading both castles' cells, plays it to
        /// its result.
        /// </summary>
        [Fact]
        public void ACastleFightsReplayIsKeptForBothAndPlaysFromTheReport()
        {
            Avatar hero = t.Server.State.FindAvatar("Hero1"), rival = Neighbour();
            long firstReport = t.Server.State.NextWarReportID;
            List<Soldier> kept = rival.Soldiers;
            lock (t.Server.State)
                rival.Soldiers = new List<Soldier> { new Soldier { Kind = 1, Count = 2, GeneralID = rival.Generals[0].ID }, new Soldier { Kind = 2, Count = 3 } };
            EnterWorld();
            int reports = hero.WarReports.Count;
            OpenNeighbourMenu();
            t.Click("BT_Attack");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG), 10, "no march window");
            t.Click("BT_select");
            t.RunUntil(() => NrTSingleton<WarManager>.Instance.GetWarCount() == 1, 10, "no march to the castle");
            Dictionary<int, int> sent = NrTSingleton<WarManager>.Instance.GetWarListArray().Single().battle_info.soldiers.Where(x => x.solnum > 0).ToDictionary(x => x.solkind, x => x.solnum);
            t.RunUntil(() => { lock (t.Server.State) return hero.WarReports.Count > reports; }, 60, "the castle was not fought");

            string Replay(Avatar avatar)
            {
                lock (t.Server.State)
                    return t.Server.State.Replays.Single(r => r.Key.EndsWith("/" + avatar.WarReports.Last().ID + ".txt")).Value;
            }
            Assert.Equal(Replay(hero), Replay(rival));
            ReplayParser.Soldier[] squads = Replay(hero).Split('\n').Select(ReplayParser.MSG.Parse).OfType<ReplayParser.Soldier>().ToArray();
            Dictionary<int, int> Side(long cid) => squads.Where(x => x.CID == cid).GroupBy(x => x.Kind).ToDictionary(g => g.Key, g => g.Sum(x => x.Num));
            Assert.Equal(sent.OrderBy(k => k.Key), Side(hero.CID).OrderBy(k => k.Key));
            Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 2, 3 } }.OrderBy(k => k.Key), Side(rival.CID).OrderBy(k => k.Key));
            bool won = hero.WarReports.Last().Win;
            t.RunUntil(() => NrTSingleton<WarManager>.Instance.GetWarCount() == 0, 60, "the march did not come home");
            GoHome();

            OpenNewestReport<WarHistory_Dlg>(G_ID.WARHISTORY_DLG);
            t.RunUntil(() => Labels().Contains(string.Format("({0}, {1})", rival.CastleX, rival.CastleY)), 10, "the report does not read the castle's cell: " + string.Join("|", Labels()));
            t.Click("BT_Replay");
            t.RunUntil(() => NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.REPLAY_RESULT_DLG) != null, 60, "the replay never ended");
            Assert.True(t.Logged("/" + hero.WarReports.Last().ID + ".txt: 200 OK"), "the replay was not fetched");
            Assert.Equal(won ? "Victory" : "Defeat", ((UnityForms.Label)NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.REPLAY_RESULT_DLG).GetControl("La_BattleEnd")).text);
            t.Click("Button_OK");
            t.RunUntil(() => NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.REPLAYMODE_BATTLE_DLG) == null, 15, "the replay stayed open");
            UIMgr.Instance.Get<WarHistory_Dlg>(G_ID.WARHISTORY_DLG, string.Empty).Close();
            UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty).Close();
            ForgetReports(firstReport, hero, rival);
            lock (t.Server.State)
                rival.Soldiers = kept;
        }

        /// <summary>A second avatar's castle beside the player's (made once), with a general and the soldiers it leads, as the stand-in keeps every avatar's castle.</summary>
        Avatar Neighbour()
        {
            lock (t.Server.State)
            {
                Avatar rival = t.Server.State.FindAvatar("Neighbour");
                if (rival != null)
                    return rival;
                Avatar hero = t.Server.State.FindAvatar("Hero1");
                Account account = t.Server.State.AddAccount("world-tests-neighbour", string.Empty, 0, t.Server.Config.FirstWorldID);
                rival = new Avatar { CID = t.Server.State.NextCID++, Name = "Neighbour", Slot = 1, Level = 1, CharKind = 1, HasCastle = true };
                account.Avatars.Add(rival);
                General general = new General { ID = t.Server.State.NextGeneralID++, Kind = 101, Level = 1 };
                rival.Generals.Add(general);
                rival.Soldiers.Add(new Soldier { Kind = 1, Count = 2, GeneralID = general.ID });
                (rival.CastleX, rival.CastleY) = Enumerable.Range(1, 8).Select(d => (hero.CastleX + d, hero.CastleY + 1))
                    .First(c => t.Server.State.World.Units.All(u => Math.Abs(u.X - c.Item1) > 1 || Math.Abs(u.Y - c.Item2) > 1));
                return rival;
            }
        }

        /// <summary>The reports a test made leave the stand-in's state: the mail tests after count the hero's own.</summary>
        void ForgetReports(long firstReport, params Avatar[] avatars)
        {
            lock (t.Server.State)
                foreach (Avatar avatar in avatars)
                    avatar.WarReports.RemoveAll(r => r.ID >= firstReport);
        }

        /// <summary>Taps the castles on the map until the other avatar's menu (its scout button) shows.</summary>
        void OpenNeighbourMenu()
        {
            bool menu = false;
            for (int nth = 1; !menu && PlayerInput.Click("BT_Castle", nth); nth++)
            {
                t.RunFor(0.5f);
                menu = UnityEngine.Object.FindObjectsOfType<Transform>().Any(x => x.name == "BT_Scout" && x.gameObject.activeInHierarchy && !(x.GetComponent<AutoSpriteControlBase>()?.IsHidden() ?? false));
            }
            Assert.True(menu, "no menu of the other castle");
        }

        /// <summary>The HUD's war reports (the mailbox's war category), the newest opened in its window.</summary>
        void OpenNewestReport<T>(G_ID report)
        {
            t.Click("BT_WarList");
            t.RunUntil(() => UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty) != null, 15, "no mailbox");
            t.Click("BT_ViewMail");
            t.RunUntil(() => UIMgr.Instance.Get<T>(report, string.Empty) != null, 15, "the report never opened");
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

        /// <summary>The first monster's march window, its soldiers filled in.</summary>
        void OpenMonsterMarch()
        {
            t.Click("BT_Monster");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.WORLD_MONSTER_INFO_DLG), 10, "no monster window");
            t.Click("BT_Attack");
            t.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.SELECT_SOL_DLG), 10, "no march window");
        }

        /// <summary>The soldiers waiting in the client's soldier list.</summary>
        static int Waiting() => NrTSingleton<NrCharacterManager>.Instance.GetSoldierList().Where(x => x.PosType == 0).Sum(x => x.Sol_Cnt);

        int[] Tiles() =>
            t.Server.State.World.Units.Where(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.USER_RESOURCE).OrderBy(u => u.ID).Select(u => u.Amount).ToArray();

        static int Rice() =>
            int.Parse(UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.name == "La_Rice" && l.gameObject.activeInHierarchy).text,
                System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);

        static string[] Shown(string name) =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.name == name && l.gameObject.activeInHierarchy).Select(l => l.text).ToArray();

        static string[] Labels() =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy).Select(l => l.text).ToArray();
    }
}
