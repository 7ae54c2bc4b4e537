/*
 * Holds an int grade and a 33-slot quest unique buffer, since 32 + 1 is 33.
 */
namespace PROTOCOL.GAME
{
    public class GS_QUEST_CHAPTER_SELECT_REQ
    {
        public int i32Grade;
        public char[] strQuestUnique = new char[32 + 1];
    }
}
