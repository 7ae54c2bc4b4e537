/*
 * Checks that game tables loaded from the shipped Assets folder reach the lookups the game reads
 * them through. Each table test points the bundle's file protocol at that folder, loads one table
 * from its own file path, then reads a row back through a singleton or manager. The two building
 * tests check that a group index with no building or row gives null.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class DataTests
    {
        /// <summary>The data folder that ships with the game (Assets/ beside Game.csproj).</summary>
        static string DataRoot()
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the test binary's folder to the first folder holding Game.csproj;
            // without one, the walk passes the root and ends in an exception.
            while (!File.Exists(Path.Combine(dir, "Game.csproj")))
                dir = Path.GetDirectoryName(dir);
            // Ends in a slash, as EffectKeyTests also adds one before setting the same root.
            return Path.Combine(dir, "Assets") + "/";
        }

        /// <summary>The tables are read from the data folder, as the start reads them.</summary>
        static bool Load(NrTableBase table)
        {
            // Set before every load, so a table read does not rely on another test having set the
            // root.
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, DataRoot());
            return table.LoadFromVALDATEC(table.m_strFilePath);
        }

        [Fact]
        public void FontColorTableRowComesBackAsColorTag()
        {
            var table = new NrFontColorTable("customserialize/font_color");
            Assert.True(Load(table));
            Assert.Equal("[#FFD700FF]", NrTSingleton<CTextParser>.Instance.GetTextColor("1101"));
        }

        [Fact]
        public void TextByKeyTakesItsParameters()
        {
            var table = new NrTextTable_ForTsTxtMgr("Interface", "customserialize/text/text_interface");
            Assert.True(Load(table));

            string text = string.Empty;
            // The text starts empty; ReplaceParam fills it with interface text 2746, its
            // "username" parameter taking "Hong".
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref text, ValtaNix.NTextManager.Instance.GetText("interface", "2746"), "username", "Hong");
            Assert.Equal("You won against Hong.", text);
        }

        [Fact]
        public void AttackInfoTableRowComesBackByCharKind()
        {
            var table = new NrTableCharKindAttackInfo(CDefinePath.CHARKIND_ATTACKINFO_URL);
            Assert.True(Load(table));
            CHARKIND_ATTACKINFO info = NrTSingleton<NrBaseTableManager>.Instance.GetCharKindAttackInfo("1");
            Assert.NotNull(info);
            Assert.Equal("SWORD", info.WEAPONCODE);
        }

        [Fact]
        public void GroupDropItemsLoadedReachGetInstance()
        {
            var table = new NrTableGroupDropItems(CDefinePath.GROUP_DROP_ITEMS);
            Assert.True(Load(table));
            Assert.NotNull(NrTableGroupDropItems_Manager.Get_Instance().GetData(1));
        }

        [Fact]
        public void BuildingOfAGroupNoBuildingHasIsNull()
        {
            cBuildInfoManager buildings = new cBuildInfoManager();
            BUILDING castle = new BUILDING();
            castle.BD_IDX = 1;
            castle.GROUP_IDX = 12;
            buildings.BuildingAdd(castle);
            // The only building added is in group 12, so group 7 finds none.
            Assert.Null(buildings.GetInfoByGroupIdx(7));
        }

        [Fact]
        public void BuildingInfoOfAGroupNoRowHasIsNull()
        {
            Assert.Null(NrTable_Building_Info_Manager.GetInstance().GetInfoByGroupIdx(250));
        }
    }
}
