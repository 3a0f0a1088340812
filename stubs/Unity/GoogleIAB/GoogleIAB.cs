// Stand-in for the Google in-app billing plug-in: it answers unpaid. It reports billing as supported to each
// listener, as the plug-in does once it has started, and every purchase fails; nothing here raises
// OnPurchaseCompleted.
using System;
using UnityEngine;

public class GoogleIABReceipt
{
    public string sku, orderId, purchaseToken, packageName, originalJson, developerPayload, data;
    public long purchaseTime;
    public int purchaseState;
}

public class GoogleIABItem
{
    public string title = "", formattedPrice = "";
}

public class GoogleIAB
{
    static readonly GoogleIAB instance = new GoogleIAB();
    public static GoogleIAB Instance() => instance;
    public void Purchase(string sku)
    {
        Debug.Log("[Billing] purchase " + sku + " failed: unpaid");
        GoogleIABAgent.Raise(GoogleIABAgent.OnPurchaseFailed, sku, "unpaid");
    }
    public void Consume(string sku) => Debug.Log("[Billing] consume " + sku);
    public GoogleIABItem GetItemInfo(string sku) => new GoogleIABItem();
}

public static class GoogleIABAgent
{
    public static Action<bool, string> OnSubscriptionSupported;
    /// <summary>Billing is reported as supported to each listener as it starts listening.</summary>
    public static event Action<bool, string> OnBillingSupported { add => value(true, "billing supported"); remove { } }
    public static Action OnItemDataReady;
    public static Action<string> OnItemDataFailed, OnOwnedItemReported, OnPurchaseCancelled, OnItemAlreadyOwned,
        OnPurchaseCancelledByGoogle, OnItemConsumed, OnItemFailedToConsume, OnReceiptPosted, OnFailedToPostReceipt;
    public static Action<GoogleIABReceipt> OnPurchaseCompleted;
    public static Action<string, string> OnPurchaseFailed;

    internal static void Raise(Action<string, string> handler, string a, string b) => handler?.Invoke(a, b);

}
