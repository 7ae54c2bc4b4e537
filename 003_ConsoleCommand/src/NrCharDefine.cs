/// <summary>
/// Definitions shared by the character classes: the animation names (each member's name is the
/// clip's name), the kinds of character, the select screen's positions and the sub character
/// unique range.
/// </summary>
public static class NrCharDefine
{
	/// <summary>
	/// Companions (sub characters) get uniques from here up.
	/// </summary>
	public const short SUBCHAR_UNIQUE_START = 30000;

	public static bool IsSubChar(short a_i16CharUnique)
	{
		return a_i16CharUnique >= SUBCHAR_UNIQUE_START;
	}

	public enum eCharKindType
	{
		NONE = 0,
		USER,
		PLAYER,
		PC,
		NPC,
		CHAR_NPC,
		MONSTER,
		OBJECT,
	}

	/// <summary>
	/// Whether an animation plays once or loops.
	/// </summary>
	public enum eCharAnimationKind
	{
		ONCE = 0,
		LOOP = 1,
	}

	/// <summary>
	/// Scene objects a character stands on in the select screen; 0 is the one being made.
	/// </summary>
	public enum eCustomCharPos
	{
		CharPos_0 = 0,
		CharPos_1,
		CharPos_2,
		CharPos_3,
	}

	public enum eCustomCharPos_Mobile
	{
		CharPos_Mobile_0 = 0,
		CharPos_Mobile_1,
		CharPos_Mobile_2,
		CharPos_Mobile_3,
	}

	/// <summary>
	/// The names are the animation clips' names. None comes after every clip, so NrCharAnimation
	/// checks each clip before it plays and None marks "no animation".
	/// </summary>
	public enum eCharAnimationType
	{
		Idle,
		Idle_novehicle,
		Idle_Seat,
		Idle_Hide,
		Idle_Back,
		Idle_Back_HIDE,
		Idle_Fly_Normal,
		Idle_BT_Wgt_Tp,
		Idle_NVC_BT_Wgt_Tp,
		Idle_SpearS_Tp,
		STAND_WAIT,
		Walk,
		Run,
		Run_novehicle,
		Water_Walk,
		Water_Run,
		Vehicle_Ride,
		Vehicle_Walk,
		Dash,
		DAsh_None,
		Dual_Dash,
		Fight_Idle,
		Attack_Bow_Ready,
		Attack_Bow_Idle,
		Attack_Bow_Attack,
		Attack_K_A_1,
		Attack_K_A_2,
		Attack_K_A_3,
		Attack_K_A_4,
		Attack_K_A_5,
		Attack_K_B_1,
		Attack_K_B_2,
		ANITYPE_ATTACK_RIGHT,
		ANITYPE_COMBOATTACK_RIGHT,
		ANITYPE_MAGIC_ATK_RIGHT,
		TalkA,
		TalkC,
		TalkD,
		TalkE,
		FootL,
		FootR,
		Spot,
		Respawn,
		Die,
		Transform_MonToPc,
		None,
	}
}
