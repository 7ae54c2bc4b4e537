/*
 * Stages of the patch process, in declaration order from DEFAULT (0) to ENDNPATCH (6).
 */
namespace NPatch
{
    public enum NPATCHSTAGE
    {
        DEFAULT,
        READYTASK,
        CHECKTASK,
        RUNNINGTASK,
        STARTPRETASK,
        ENDALLTASK,
        ENDNPATCH,
    };
}
