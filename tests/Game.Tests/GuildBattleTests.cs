using System;
using System.Linq;
using GameServer;
using NEWGUILD;
using Protocol.Plugin.Define;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The guild's joint attacks from the territory entered in-process: a gathering that another
    /// member of the player's guild set on a castle (as the stand-in keeps it) is listed under the
    /// guild battle window's joint attack tab; its button opens its troops with the join row, whose
    /// march window sends the player's troop to the leader's castle as a troop of the gathering.
    /// </summary>
    [Collection("Territory")]
    public class GuildBattleTests
    {
        readonly TerritoryEntry t;

        public GuildBattleTests(TerritoryEntry t)
        {
            this.t = t;
        }

        [Fact]
        public void AGatheringOfTheGuildIsListedInTheBattleWindowAndJoined()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            bool joined = !NrTSingleton<NewGuildManager>.Instance.IsExistGuild();

            // Another member's gathering on a third avatar's castle: its troop waits at its castle.
            // A player in no guild joins the leader's guild, which takes members without asking.
            State state = t.Server.State;
            Avatar hero = state.FindAvatar("Hero1");
            Guild guild;
            Account others;
            Avatar leader, rival;
            GuildGathering gathering;
            lock (state)
            {
                others = state.AddAccount("guild-battle-tests", string.Empty, 0, t.Server.Config.FirstWorldID);
                leader = new Avatar { CID = state.NextCID++, Name = "Marshal", Level = 1, HasCastle = true, CastleX = hero.CastleX + 24, CastleY = hero.CastleY };
                leader.Generals.Add(new General { ID = state.NextGeneralID++, Kind = hero.Generals[0].Kind, Level = 1 });
                rival = new Avatar { CID = state.NextCID++, Name = "Rival", Level = 1, HasCastle = true, CastleX = hero.CastleX + 48, CastleY = hero.CastleY };
                others.Avatars.Add(leader);
                others.Avatars.Add(rival);
                guild = joined ? new Guild { ID = state.NextGuildID++, Name = "Marchers", ShortName = "MAR", AutoJoin = true } : state.GuildOf(hero.CID);
                if (joined)
                    state.Guilds.Add(guild);
                guild.Members.Add(new GuildMember { CID = leader.CID, Rank = (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_REGULAR });
                gathering = new GuildGathering { ID = state.World.NextAllyBattleID++, LeaderCID = leader.CID, TargetCID = rival.CID, TargetX = rival.CastleX, TargetY = rival.CastleY,
                    GatherMinute = 5, EndTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 300, GatherSolNum = 500 };
                guild.Gatherings.Add(gathering);
                leader.Marches.Add(new March { WarID = state.World.NextWarID++, GeneralID = leader.Generals[0].ID, TargetID = rival.CID, FromX = leader.CastleX, FromY = leader.CastleY,
                    ToX = rival.CastleX, ToY = rival.CastleY, ArriveTime = gathering.EndTime, State = (int)WAR_STATE.STAY, Soldiers = { [1] = 30 }, AllyBattleID = gathering.ID });
            }
            if (joined)
            {
                NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_MEMBER_APPLY_REQ(guild.ID);
                t.RunUntil(() => NrTSingleton<NewGuildManager>.Instance.IsExistGuild(), 10, "not taken in the guild");
            }

            t.Click("BT_Alliance");
            t.Click("BT_Battle");
            t.Click("TabButton_2");
            BindScrollView battles = ui.Get<NewGuild_Battle_Info_DLG>(G_ID.NEWGUILD_BATTLE_INFO_DLG).GetControl<BindScrollView>("NLB_Battle");
            t.RunUntil(() => battles.GetItemData(0) != null, 10, "no gathering listed");
            Assert.Equal($"[{guild.ShortName}] Marshal", battles.GetItem(0).Get<UILabel>("La_Attacker").text);
            Assert.Equal("Rival", battles.GetItem(0).Get<UILabel>("La_Target").text);

            t.Click("BT_Join");
            DLG_Guild_Military_Info troops = ui.Get<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO);
            BindScrollView rows = troops.GetControl<BindScrollView>("NLB_MilitaryInfo");
            t.RunUntil(() => rows.GetItemData(0) != null, 10, "no troops of the gathering");
            Assert.EndsWith("of Marshal", rows.GetItem(0).Get<UILabel>("La_General").text);
            Assert.Equal("30/500", troops.GetControl<UILabel>("La_TotalNum").text);

            t.Click("Button_Add");
            t.Click("BT_select");
            t.RunUntil(() => { lock (state) return hero.Marches.Any(m => m.AllyBattleID == gathering.ID); }, 10, "no troop joined the gathering");
            March troop;
            lock (state)
                troop = hero.Marches.Single(m => m.AllyBattleID == gathering.ID);
            Assert.Equal((leader.CastleX, leader.CastleY), (troop.ToX, troop.ToY));

            // What this test put in the stand-in and the game is taken away again: the tests after
            // this one find the avatar as it was.
            lock (state)
            {
                hero.Marches.Remove(troop);
                guild.Gatherings.Remove(gathering);
                guild.Members.RemoveAll(m => m.CID == leader.CID);
                state.Accounts.Remove(others);
                if (joined)
                    state.Guilds.Remove(guild);
            }
            NrTSingleton<WarManager>.Instance.Remove(troop.WarID);
            if (joined)
                NrTSingleton<NewGuildManager>.Instance.Clear();
            ui.Close(G_ID.GUILD_MILITARY_INFO);
            ui.Close(G_ID.NEWGUILD_BATTLE_INFO_DLG);
            ui.Close(G_ID.NEWGUILD_MAIN_MYGUILD_DLG);
            t.RunFor(0.5f);
        }
    }
}
