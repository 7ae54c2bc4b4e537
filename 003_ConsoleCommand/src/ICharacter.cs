/// <summary>
/// A character a map's path search is run for (NrCharBase).
/// </summary>
public interface ICharacter
{
}
