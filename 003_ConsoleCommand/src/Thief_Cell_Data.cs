using UnityForms;

/// <summary>
/// A territory cell a thief can stand on: where it is, whether a thief stands there now (its
/// index and map unit), and the button, name, picture and effect that show it.
/// </summary>
public class Thief_Cell_Data
{
	public int Cell_X;
	public int Cell_Y;
	public bool active;
	public int Index;
	public long UnitID;
	public Button button;
	public Label thiefName;
	public DrawTexture thiefDrawtexture;
	public BaseEffect effect;
}
