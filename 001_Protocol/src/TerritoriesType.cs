/// <summary>
/// Numbering starts at 1, so BASIC_TERRITORIES is 2 and 0 matches no member.
/// </summary>
public enum TerritoriesType
{
    ENOVICE_TERRITORIES = 1,           // 초보자
    BASIC_TERRITORIES,          // 일반
}
