using UnityEngine;

/// <summary>
/// In-app purchases, on the same object as DebugEngine. It asks the store for prices and buys
/// through it; when the store answers paid, it unlocks what was bought through DebugEngine (a hero
/// by its iapType, the full game) or thanks for a consumable, and tells the UI. A hero's product id
/// is its iapType.
/// </summary>
public class PurchaserIAP : MonoBehaviour
{
    private const string PRODUCT_FULL_GAME = "unlock_full_game";
    private const string PRODUCT_CONSUMABLE_PREFIX = "support_";

    public string GetPriceStringForNonConsumable(string iapType)
    {
        return StoreStandIn.GetPriceString(iapType);
    }

    public string GetPriceStringForGameUnlock()
    {
        return StoreStandIn.GetPriceString(PRODUCT_FULL_GAME);
    }

    public string GetIAPConsumablePrice(int consumableNum)
    {
        return StoreStandIn.GetPriceString(PRODUCT_CONSUMABLE_PREFIX + consumableNum);
    }

    /// <summary>
    /// True when the store answered paid.
    /// </summary>
    public bool BuyIAPNonConsumable(string iapType)
    {
        return Buy(iapType);
    }

    public void BuyFullGame()
    {
        Buy(PRODUCT_FULL_GAME);
    }

    public void BuyConsumable(int consumableNum)
    {
        Buy(PRODUCT_CONSUMABLE_PREFIX + consumableNum);
    }

    /// <summary>
    /// Unlocks again whatever the store gives back; consumables are used up and never restored.
    /// </summary>
    public void RestorePurchases()
    {
        foreach (string productId in StoreStandIn.RestorePurchases())
        {
            if (!productId.StartsWith(PRODUCT_CONSUMABLE_PREFIX))
            {
                OnPurchased(productId);
            }
        }
    }

    private bool Buy(string productId)
    {
        Context.Me.EventManager.SendEvent(EventId.IAPPurchaseInProgress, true);

        bool paid = StoreStandIn.Purchase(productId);
        if (paid)
        {
            OnPurchased(productId);
        }
        else
        {
            Debug.LogFormat("PurchaserIAP: Purchase of {0} not completed", productId);
        }

        Context.Me.EventManager.SendEvent(EventId.IAPPurchaseInProgress, false);
        return paid;
    }

    private void OnPurchased(string productId)
    {
        if (productId == PRODUCT_FULL_GAME)
        {
            DebugEngine.Instance.UnlockFreeVersion();
        }
        else if (productId.StartsWith(PRODUCT_CONSUMABLE_PREFIX))
        {
            Context.Me.EventManager.SendEvent(EventId.IAPConsumablePurchased, int.Parse(productId.Substring(PRODUCT_CONSUMABLE_PREFIX.Length)));
        }
        else
        {
            DebugEngine.Instance.UnlockIAPNonConsumable(productId);
        }

        Context.Me.EventManager.SendEvent(EventId.IAPPurchaseSuccess, productId);
    }
}
