/// <summary>
/// Who a whisper room line is from: a player, or the game itself (a notice about the room).
/// </summary>
public enum CHATMessageKind
{
    USER_MESSAGE = 0,
    SYSTEM_MESSAGE = 1,
}
