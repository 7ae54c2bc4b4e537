/*
 * Lists three injury kinds. GENERAL is zero, so it is the default value.
 */
using UnityEngine;
using GameDefine;
using GameMessage;


public enum INJURY_TYPE
{
	GENERAL,
	SOLDIER,
	HISTORY,
}
