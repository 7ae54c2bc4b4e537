/// <summary>
/// Empty abstract base for the network component that NrNetworkSystem stores.
/// </summary>
public abstract class NrNetworkBase
{
    protected NrNetworkBase()
    {
    }
}
