/*
 * Character creation modes: normal, or one of two soldier batch setups.
 */
using GameDefine;
using GameMessage;

public enum eCHAR_CREATE_TYPE
{
	NORMAL,
	SOLDIER_BATCH_MAKE_UP,
	SOLDIER_BATCH_BABEL_SET,
}
