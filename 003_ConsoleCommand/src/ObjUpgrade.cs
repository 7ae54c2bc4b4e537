/// <summary>
/// What the territory window hands through the acceleration question to the upgrade window: the
/// clicked object and the upgrade button, whose data is the cell to upgrade.
/// </summary>
public class ObjUpgrade
{
	public object obj;
	public UITextButton btn;

	public ObjUpgrade(object obj, UITextButton btn)
	{
		this.obj = obj;
		this.btn = btn;
	}
}
