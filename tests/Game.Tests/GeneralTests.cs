using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GameServer;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class GeneralTests
    {
        const long JADE = 700072;

        /// <summary>
        /// The UI manager as the first scene holds it (its root and the territory camera), and the
        /// texts and tables the start loads that the general windows read.
        /// </summary>
        static UIMgr SetUpUi()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = FirstScene.FindDataFolder();
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, PlayerLoopHost.DataFolder + "/");
            NrTSingleton<TableText>.Instance.LoadTextList_TXT(TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE));
            COMMON_CONSTANT_Manager.GetInstance().LoadFromVALDATEC(COMMON_CONSTANT_Manager.GetInstance().m_strFilePath);
            foreach (NrTableBase table in new NrTableBase[]
            {
                new NrTableCharKindInfo(CDefinePath.CHARKIND_INFO_URL), new NrTableGeneral_Info(CDefinePath.GENERALINFO_PATH),
                new NrLEVEL_EXPTable(CDefinePath.TEXT_LEVEL_EXP), new NrTableEvolutionExp(CDefinePath.EVOLUTIONEXP_PATH),
                new NrTableTimeShopRefresh(CDefinePath.TIMESHOPREFRESH_URL), new NrBasePickupRate(CDefinePath.RECRUIT_PICKUP_RATE_INFO_PATH),
                new NrTableEvolutionSkillKind(CDefinePath.EVOLUTION_SKILL_KIND_PATH), new NrTableEvolutionSkillDetail(CDefinePath.EVOLUTION_SKILL_DETAIL_PATH),
            })
                Assert.True(table.LoadFromVALDATEC(table.m_strFilePath), table.m_strFilePath);
            GameObject camera = new GameObject("TerritoryCamera");
            CameraMgr cameras = new GameObject("CameraMgr").AddComponent<CameraMgr>();
            cameras.territory_Cam = camera.AddComponent<UICamera>();
            camera.AddComponent<CameraHandler>();
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
            ui.Init();
            return ui;
        }

        static Avatar NewAvatar(StandIn server, string name)
        {
            Account account = server.State.AddAccount("general-tests-" + name, string.Empty, 0, server.Config.FirstWorldID);
            account.AuthKey = name + "-key";
            Avatar avatar = new Avatar { CID = server.State.NextCID++, Name = name, CharKind = 1, Slot = 1, Level = 1 };
            account.Avatars.Add(avatar);
            return avatar;
        }

        /// <summary>
        /// The game's connection enters the stand-in as the avatar, the way the login leaves it,
        /// up to the end of the avatar's first data; the generals another run left with the game
        /// go first.
        /// </summary>
        static void Enter(StandIn server, Avatar avatar)
        {
            foreach (NrGeneral general in NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue())
                NrTSingleton<NrCharacterManager>.Instance.ClearGeneral(general.GetGeneralID());
            Account account = server.State.Accounts.First(a => a.Avatars.Contains(avatar));
            NrCharAccountInfo info = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            info.m_i64SN = account.SN;
            info.m_strSSOKey = account.AuthKey;
            NrTSingleton<NrMainSystem>.Instance.SetLastestCID(avatar.CID);
            BaseNet_Game net = BaseNet_Game.GetInstance();
            net.Quit();
            avatar.LastLoginTime = 0;
            Assert.True(net.ConnectGameServer(StandIn.Host, server.Worlds[0].Port));
            Run(() => avatar.LastLoginTime > 0, 10);

            NrGlobalReference.Instance.IsRecievedEndPacket = false;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { UID = account.SN, SessionKey = account.SessionKey, CID = avatar.CID });
            Run(() => NrGlobalReference.Instance.IsRecievedEndPacket, 10);
        }

        /// <summary>Runs the game's connection and frames until the condition holds.</summary>
        static void Run(Func<bool> done, double seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "not done in time");
                BaseNet_Game.GetInstance().Update();
                PlayerLoopHost.RunFrame();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>A click of the player on the control of that name in the topmost window.</summary>
        static void Click(string name)
        {
            Run(() => PlayerInput.Click(name), 10);
            PlayerLoopHost.RunFrame();
        }

        /// <summary>The code's message box shows the text (Main_UI_SystemMessage's notices).</summary>
        static void ShowsMessage(string text)
        {
            Assert.False(string.IsNullOrEmpty(text));
            Run(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == "Label_Note" && l.text == text), 10);
        }

        static StandIn Start() => StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null });

        static int Held(Avatar avatar, long unique) => avatar.Items.Where(i => i.Unique == unique && i.GeneralID == 0).Sum(i => i.Count);

        /// <summary>
        /// A general's experience past the last row of its grade (level_exp, grade 6: levels 1 to 3)
        /// puts it at the grade's top level, and counts the levels gained up to it.
        /// </summary>
        [Fact]
        public void ExperiencePastTheGradesLastRowGivesItsTopLevel()
        {
            SetUpUi();
            try
            {
                NrGeneral general = new NrGeneral();
                general.SetExp(25, 6);
                Assert.Equal(3, general.GetLevel());
                Assert.Equal(2, NrTSingleton<NrLevelMgr>.Instance.GetAddLevel(1, 25, 6));
            }
            finally
            {
                PlayerLoopHost.Reset();
            }
        }

        /// <summary>
        /// The pub: the stand-in's offer shows with the general's table
        /// stats and price; bought through the jade box, the general (of a kind the avatar had
        /// not) joins the avatar's generals here and on the stand-in, the jade is spent and the
        /// offer shows sold; with the jade short, the code's failure message shows and nothing is
        /// bought.
        /// </summary>
        [Fact]
        public void PubRecruitsTheOfferedGeneralWithJade()
        {
            using (StandIn server = Start())
            {
                UIMgr ui = SetUpUi();
                Avatar hero;
                PubOffer offer = new PubOffer { IDX = 1, Kind = 106, Grade = 2, Price = 100 };
                lock (server.State)
                {
                    hero = NewAvatar(server, "Publican");
                    hero.Items.Add(new GameServer.Item { ID = server.State.NextItemID++, Unique = JADE, Count = 150, Level = 1, PosType = Plugin_Item.GetPosType(JADE), Pos = 90 });
                    hero.Pub.Offers.Add(offer);
                    hero.Pub.NextRefresh = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
                }
                Enter(server, hero);
                try
                {
                    NrMyCharInfo me = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
                    me.Clear_UserTimeShopItemList();
                    ui.Open<Pub_Dlg>(G_ID.PUB_DLG);
                    Run(() => me.Get_UserTimeShopItemListCount() > 0, 10);
                    Pub_Dlg pub = ui.Get<Pub_Dlg>(G_ID.PUB_DLG);
                    Assert.NotNull(pub);
                    Assert.Equal(offer.Kind, me.Get_UserTimeShopItemList()[0].item_info.CharKind);
                    Assert.Equal(offer.Price.ToString(), pub.GetControl<UILabel>("LB_Price").text);
                    Assert.Equal(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(offer.Kind, 1).ToString(), pub.GetControl<UILabel>("La_CMDNUM").text);

                    int jade, generals;
                    lock (server.State)
                    {
                        jade = Held(hero, JADE);
                        generals = hero.Generals.Count;
                    }
                    Assert.True(jade >= offer.Price);
                    Assert.Contains(Plugin_Common.Decimal_Number_Format(jade), pub.GetControl<UILabel>("LB_DragonJadeRemain").text);
                    Click("BT_Purchase");
                    Click("BT_OK");
                    Run(() => { lock (server.State) return hero.Pub.Offers[0].Bought; }, 10);
                    General recruited;
                    lock (server.State)
                    {
                        Assert.Equal(jade - offer.Price, Held(hero, JADE));
                        Assert.Equal(generals + 1, hero.Generals.Count);
                        recruited = hero.Generals.Single(g => g.Kind == offer.Kind);
                    }
                    Run(() => NrTSingleton<NrCharacterManager>.Instance.GetGeneral(recruited.ID) != null && Common_Item.GetItemNum(JADE) == jade - offer.Price, 10);
                    Assert.True(pub.GetControl<UILabel>("La_Soldout").gameObject.activeSelf);
                    Assert.False(pub.GetControl<UITextButton>("BT_Purchase").isEnabled);

                    // The next offer with too little jade left: the stand-in refuses it with the code's message.
                    lock (server.State)
                    {
                        hero.Items.First(i => i.Unique == JADE).Count = offer.Price - 1;
                        hero.Pub.Offers[0].Bought = false;
                        generals = hero.Generals.Count;
                    }
                    pub.Close();
                    ui.Open<Pub_Dlg>(G_ID.PUB_DLG);
                    Run(() => ui.Get<Pub_Dlg>(G_ID.PUB_DLG) != null && ui.Get<Pub_Dlg>(G_ID.PUB_DLG).GetControl<UITextButton>("BT_Purchase").isEnabled, 10);
                    Click("BT_Purchase");
                    Click("BT_OK");
                    ShowsMessage(string.Format("구매 실패. reason={0}", 2));
                    lock (server.State)
                    {
                        Assert.False(hero.Pub.Offers[0].Bought);
                        Assert.Equal(generals, hero.Generals.Count);
                    }
                }
                finally
                {
                    BaseNet_Game.GetInstance().Quit();
                    PlayerLoopHost.Reset();
                }
            }
        }

        /// <summary>
        /// The pick-up gacha as the territory's event opens it: the stand-in's fifty cards lie face
        /// down (the pool recruit_pickup_rate makes, shuffled by the stand-in); two cards picked
        /// and drawn through the territory's box turn over, their generals join the avatar and
        /// the cards' cost is spent; the cards stay drawn after the next login.
        /// </summary>
        [Fact]
        public void PickupGachaDrawsThePickedCardsFromTheTablesPool()
        {
            using (StandIn server = Start())
            {
                UIMgr ui = SetUpUi();
                Avatar hero;
                lock (server.State)
                    hero = NewAvatar(server, "Gambler");
                Enter(server, hero);
                try
                {
                    DLG_Pickup_Gacha gacha = ui.Open<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA);
                    SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ, new GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ());
                    Run(() => gacha.GetControl<UILabel>("La_PickupCardCount").text == "[ffcc00]50[-]/50", 10);
                    int[] pool;
                    lock (server.State)
                        pool = hero.PickupCards.Select(c => c.Kind).OrderBy(k => k).ToArray();
                    int[] table = NrTSingleton<NrTablePickupRate>.Instance.GetList().SelectMany(r => Enumerable.Repeat((int)r.charKind, r.slotcnt)).OrderBy(k => k).ToArray();
                    Assert.Equal(table, pool);

                    int cost = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.PICKUP_GACHA_DRAGON_COST), held;
                    lock (server.State)
                        held = Held(hero, 700072);
                    Click("DT_CardBGBack");
                    Click("DT_CardBGBack1");
                    Assert.Equal((2 * cost).ToString(), gacha.GetControl<UILabel>("Label_GachaDragonNum").text);
                    Click("BT_Gacha");
                    Click("BT_OK");
                    Run(() => gacha.GetControl<UILabel>("La_PickupCardCount").text == "[ffcc00]48[-]/50", 10);
                    PickupCard[] drawn;
                    lock (server.State)
                    {
                        drawn = hero.PickupCards.Where(c => c.Drawn).ToArray();
                        Assert.Equal(held - 2 * cost, Held(hero, 700072));
                        Assert.All(drawn, c => Assert.Contains(hero.Generals, g => g.Kind == c.Kind));
                    }
                    Assert.Equal(2, drawn.Length);
                    Assert.All(drawn, c => Assert.Contains(NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue(), g => g.GetCharKind() == c.Kind));

                    // The next login finds the same cards drawn.
                    ui.CloseAll();
                    Enter(server, hero);
                    gacha = ui.Open<DLG_Pickup_Gacha>(G_ID.DLG_PICKUP_GACHA);
                    SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ, new GS_GENERAL_PICKUP_GACHA_LIST_GET_REQ());
                    Run(() => gacha.GetControl<UILabel>("La_PickupCardCount").text == "[ffcc00]48[-]/50", 10);
                }
                finally
                {
                    BaseNet_Game.GetInstance().Quit();
                    PlayerLoopHost.Reset();
                }
            }
        }

        /// <summary>A general of the hero's, made as the test needs it (the stand-in keeps it).</summary>
        static General Give(StandIn server, Avatar hero, int kind, int grade, int level)
        {
            General general = new General { ID = server.State.NextGeneralID++, Kind = kind, Grade = grade, Level = level };
            hero.Generals.Add(general);
            return general;
        }

        /// <summary>The general's page, as the general book's row opens it.</summary>
        static General_List_Dlg OpenGeneral(UIMgr ui, long id)
        {
            General_Book_Dlg book = ui.Open<General_Book_Dlg>(G_ID.GENERAL_BOOK_DLG);
            Run(() => UnityEngine.Object.FindObjectsOfType<UITextButton>().Any(b => b.name == "BT_Select" && id.Equals(b.data)), 10);
            PlayerInput.Click("BT_Select");
            UITextButton row = UnityEngine.Object.FindObjectsOfType<UITextButton>().First(b => b.name == "BT_Select" && id.Equals(b.data));
            row.Click(row);
            General_List_Dlg page = ui.Get<General_List_Dlg>(G_ID.GENERAL_LIST_DLG);
            Assert.NotNull(page);
            return page;
        }

        /// <summary>
        /// A general promoted and another awakened from their page: promotion (its evolution
        /// experience full) takes evolution_exp's silver and raises the grade, refused as not
        /// ready with the code's notice while the experience is short; awakening (at its grade's
        /// top level) takes its kingdom's stones; both grades stay after the next login.
        /// </summary>
        [Fact]
        public void GeneralsArePromotedAndAwakenedFromTheirPage()
        {
            using (StandIn server = Start())
            {
                UIMgr ui = SetUpUi();
                Avatar hero;
                General promoted, awakened, unready;
                lock (server.State)
                {
                    hero = NewAvatar(server, "Sergeant");
                    promoted = Give(server, hero, 106, 2, 1);
                    promoted.EvolutionExp = 20;
                    unready = Give(server, hero, 108, 2, 1);
                    awakened = Give(server, hero, 107, 5, 2);
                    hero.Started = true;
                    hero.Items.Add(new GameServer.Item { ID = server.State.NextItemID++, Unique = 600041, Count = 1000, Level = 1, PosType = Plugin_Item.GetPosType(600041) });
                    hero.Items.Add(new GameServer.Item { ID = server.State.NextItemID++, Unique = 700904, Count = 8, Level = 1, PosType = Plugin_Item.GetPosType(700904), Pos = 1 });
                }
                Enter(server, hero);
                try
                {
                    Assert.Equal(20, NrTSingleton<NrCharacterManager>.Instance.GetGeneral(promoted.ID).GetEvolutionExp());
                    OpenGeneral(ui, promoted.ID);
                    Click("BT_Evolution");
                    General_Evolution_Dlg evolution = ui.Get<General_Evolution_Dlg>(G_ID.GENERAL_EVOLUTION_DLG);
                    Assert.Equal("300", evolution.GetControl<UILabel>("La_GoldNum").text);
                    Click("BT_Evolution");
                    Run(() => NrTSingleton<NrCharacterManager>.Instance.GetGeneral(promoted.ID).GetGrade() == 3, 10);
                    Assert.True(evolution.GetLayer(2).activeSelf);
                    lock (server.State)
                    {
                        Assert.Equal(3, promoted.Grade);
                        Assert.Equal(700, Held(hero, 600041));
                    }

                    ui.CloseAll();
                    OpenGeneral(ui, unready.ID);
                    Click("BT_Evolution");
                    Click("BT_Evolution");
                    ShowsMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("160"));
                    lock (server.State)
                        Assert.Equal(2, unready.Grade);

                    ui.CloseAll();
                    OpenGeneral(ui, awakened.ID);
                    Click("BT_Awakening");
                    evolution = ui.Get<General_Evolution_Dlg>(G_ID.GENERAL_EVOLUTION_DLG);
                    Assert.Equal("5", evolution.GetControl<UILabel>("La_Upstone_Num").text);
                    Click("BT_Awakening");
                    Run(() => NrTSingleton<NrCharacterManager>.Instance.GetGeneral(awakened.ID).GetGrade() == 6, 10);
                    Assert.True(evolution.GetLayer(3).activeSelf);
                    lock (server.State)
                        Assert.Equal(3, Held(hero, 700904));

                    ui.CloseAll();
                    Enter(server, hero);
                    Assert.Equal(3, NrTSingleton<NrCharacterManager>.Instance.GetGeneral(promoted.ID).GetGrade());
                    Assert.Equal(6, NrTSingleton<NrCharacterManager>.Instance.GetGeneral(awakened.ID).GetGrade());
                }
                finally
                {
                    BaseNet_Game.GetInstance().Quit();
                    PlayerLoopHost.Reset();
                }
            }
        }

        /// <summary>
        /// An evolution skill learned with the general's souls: its page asks the stand-in for the
        /// skills, whose list opens with the souls kept; the first slot's learn page shows what
        /// the next level takes (moohon_skill_detail), learned it raises the slot's level and
        /// spends the souls; the level stays after the next login.
        /// </summary>
        [Fact]
        public void EvolutionSkillIsLearnedWithTheGeneralsSouls()
        {
            using (StandIn server = Start())
            {
                UIMgr ui = SetUpUi();
                Avatar hero;
                General sage;
                lock (server.State)
                {
                    hero = NewAvatar(server, "Sage");
                    sage = Give(server, hero, 106, 6, 1);
                    sage.Souls = 5;
                }
                Enter(server, hero);
                try
                {
                    OpenGeneral(ui, sage.ID);
                    Click("BT_EvolutionSkill");
                    Run(() => ui.Get<General_Evolution_Skill_Dlg>(G_ID.GENERAL_EVOLUTION_SKILL_DLG) != null, 10);
                    General_Evolution_Skill_Dlg skills = ui.Get<General_Evolution_Skill_Dlg>(G_ID.GENERAL_EVOLUTION_SKILL_DLG);
                    string level = NrTSingleton<TableText>.Instance.GetTextByInterface("1140");
                    Assert.Equal(level + 0, skills.GetControl<UILabel>("LB_Skill_Level1").text);
                    Click("BT_Research1");
                    Evolution_Skill_Learn_Dlg learn = ui.Get<Evolution_Skill_Learn_Dlg>(G_ID.EVOLUTION_SKILL_LEARN_DLG);
                    Assert.Equal("5 / 1", learn.GetControl<UILabel>("La_NeedSoul").text);
                    Click("BT_Learn");
                    Run(() => skills.GetControl<UILabel>("LB_Skill_Level1").text == level + 1, 10);
                    lock (server.State)
                    {
                        Assert.Equal(4, sage.Souls);
                        Assert.Equal(1, sage.EvolutionSkills[0].Level);
                    }

                    ui.CloseAll();
                    Enter(server, hero);
                    OpenGeneral(ui, sage.ID);
                    Click("BT_EvolutionSkill");
                    Run(() => ui.Get<General_Evolution_Skill_Dlg>(G_ID.GENERAL_EVOLUTION_SKILL_DLG) != null, 10);
                    Assert.Equal(level + 1, ui.Get<General_Evolution_Skill_Dlg>(G_ID.GENERAL_EVOLUTION_SKILL_DLG).GetControl<UILabel>("LB_Skill_Level1").text);
                }
                finally
                {
                    BaseNet_Game.GetInstance().Quit();
                    PlayerLoopHost.Reset();
                }
            }
        }

        /// <summary>
        /// A sub general set in a slot of a general's page through the general picker: the
        /// stand-in keeps it, the page names it, and it is still there after the next login,
        /// as are the soldiers the avatar was given.
        /// </summary>
        [Fact]
        public void SubGeneralIsSetInASlotAndKept()
        {
            using (StandIn server = Start())
            {
                UIMgr ui = SetUpUi();
                Avatar hero;
                General main, sub;
                lock (server.State)
                {
                    hero = NewAvatar(server, "Captain");
                    main = Give(server, hero, 109, 3, 1);
                    sub = Give(server, hero, 110, 3, 1);
                }
                Enter(server, hero);
                try
                {
                    General_List_Dlg page = OpenGeneral(ui, main.ID);
                    Click("BT_SubG1");
                    SubGeneral_Select_Dlg picker = ui.Get<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG);
                    Assert.NotNull(picker);
                    // The picker's row of the sub general (the book's rows are named alike).
                    Transform list = picker.GetControl<UITextButton>("BT_Close").transform.parent;
                    UITextButton row = null;
                    Run(() => (row = UnityEngine.Object.FindObjectsOfType<UITextButton>().FirstOrDefault(b => b.name == "BT_Select" && sub.ID.Equals(b.data) && b.transform.IsChildOf(list))) != null, 10);
                    row.Click(row);
                    Run(() => NrTSingleton<NrCharacterManager>.Instance.GetGeneral(main.ID).GetSubGeneralID(0) == sub.ID, 10);
                    Assert.Equal(NrTSingleton<NrCharacterManager>.Instance.GetGeneral(sub.ID).GetName(), page.GetControl<UILabel>("La_SubG1").text);
                    lock (server.State)
                        Assert.Equal(sub.ID, main.SubGenerals[0]);

                    ui.CloseAll();
                    NrTSingleton<NrCharacterManager>.Instance.GetMyPersonInfo().m_kSoldierList.Clear();
                    Enter(server, hero);
                    Assert.Equal(sub.ID, NrTSingleton<NrCharacterManager>.Instance.GetGeneral(main.ID).GetSubGeneralID(0));
                    NrSoldierList soldiers = NrTSingleton<NrCharacterManager>.Instance.GetMyPersonInfo().m_kSoldierList;
                    foreach (KeyValuePair<int, int> given in server.Config.NewAvatarSoldiers)
                        Assert.Equal(given.Value, soldiers.GetSolCount(given.Key));
                }
                finally
                {
                    BaseNet_Game.GetInstance().Quit();
                    PlayerLoopHost.Reset();
                }
            }
        }
    }
}
