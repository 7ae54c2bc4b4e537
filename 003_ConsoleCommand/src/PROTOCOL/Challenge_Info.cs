namespace PROTOCOL
{
    /// <summary>
    /// The player's progress on one challenge goal (group, code, target) as the server sends it:
    /// the value reached and, one bit for each order of the goal, the rewards already taken.
    /// </summary>
    public class Challenge_Info
    {
        public short group;
        public int type;
        public int target;
        public long value;
        public long rewardFlag;
    }
}
