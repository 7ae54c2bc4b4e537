/*
 * Seven state values numbered 0 to 6, with NORMAL at zero.
 */
namespace PlunderBroadcase_Control
{
    public enum GENERAL_STATE
    {
        NORMAL = 0,
        TURN = 1,
        MOVE = 2,
        HIT = 3,
        DEATH = 4,
        MATCHLESS = 5,
        AVOID = 6,
    }
}
