using System;

namespace BATTLE_CAST_DATA
{
    /// <summary>
    /// The unit id a cast gives a unit that has none in the battle (an empty slot, or a unit still
    /// waiting); a BATTLE_CAST_UNIT_INFO starts with it.
    /// </summary>
    public static class INVALID
    {
        public const Int16 STANDBY_BUID = -1;
    }
}
