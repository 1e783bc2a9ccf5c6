// Stand-in for the store plug-in's Google billing classes, written for this project. Billing is not
// rebuilt: GoogleIABManager is a MonoBehaviour of the plug-in's own that raises the store's answers
// on a later frame. The inventory holds no purchase and consuming fails, unless a test has said
// otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public enum GooglePurchaseState
    {
        Purchased,
        Canceled,
        Refunded
    }

    public string productId;
    public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
}

public static class GoogleIAB
{
    public static void queryInventory(string[] skus)
    {
        GoogleIABManager.Answer(() =>
        {
            List<GooglePurchase> purchases = new List<GooglePurchase>();
            foreach (string sku in skus)
            {
                if (GoogleIABManager.heldPurchases.Contains(sku))
                {
                    GooglePurchase purchase = new GooglePurchase();
                    purchase.productId = sku;
                    purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
                    purchases.Add(purchase);
                }
            }
            if (GoogleIABManager.queryInventorySucceededEvent != null)
            {
                GoogleIABManager.queryInventorySucceededEvent(purchases, new List<GoogleSkuInfo>());
            }
        });
    }

    public static void consumeProduct(string productId)
    {
        GoogleIABManager.Answer(() =>
        {
            if (GoogleIABManager.consumePurchaseFailedEvent != null)
            {
                GoogleIABManager.consumePurchaseFailedEvent(productId + " is not owned");
            }
        });
    }
}

public class GoogleIABManager : MonoBehaviour
{
    public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static Action<string> queryInventoryFailedEvent;
    public static Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static Action<string> consumePurchaseFailedEvent;

    /// <summary>
    /// Only a test's own call sets these.
    /// </summary>
    internal static bool answerPaid;
    internal static readonly List<string> heldPurchases = new List<string>();

    private static GoogleIABManager instance;
    private readonly List<Action> answers = new List<Action>();

    internal static void Answer(Action answer)
    {
        if (instance == null)
        {
            new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();
        }
        instance.answers.Add(answer);
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Update()
    {
        Action[] due = answers.ToArray();
        answers.Clear();
        foreach (Action answer in due)
        {
            answer();
        }
    }
}
