using System;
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
        const long JADE = 780106;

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
    }
}
