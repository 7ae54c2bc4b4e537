/*
 * Yellow and gray variants of two symbol marks. END equals four, the number of marks.
 */
using UnityEngine;
using GameDefine;
using GameMessage;

public enum eSYMBOL_MARK
{
    Yellow_Wan = 0,
    Yellow_Su,
    Gray_Wan,
    Gray_Su,
    END
}
