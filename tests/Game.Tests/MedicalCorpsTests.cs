using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GameServer;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The medical corps from the territory: a story battle fought by one general alone wounds the share of the soldiers its hit points lost (the stand-in keeps them, the game
    /// lists them as PosType 1); the medical corps' window lists them; those the resources allow are
    /// picked, and the cure bought with gold brings them back into the stock at once.
    /// The fight and the cure change what the other tests of the territory go on from (the story's
    /// record, the action power and challenges, the gold, resources and soldiers): the test puts
    /// them back as it found them, in the stand-in and in the game.
    /// </summary>
    [Collection("Territory")]
    public class MedicalCorpsTests
    {
        const long GOLD = 700001;
        static readonly long[] s_Resources = { 600001, 600011, 600021, 600031 };
        readonly TerritoryEntry m_Territory;

        public MedicalCorpsTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        static int Soldiers(int posType) => NrTSingleton<NrCharacterManager>.Instance.GetSoldierList().Where(x => x.PosType == posType).Sum(x => x.Sol_Cnt);

        static T Copy<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value));

        [Fact]
        public void WoundedOfAFightAreCuredWithGoldAtTheMedicalCorps()
        {
            StandIn server = m_Territory.Server;
            Avatar hero;
            Avatar kept = new Avatar();
            lock (server.State)
            {
                hero = server.State.FindAvatar("Hero1");
                kept.Items = Copy(hero.Items);
                kept.Soldiers = Copy(hero.Soldiers);
                kept.Wounded = Copy(hero.Wounded);
                kept.Cure = Copy(hero.Cure);
                kept.Stories = Copy(hero.Stories);
                kept.StoryFight = Copy(hero.StoryFight);
                kept.ActionPower = hero.ActionPower;
                kept.Challenges = Copy(hero.Challenges);
            }
            NrMyCharInfo me = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            List<Plugin_Item.GameItem> items = new[] { GOLD }.Concat(s_Resources).Select(u => Common_Item.GetItem(u)?.Get_Clone()).Where(i => i != null).ToList();
            List<NrSoldierInfo> soldiers = NrTSingleton<NrCharacterManager>.Instance.GetSoldierList().Select(x => new NrSoldierInfo { SOLKind = x.SOLKind, PosType = x.PosType, Sol_Cnt = x.Sol_Cnt }).ToList();
            long actionPower = me.GetNewActionPow();
            try
            {
                Cure();
            }
            finally
            {
                MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Medicalcorps>(G_ID.DLG_MEDICALCORPS)?.Close();
                lock (server.State)
                {
                    hero.Items = kept.Items;
                    hero.Soldiers = kept.Soldiers;
                    hero.Wounded = kept.Wounded;
                    hero.Cure = kept.Cure;
                    hero.Stories = kept.Stories;
                    hero.StoryFight = kept.StoryFight;
                    hero.ActionPower = kept.ActionPower;
                    hero.Challenges = kept.Challenges;
                    server.State.Save();
                }
                foreach (Plugin_Item.GameItem item in items)
                    Common_Item.SetItem(item);
                NrSoldierList list = NrTSingleton<NrCharacterManager>.Instance.GetMyPersonInfo().m_kSoldierList;
                list.Clear();
                soldiers.ForEach(list.AddSoldierInfo);
                me.SetNewActionPow(actionPower);
                foreach (ChallengeProgress p in kept.Challenges)
                    me.GetUserChallengeInfo().SetUserChallengeInfo(new Challenge_Info { group = p.Group, type = p.Type, target = p.Target, value = p.Value, rewardFlag = p.RewardFlag });
                m_Territory.RunFor(0.5f);
            }
        }

        void Cure()
        {
            // A fight wounding soldiers: the first mission, or (once it is cleared and a replay's action power spent) the next.
            short index = 0;
            int before = Soldiers(1);
            for (int tries = 0; tries < 5 && Soldiers(1) == before; tries++)
            {
                GS_CHAR_STORYMODE_BATTLE_REQ req = new GS_CHAR_STORYMODE_BATTLE_REQ { difficulty = 1, unique = 1, index = index };
                req.gid[0] = NrTSingleton<NrCharacterManager>.Instance.GetMyPersonInfo().GetActiveGeneralList().First(g => g.GetGeneralID() > 0).GetGeneralID();
                int answered = m_Territory.Log.Count(l => l.Contains("story mission") || l.Contains("story battle"));
                PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAR_STORYMODE_BATTLE_REQ, req);
                m_Territory.RunUntil(() => m_Territory.Log.Count(l => l.Contains("story mission") || l.Contains("story battle")) > answered, 20, "no story battle answered");
                if (m_Territory.Log.Last(l => l.Contains("story mission") || l.Contains("story battle")).Contains("refused"))
                    index++;
                m_Territory.RunFor(1f);
            }
            int wounded = Soldiers(1), stock = Soldiers(0);
            Assert.True(wounded > before, "no soldiers wounded in five fights");

            // The window as the corps' menu entry opens it (the entry itself runs in the README's example).
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.Open<DLG_Medicalcorps>(G_ID.DLG_MEDICALCORPS);
            m_Territory.RunUntil(() => ui.Get<DLG_Medicalcorps>(G_ID.DLG_MEDICALCORPS) != null, 20, "no medical corps window");
            DLG_Medicalcorps corps = ui.Get<DLG_Medicalcorps>(G_ID.DLG_MEDICALCORPS);
            Assert.Equal(wounded.ToString("n0"), corps.GetControl<UILabel>("La_SolMax").text);

            // As many as the resources held allow are picked on opening.
            int picked = int.Parse(corps.GetControl<UILabel>("La_SolSelect").text, System.Globalization.NumberStyles.AllowThousands);
            Assert.InRange(picked, 1, wounded);
            long gold = Common_Item.GetItemNum(GOLD);
            m_Territory.Click("BT_InstantCure");
            Assert.NotEmpty(ui.Get<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG).GetControl<UILabel>("Label_Title").text);
            m_Territory.Click("BT_OK");
            m_Territory.RunUntil(() => m_Territory.Logged("cured soldiers are back"), 20, "the cure was not bought");
            m_Territory.RunUntil(() => Soldiers(1) == wounded - picked && Soldiers(0) == stock + picked, 20, "the cured soldiers are not back");
            Assert.True(Common_Item.GetItemNum(GOLD) < gold);
            Assert.Equal(0L, NrTSingleton<UserData>.Instance.Medi.GetCompleteTime());
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }
    }
}
