/// <summary>
/// How a condition compares the game's value (on the left) with the value set on the condition.
/// </summary>
public enum E_COMPARISON
{
	EQUALS = 0,
	GREATER_OR_EQUAL = 1,
	LESS_OR_EQUAL = 2,
	GREATER = 3,
	LESS = 4,
}
