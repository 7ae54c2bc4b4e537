/*
 * Lists general portrait sizes S, M and L, a class image and three numbered portraits.
 */
using UnityEngine;
using GameMessage;

public enum MATERIALTYPE
{
    GENERAL_PORTRAIT_S,
    GENERAL_PORTRAIT_M,
    GENERAL_PORTRAIT_L,
    GENERAL_CLASS,
    GENERAL_PORTRAIT_1,
    GENERAL_PORTRAIT_2,
    GENERAL_PORTRAIT_3,
}
