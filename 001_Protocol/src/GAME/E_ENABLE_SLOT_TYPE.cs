/*
 * Slot enablement state; NO_ENABLE is zero, so an unset default value reads as not enabled.
 */
namespace GAME
{
	public enum E_ENABLE_SLOT_TYPE
	{
		NO_ENABLE = 0,
		ENABLE,
		ENABLE_SLOT,
	}
}
