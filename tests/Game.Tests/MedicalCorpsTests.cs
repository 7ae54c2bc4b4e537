using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The medical corps from the territory: a story battle fought by one general alone wounds the share of the soldiers its hit points lost (the stand-in keeps them, the game
    /// lists them as PosType 1); the medical corps' window lists them; those the resources allow are
    /// picked, and the cure bought with gold brings them back into the stock at once.
    /// </summary>
    [Collection("Territory")]
    public class MedicalCorpsTests
    {
        const long GOLD = 700001;
        readonly TerritoryEntry m_Territory;

        public MedicalCorpsTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        static int Soldiers(int posType) => NrTSingleton<NrCharacterManager>.Instance.GetSoldierList().Where(x => x.PosType == posType).Sum(x => x.Sol_Cnt);

        [Fact]
        public void WoundedOfAFightAreCuredWithGoldAtTheMedicalCorps()
        {
            // The first mission, or (once it is cleared and a replay's action power spent) the next.
            short index = 0;
            for (int tries = 0; tries < 5 && Soldiers(1) == 0; tries++)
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
            Assert.True(wounded > 0, "no soldiers wounded in five fights");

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
            m_Territory.Click("BT_OK");
            m_Territory.RunUntil(() => m_Territory.Logged("cured soldiers are back"), 20, "the cure was not bought");
            m_Territory.RunUntil(() => Soldiers(1) == wounded - picked && Soldiers(0) == stock + picked, 20, "the cured soldiers are not back");
            Assert.True(Common_Item.GetItemNum(GOLD) < gold);
            Assert.Equal(0L, NrTSingleton<UserData>.Instance.Medi.GetCompleteTime());
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }
    }
}
