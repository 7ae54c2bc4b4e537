/// <summary>
/// The voice a battle unit answers an order with.
/// </summary>
public enum E_VOICE_SOUND_TYPE
{
	RETREAT = 0,
}
