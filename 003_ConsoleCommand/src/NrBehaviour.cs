/// <summary>
/// A plain class driven like a behaviour: its owner calls Update and OnGUI every frame.
/// </summary>
public abstract class NrBehaviour
{
	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
	}
}
