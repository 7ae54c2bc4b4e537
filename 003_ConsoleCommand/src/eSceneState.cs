/*
 * Two scene states: NORMAL is zero, and MINIDIRECTION is one.
 */
using UnityEngine;

using GameDefine;
using GameMessage;

public enum eSceneState
{
	NORMAL = 0,
	MINIDIRECTION,
}
