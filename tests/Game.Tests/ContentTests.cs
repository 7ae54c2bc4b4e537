using System.IO;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ValtaNix;
using ValtaNix.Net.Serialization;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ContentTests
    {
        static NDataReader.Row Row(params object[] columns)
        {
            return new NDataReader.Row(System.Array.ConvertAll(columns, c => c.ToString()));
        }

        /// <summary>
        /// The story chain 7101 → 7102 → 7103 goes through the game's own loaders; a difficulty
        /// opens at the first story played at it whose previous story is not, and closes at the end
        /// of the chain within it.
        /// </summary>
        [Fact]
        public void DifficultyOpensAndClosesAlongTheStoryChain()
        {
            var stories = new NrTable_StoryModeTable("storymode");
            stories.ParseRowData(Row(7101, 0, "t", 0, 7102, 0, 0, "bg", 0, "c", 0, 0));
            stories.ParseRowData(Row(7102, 0, "t", 7101, 7103, 0, 0, "bg", 0, "c", 0, 0));
            stories.ParseRowData(Row(7103, 0, "t", 7102, 0, 0, 0, "bg", 0, "c", 0, 0));
            var details = new NrTable_StoryModeDetailTable("storymode_detail");
            details.ParseRowData(Row(4, 7101, 0, 5, 0, 0, 0, 0, 0));
            details.ParseRowData(Row(4, 7102, 0, 5, 0, 0, 0, 0, 0));
            details.ParseRowData(Row(5, 7102, 0, 5, 0, 0, 0, 0, 0));
            details.ParseRowData(Row(5, 7103, 0, 5, 0, 0, 0, 0, 0));

            StoryModeManager manager = NrTSingleton<StoryModeManager>.Instance;
            Assert.Equal(7101, manager.GetFirstStoryUnique(4));
            Assert.Equal(7102, manager.GetLastStoryUnique(4));
            Assert.Equal(7102, manager.GetFirstStoryUnique(5));
            Assert.Equal(7103, manager.GetLastStoryUnique(5));
        }

        /// <summary>
        /// The mail list answer's body (its head, then a record for each mail) handed to the game
        /// connection's dispatch reaches MailBoxManager, which the mailbox window reads.
        /// </summary>
        [Fact]
        public void MailListAnswerFillsTheMailboxTheWindowReads()
        {
            using (MemoryStream body = new MemoryStream())
            {
                int size;
                new RawSerializer(typeof(GS_MAILBOX_LIST_GET_ACK), false).Serialize(new GS_MAILBOX_LIST_GET_ACK { i32TotalMailNum = 2, i32MailBoxNum = 2 }, body, out size);
                foreach (long id in new[] { 11L, 12L })
                    new RawSerializer(typeof(MAILBOX_INFO), false).Serialize(new MAILBOX_INFO { i64MailID = id }, body, out size);
                BaseNet_Game.GetInstance().Dispatch((int)ePACKET_ID.GS_MAILBOX_LIST_GET_ACK, body.ToArray());
            }

            Assert.Equal(new[] { 11L, 12L }, NrTSingleton<MailBoxManager>.Instance.Get_MailBoxList().Select(m => m.i64MailID));
        }
    }
}
