// Stand-in for the app-store billing service that PurchaserIAP buys through (written from PurchaserIAP's calls).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store as PurchaserIAP sees it: a plain-string price per product, and an answer to each
/// purchase or restore. It answers unpaid unless a test's own call has set the product paid.
/// </summary>
public static class StoreStandIn
{
    private static readonly Dictionary<string, string> prices = new Dictionary<string, string>
    {
        { "unlock_full_game", "$2.99" },
        { "support_1", "$0.99" },
        { "support_2", "$2.99" },
        { "support_3", "$4.99" },
        { "support_4", "$9.99" },
    };

    // Any other product (the heroes) has this price.
    private const string DEFAULT_PRICE = "$1.99";

    private static readonly HashSet<string> paidProducts = new HashSet<string>();

    static StoreStandIn()
    {
        EnginePlayer.Resetting += () => paidProducts.Clear();
    }

    public static string GetPriceString(string productId)
    {
        string price;
        return prices.TryGetValue(productId, out price) ? price : DEFAULT_PRICE;
    }

    /// <summary>
    /// True only when the product was set paid by SetPaidForTest.
    /// </summary>
    public static bool Purchase(string productId)
    {
        return paidProducts.Contains(productId);
    }

    /// <summary>
    /// The products the store would give back on a restore: those set paid.
    /// </summary>
    public static List<string> RestorePurchases()
    {
        return new List<string>(paidProducts);
    }

    /// <summary>
    /// For tests only: makes the store answer paid (or, with false, unpaid again) for productId.
    /// </summary>
    public static void SetPaidForTest(string productId, bool paid = true)
    {
        if (paid)
        {
            paidProducts.Add(productId);
        }
        else
        {
            paidProducts.Remove(productId);
        }
    }
}
