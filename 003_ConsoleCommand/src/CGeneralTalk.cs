/// <summary>
/// A line a general says over its unit in battle (CPlayer keeps those it is showing).
/// </summary>
public class CGeneralTalk
{
}
