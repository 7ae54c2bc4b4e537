/*
 * Soldier batch modes numbered 0 to 9. MODE_MAX comes after them, so its value is 10, the number
 * of modes.
 */
using UnityEngine;


public enum eSOLDIER_BATCH_MODE
{
	MODE_PLUNDER,
	MODE_ATTACK_MAKEUP,
	MODE_DEFENCE_MAKEUP,
	MODE_PVP_MAKEUP,
    MODE_BABEL_TOWER,
    MODE_MINE_MAKEUP,
    MODE_GUILDBOSS_MAKEUP,
    MODE_INFIBATTLE,
    MODE_ATTACK_INFIBATTLE_MAKEUP,
    MODE_DEFENSE_INFIBATTLE_MAKEUP,
	MODE_MAX,
}
