/// <summary>
/// The pick-up recruit event, found among the server's events by its code.
/// </summary>
public class PickupGachaEventManager : NrTSingleton<PickupGachaEventManager>
{
    public const string EVENT_CODE = "pickup_gacha";

    private PickupGachaEventManager()
    {
    }

    public string GetEventCode()
    {
        return EVENT_CODE;
    }
}
