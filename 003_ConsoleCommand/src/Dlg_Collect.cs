using UnityForms;

/// <summary>
/// The window of a collect (a life skill) under way; the collect lasts while it stands, so
/// moving the character stops it.
/// </summary>
public class Dlg_Collect : EzForm
{
	public void CollectStop()
	{
		Close();
	}
}
