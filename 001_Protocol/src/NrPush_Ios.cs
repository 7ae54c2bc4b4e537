/// <summary>
/// Declares only an empty constructor, so push calls fall to empty base methods.
/// </summary>
public class NrPush_Ios : NrPush_Base
{
	public NrPush_Ios()
	{
	}
}
