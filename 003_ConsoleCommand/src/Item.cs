/// <summary>
/// Item figures the item windows share: MAX_GRADE_NUM is the number of rank stars an item shows,
/// five, as the upgrade window's star row and its result window have.
/// </summary>
public static class Item
{
	public const int MAX_GRADE_NUM = 5;
}
