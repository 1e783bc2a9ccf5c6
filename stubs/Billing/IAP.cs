// Stand-in for the store plug-in's cross-platform IAP class, written for this project. Billing is
// not rebuilt: the store answers on a later frame, through GoogleIABManager, and every purchase is
// answered not paid unless a test has set the store to pay.
using System;
using System.Collections.Generic;

public class IAPProduct
{
    public string productId;
}

public static class IAP
{
    /// <summary>
    /// Keeps nothing and checks nothing.
    /// </summary>
    public static void init(string androidPublicKey)
    {
    }

    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        List<IAPProduct> products = new List<IAPProduct>();
        foreach (string sku in androidSkus)
        {
            IAPProduct product = new IAPProduct();
            product.productId = sku;
            products.Add(product);
        }
        GoogleIABManager.Answer(() => completionHandler(products));
    }

    public static void purchaseNonconsumableProduct(string productId, Action<bool> completionHandler)
    {
        GoogleIABManager.Answer(() => completionHandler(GoogleIABManager.answerPaid));
    }
}
