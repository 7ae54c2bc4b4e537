/// <summary>
/// Tutorial steps the game looks for by name: a value is the step the server keeps in the
/// character's TUTORIAL_STEP detail.
/// </summary>
public enum Tutorial_INDEX
{
	Battle_RaidMinimumTroops = 31,
}
