using PROTOCOL.GAME;
using UnityForms;

/// <summary>
/// The base of the battle broadcast windows: the battle it shows and the turn whose cheer it
/// offers. MilitaryBroadcast hands it the cast as it arrives (the start, the actions and events
/// of each turn, the cheer offer and the end).
/// </summary>
public abstract class Broadcast_DLG : EzForm
{
	/// <summary>
	/// Seconds before an effect made for the broadcast is destroyed.
	/// </summary>
	public const float BROADCAST_EFFECT_DESTROY_TIME = 3f;

	protected long m_i64BattleUnique;

	/// <summary>
	/// The turn of the cheer on offer, sent back with it; 0 for none.
	/// </summary>
	protected short SUPPORT_TURN_NUM;

	public long BATTLEUNIQUE
	{
		get { return m_i64BattleUnique; }
	}

	/// <summary>
	/// Shows the battle from its start (the cast MilitaryBroadcast keeps).
	/// </summary>
	public abstract void SetMainData(long battle_unique);

	/// <summary>
	/// Offers the cheer for a side (-1 for none) in a turn.
	/// </summary>
	public abstract void SetBattleSupportAlly(sbyte ally, short turn_num);

	public abstract void AddCastActionMain(BATTLE_CAST_DATA.BATTLE_CAST_ACTIONS info);

	public abstract void AddCastEvent(BATTLE_CAST_DATA.BATTLE_CAST_EVENT info);

	public abstract void EndCast(GS_BATTLE_CAST_CLOSE_NFY ask);
}
