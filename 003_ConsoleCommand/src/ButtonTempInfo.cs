/// <summary>
/// Holds a short chapter value, an index, and a grade that starts at 1.
/// </summary>
public class ButtonTempInfo
{
	public short i16ChapterUnique;

	public int index;

	public int i32Grade = 1;
}
