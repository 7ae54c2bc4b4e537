// Stand-in for the ONE store in-app purchase plug-in: connecting works, the store holds no
// purchases, and nothing is ever paid, so a purchase ends in a payment error (PaymentError)
// sent to the store's object.
using UnityEngine;

/// <summary>A purchase as the store reports it.</summary>
public class PurchaseData
{
    public string orderId;
    public string packageName;
    public string productId;
    public long purchaseTime;
    public string purchaseId;
    public string developerPayload;
    public string purchaseToken;
}

public class Onestore_IapUi : MonoBehaviour
{
    public string PublicKey { get; private set; }
    public bool IsConnected { get; private set; }

    public void connectService(string publicKey)
    {
        PublicKey = publicKey;
        IsConnected = true;
    }

    /// <summary>Billing and purchase queries find nothing to report: no purchase is held.</summary>
    public void isBillingSupported() { }
    public void getPurchases() { }

    /// <summary>Nothing is paid here: the purchase ends in a payment error.</summary>
    public void buyProductInapp(string productId, string productType, string developerPayload)
        => gameObject.SendMessage("PaymentError", "not paid: " + productId, SendMessageOptions.DontRequireReceiver);

    /// <summary>Nothing was bought, so there is nothing to consume.</summary>
    public void consume(string receipt) { }

    public void destroy() => IsConnected = false;
}

public class Onestore_IapCallbackManager : MonoBehaviour
{
}

namespace OneStore
{
    /// <summary>The object that receives the store's answers; the game's handlers sit beside it.</summary>
    public class Onestore_IapResultListener : MonoBehaviour
    {
    }
}
