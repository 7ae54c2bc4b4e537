/// <summary>
/// An effect the battle is to show on a unit (by its side and kind) once the unit is ready.
/// </summary>
public class CShowEffect
{
	public eBF_ALLY m_eBFAlly;
	public int m_iCharKind = 0;
	public string m_strEffectKey = string.Empty;
}
