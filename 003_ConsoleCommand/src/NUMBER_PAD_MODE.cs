/// <summary>
/// How many characters a number pad takes: the six of a second password, the eleven of a phone
/// number.
/// </summary>
public static class NUMBER_PAD_MODE
{
	public const int NUMBER_LIMIT_TEXT = 6;
	public const int PHONE_NUMBER = 11;
}
