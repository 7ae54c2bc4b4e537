/// <summary>
/// One kind of thief that can appear in the territory: its index and name text.
/// </summary>
public class Territory_Thief_Data
{
	public int IDX;
	public string Name_Text_Idx = string.Empty;
}
