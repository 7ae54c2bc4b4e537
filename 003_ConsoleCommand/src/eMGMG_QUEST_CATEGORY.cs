/*
 * Quest categories. NONE is zero and is the default value.
 */
using UnityEngine;

public enum eMGMG_QUEST_CATEGORY
{
    NONE,
    NORMAL,
    SPECIAL
}
