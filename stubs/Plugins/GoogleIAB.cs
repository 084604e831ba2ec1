// Stand-in of Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo,
// GoogleIABEventListener). Billing answers unpaid: a purchase is cancelled, unless a test sets TestPurchaseSucceeds.
// The stand-in store has no product catalogue, so an inventory query lists no product details.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string productId { get; set; }
    public string originalJson { get; set; }
    public string signature { get; set; }
}

public class GoogleSkuInfo
{
    public string productId { get; set; }
    public string price { get; set; }
}

public class GoogleIABManager : MonoBehaviour
{
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void QueryInventory(List<GooglePurchase> iOwned, string iError)
    {
        if (iOwned == null) Raise(queryInventoryFailedEvent, iError);
        else if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(iOwned, new List<GoogleSkuInfo>());
    }

    internal static void Purchase(GooglePurchase iPurchase, string iError)
    {
        if (iPurchase == null) Raise(purchaseFailedEvent, iError);
        else Raise(purchaseSucceededEvent, iPurchase);
    }

    internal static void Consume(GooglePurchase iPurchase, string iError)
    {
        if (iPurchase == null) Raise(consumePurchaseFailedEvent, iError);
        else Raise(consumePurchaseSucceededEvent, iPurchase);
    }

    static void Raise<T>(Action<T> iEvent, T iValue) { if (iEvent != null) iEvent(iValue); }
}

// Prime31's sample listener only logs the manager's events; the stand-in logs its work itself.
public class GoogleIABEventListener : MonoBehaviour { }

public class GoogleIAB
{
    // For tests only: while set, purchaseProduct is paid.
    public static bool TestPurchaseSucceeds;

    static bool sInit;
    // Bought and not yet consumed.
    static readonly List<GooglePurchase> sOwned = new List<GooglePurchase>();

    public static void init(string publicKey) { Debug.Log("GoogleIAB.init"); sInit = true; }

    public static bool areSubscriptionsSupported() { return sInit; }

    public static void queryInventory(string[] skus)
    {
        Debug.Log("GoogleIAB.queryInventory " + string.Join(",", skus));
        List<GooglePurchase> aOwned = sInit ? sOwned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0) : null;
        PluginQueue.Run(() => GoogleIABManager.QueryInventory(aOwned, "billing not initialised"));
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB.purchaseProduct " + sku);
        GooglePurchase aPurchase = null;
        if (sInit && TestPurchaseSucceeds)
        {
            string aOrder = Guid.NewGuid().ToString("N");
            aPurchase = new GooglePurchase { productId = sku, signature = aOrder,
                originalJson = "{\"orderId\":\"" + aOrder + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}" };
            sOwned.Add(aPurchase);
        }
        PluginQueue.Run(() => GoogleIABManager.Purchase(aPurchase, "purchase cancelled: nothing was paid"));
    }

    public static void consumeProduct(string productId)
    {
        Debug.Log("GoogleIAB.consumeProduct " + productId);
        GooglePurchase aPurchase = sOwned.Find(p => p.productId == productId);
        sOwned.Remove(aPurchase);
        PluginQueue.Run(() => GoogleIABManager.Consume(aPurchase, "item not owned: " + productId));
    }
}
