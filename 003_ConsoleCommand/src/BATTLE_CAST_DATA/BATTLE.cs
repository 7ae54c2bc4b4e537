namespace BATTLE_CAST_DATA
{
    /// <summary>
    /// The sizes of a cast's battle layout: each army (BATTLE_CAST_MILITARY_INFO) holds this many
    /// unit slots.
    /// </summary>
    public static class BATTLE
    {
        public const int UNIT_PER_MILITARY_MAX = 5;
    }
}
