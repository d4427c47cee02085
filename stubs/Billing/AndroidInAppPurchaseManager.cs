// Stand-in for Stan's Assets Android Native plugin in-app billing: setup succeeds, nothing is owned, purchases come back unpaid.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// The billing client. Setup, purchase and consume answer at once; product details answer on the next frame
/// (the game subscribes to that event only after asking).
/// </summary>
public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>
{
    // Google Play billing response codes.
    public const int BILLING_RESPONSE_RESULT_OK = 0;
    public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
    public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

    public static event Action<BillingResult> ActionBillingSetupFinished;
    public static event Action<BillingResult> ActionRetrieveProducsFinished;
    public static event Action<BillingResult> ActionProductPurchased;
    public static event Action<BillingResult> ActionProductConsumed;

    /// <summary>
    /// Decides whether a purchase of the SKU is paid. Null (the default) means every purchase comes back unpaid;
    /// only tests set it.
    /// </summary>
    public static Func<string, bool> PurchaseHandler;

    static AndroidInAppPurchaseManager()
    {
        Engine.Resetting += () => ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = ActionProductConsumed = null;
    }

    private readonly AndroidInventory inventory = new AndroidInventory();
    private bool productDetailsRequested;

    public static AndroidInAppPurchaseManager Client
    {
        get { return Instance; }
    }

    public AndroidInventory Inventory
    {
        get { return inventory; }
    }

    public void Connect()
    {
        Raise(ActionBillingSetupFinished, new BillingResult(BILLING_RESPONSE_RESULT_OK, "Setup successful.", null));
    }

    public void RetrieveProducDetails()
    {
        productDetailsRequested = true;
    }

    void Update()
    {
        if (productDetailsRequested)
        {
            productDetailsRequested = false;
            Raise(ActionRetrieveProducsFinished, new BillingResult(BILLING_RESPONSE_RESULT_OK, "Inventory refresh done.", null));
        }
    }

    public void Purchase(string SKU)
    {
        GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
        purchase.SKU = SKU;
        if (PurchaseHandler != null && PurchaseHandler(SKU))
        {
            inventory.Purchases.Add(purchase);
            Raise(ActionProductPurchased, new BillingResult(BILLING_RESPONSE_RESULT_OK, "Purchase successful.", purchase));
        }
        else
        {
            Raise(ActionProductPurchased, new BillingResult(BILLING_RESPONSE_RESULT_USER_CANCELED, "Purchase not paid: no store is available.", purchase));
        }
    }

    public void Consume(string SKU)
    {
        GooglePurchaseTemplate owned = inventory.Purchases.Find(p => p.SKU == SKU);
        if (owned != null)
        {
            inventory.Purchases.Remove(owned);
            Raise(ActionProductConsumed, new BillingResult(BILLING_RESPONSE_RESULT_OK, "Consume successful.", owned));
        }
        else
        {
            GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
            purchase.SKU = SKU;
            Raise(ActionProductConsumed, new BillingResult(BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, "Item not owned.", purchase));
        }
    }

    private static void Raise(Action<BillingResult> handlers, BillingResult result)
    {
        if (handlers != null)
        {
            handlers(result);
        }
    }
}

/// <summary>The store's answer: products on sale and purchases owned (none, unless a test's purchase succeeded).</summary>
public class AndroidInventory
{
    public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();

    public bool IsProductPurchased(string SKU)
    {
        return Purchases.Exists(p => p.SKU == SKU);
    }
}

public class GoogleProductTemplate
{
    public string SKU = "";
    public string Title = "";
    public string Description = "";
    public string LocalizedPrice = "";
    public string OriginalJson = "";
}

public class GooglePurchaseTemplate
{
    public string SKU = "";
}

public class BillingResult
{
    public int Response;
    public string Message;
    public GooglePurchaseTemplate Purchase;

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }

    public bool IsSuccess
    {
        get { return Response == AndroidInAppPurchaseManager.BILLING_RESPONSE_RESULT_OK; }
    }
}
