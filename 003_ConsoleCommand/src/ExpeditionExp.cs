/// <summary>
/// One stretch of the reward window's experience bar: from and to what fraction of a level it
/// fills, and in how many seconds.
/// </summary>
public class ExpeditionExp
{
	public float expFrom;
	public float expto;
	public float speed;

	public override string ToString()
	{
		return string.Format("{0} -> {1} ({2}s)", expFrom, expto, speed);
	}
}
