using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class TerritoryTests
    {
        /// <summary>
        /// The forge keeps the offers and the making work it is given: the work's item is the
        /// offer of its slot, the working general's count takes the extra items, the forge cell
        /// hears of the change once, and a collected work leaves no slot made.
        /// </summary>
        [Fact]
        public void ForgeAnswersFromTheWorkItWasGiven()
        {
            ForgeManager.SetItemData(new int[] { 101, 202, 303 }, new int[] { 1, 5, 2 }, new long[] { 60L, 600L, 3600L });
            ForgeManager.SetWorkData(1, 77L, 40, 50, 3, 0, 300L);

            Assert.Equal(202, ForgeManager.GetWorkItemUnique());
            Assert.Equal(8, ForgeManager.GetWorkItemCountSum(77L));
            Assert.Equal(5, ForgeManager.GetWorkItemCountSum(78L));
            Assert.Equal(600L, ForgeManager.ForgeWorkDuringTime);
            Assert.True(ForgeManager.NeedSettingItem());
            Assert.False(ForgeManager.NeedSettingItem());
            ForgeManager.SetMakeEndTick();
            Assert.False(Plugin_Common.Is_End_Time(ForgeManager.ForgeWorkEndTime));

            ForgeManager.ClearWork();
            Assert.Equal(ForgeManager.NO_WORK, ForgeManager.GetWorkIndex());
            Assert.Equal(0, ForgeManager.GetWorkItemUnique());
            Assert.False(ForgeManager.IsReinforcing);
            Assert.True(Plugin_Common.Is_End_Time(ForgeManager.ForgeWorkEndTime));
        }
    }
}
