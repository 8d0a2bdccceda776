// Stand-in for Prime31's Google In-App Billing plugin (GoogleIAB, GoogleIABManager): no payment is ever made, so purchases answer unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Billing calls. Answers come on the next frame through GoogleIABManager's events. A purchase
/// fails as unpaid unless a test has called TestCompleteNextPurchase; a completed purchase stays
/// in the inventory, unconsumed, until consumeProduct.
/// </summary>
public static class GoogleIAB
{
    /// <summary>The response code sent with an unpaid purchase (the store's "user canceled").</summary>
    public const int UnpaidResponse = 1;

    static readonly List<GooglePurchase> unconsumed = new List<GooglePurchase>();
    static bool completeNextPurchase;

    static GoogleIAB()
    {
        EngineHost.OnReset += () =>
        {
            unconsumed.Clear();
            completeNextPurchase = false;
        };
    }

    /// <summary>
    /// TEST ONLY: the next purchaseProduct succeeds as if paid. Only a test's own code calls this;
    /// no setting, environment variable, command or player input turns it on.
    /// </summary>
    public static void TestCompleteNextPurchase() { completeNextPurchase = true; }

    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB: billing stand-in ready (no payments are made)");
    }

    public static void queryInventory(string[] skus)
    {
        var purchases = new List<GooglePurchase>(unconsumed);
        var skuInfos = new List<GoogleSkuInfo>();
        foreach (string sku in skus) skuInfos.Add(new GoogleSkuInfo { productId = sku, title = sku, type = "inapp" });
        GoogleIABManager.Answer(() => GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos));
    }

    public static void purchaseProduct(string sku) { purchaseProduct(sku, ""); }

    public static void purchaseProduct(string sku, string developerPayload)
    {
        if (!completeNextPurchase)
        {
            Debug.Log("GoogleIAB: purchase of " + sku + " unpaid");
            GoogleIABManager.Answer(() => GoogleIABManager.RaisePurchaseFailed("unpaid", UnpaidResponse));
            return;
        }
        completeNextPurchase = false;
        var purchase = new GooglePurchase(sku, developerPayload);
        unconsumed.Add(purchase);
        Debug.Log("GoogleIAB: purchase of " + sku + " completed by a test");
        GoogleIABManager.Answer(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = unconsumed.Find(p => p.productId == sku);
        if (purchase == null)
        {
            Debug.Log("GoogleIAB: nothing to consume for " + sku);
            return;
        }
        unconsumed.Remove(purchase);
        GoogleIABManager.Answer(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
    }

    public static void consumeProducts(string[] skus)
    {
        foreach (string sku in skus)
            while (unconsumed.Exists(p => p.productId == sku)) consumeProduct(sku);
    }
}

/// <summary>The billing events; a hidden object delivers them on the frame after the call.</summary>
public class GoogleIABManager : MonoBehaviour
{
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent = delegate { };
    public static event Action<GooglePurchase> purchaseSucceededEvent = delegate { };
    public static event Action<string, int> purchaseFailedEvent = delegate { };
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent = delegate { };

    static readonly Queue<Action> answers = new Queue<Action>();
    static GoogleIABManager instance;

    static GoogleIABManager()
    {
        EngineHost.OnReset += () =>
        {
            queryInventorySucceededEvent = delegate { };
            purchaseSucceededEvent = delegate { };
            purchaseFailedEvent = delegate { };
            consumePurchaseSucceededEvent = delegate { };
            answers.Clear();
            instance = null;
        };
    }

    internal static void Answer(Action answer)
    {
        if (instance == null)
        {
            var go = new GameObject("GoogleIABManager");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<GoogleIABManager>();
        }
        answers.Enqueue(answer);
    }

    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent(p, s); }
    internal static void RaisePurchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent(p); }
    internal static void RaisePurchaseFailed(string message, int response) { purchaseFailedEvent(message, response); }
    internal static void RaiseConsumePurchaseSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent(p); }

    void Update()
    {
        int count = answers.Count;
        for (int i = 0; i < count && answers.Count > 0; i++)
            answers.Dequeue()();
    }
}
