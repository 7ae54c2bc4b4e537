/// <summary>
/// A general as the injury list and the quest rewards name it: its kind and whether it is
/// injured.
/// </summary>
public class GENERAL_INFO
{
	public int GID;
	public byte Injury;

	public bool IsInjury()
	{
		return Injury != 0;
	}
}
