/*
 * Holds the shop's items and bonuses built from the Shop Info resource, the selected item, and the
 * currency score. Choosing an item the player does not own goes through SuggestPurchase, which
 * broadcasts either a purchase suggestion or the shortfall. Purchase(PurchasableItem) then spends
 * the cost, marks the item owned and selects it. Status arrays for the UI and for saving are
 * rebuilt on every read. Each successful score change broadcasts SCORE_CHANGED, and in-app buys go
 * to the InAppManager created in Initialize.
 */
using UnityEngine;

using TORRORIX.InApp;
using TORRORIX.UI;

public class ShopManager : Singleton<ShopManager>
{
    public PurchasableItem[] items;
    public PurchasableItem[] bonuses;

    /// <summary>
    /// Must not be null, because ItemsStatus and ItemsData compare every item's ID against it.
    /// </summary>
    public PurchasableItem selected;
    private int _score;

    private InAppManager inAppManager;

    public int Score
    {
        get { return _score; }
    }

    public ShopUIStatus[] ItemsStatus
    {
        get
        {
            var uiStatuses = new ShopUIStatus[items.Length];

            for (int i = 0; i < uiStatuses.Length; i++)
            {
                uiStatuses[i] = new ShopUIStatus();
                uiStatuses[i].ID = items[i].data.ID;
                // An entry counts as locked exactly when it has not been purchased.
                uiStatuses[i].locked = !items[i].purchased;
                uiStatuses[i].selected = uiStatuses[i].ID == selected.data.ID;
            }

            return uiStatuses;
        }
    }

    public SavePurchasableItem[] ItemsData
    {
        get
        {
            // Same shape as ItemsStatus, but it stores purchased directly for saving instead of
            // the inverted locked flag.
            var itemsData = new SavePurchasableItem[items.Length];

            for (int i = 0; i < itemsData.Length; i++)
            {
                itemsData[i] = new SavePurchasableItem();
                itemsData[i].ID = items[i].data.ID;
                itemsData[i].purchased = items[i].purchased;
                itemsData[i].selected = itemsData[i].ID == selected.data.ID;
            }

            return itemsData;
        }
    }

    public InAppManager GetInAppManager
    {
        get { return inAppManager; }
    }

    public InAppStatus[] InAppStatus
    {
        get
        {
            // Four entries in a fixed order. GetController stays null until store initialization
            // succeeds, so reading this any earlier throws.
            var iapsStatus = new InAppStatus[4];
            iapsStatus[0] = new InAppStatus();
            iapsStatus[0].ID = inAppManager.tusk5000.ID;
            iapsStatus[0].localizedCost = inAppManager.GetController.products.WithID(iapsStatus[0].ID).metadata.localizedPriceString;

            iapsStatus[1] = new InAppStatus();
            iapsStatus[1].ID = inAppManager.tusk15000.ID;
            iapsStatus[1].localizedCost = inAppManager.GetController.products.WithID(iapsStatus[1].ID).metadata.localizedPriceString;

            iapsStatus[2] = new InAppStatus();
            iapsStatus[2].ID = inAppManager.tusk30000.ID;
            iapsStatus[2].localizedCost = inAppManager.GetController.products.WithID(iapsStatus[2].ID).metadata.localizedPriceString;

            iapsStatus[3] = new InAppStatus();
            iapsStatus[3].ID = inAppManager.removeAd.ID;
            iapsStatus[3].localizedCost = inAppManager.GetController.products.WithID(iapsStatus[3].ID).metadata.localizedPriceString;

            return iapsStatus;
        }
    }

    public int SelectedIndex
    {
        // Returns -1 if selected is not one of the items.
        get { return System.Array.IndexOf(items, selected); }
    }

    protected override void Initialize()
    {
        inAppManager = new InAppManager();

        var shopInfo = Resources.Load("Shop/Shop Info") as ShopInfo;

        // Items keep the order of Shop Info, and all of them start unowned.
        items = new PurchasableItem[shopInfo.items.Length];

        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new PurchasableItem();
            items[i].data = shopInfo.items[i];
            items[i].purchased = false;
        }

        // The first item stands selected until saved data names another.
        selected = items[0];

        bonuses = new PurchasableItem[shopInfo.bonuses.Length];

        for (int i = 0; i < bonuses.Length; i++)
        {
            bonuses[i] = new PurchasableItem();
            bonuses[i].data = shopInfo.bonuses[i];
            bonuses[i].purchased = false;
        }
    }

    public override void Reset()
    {
        
    }

    public PurchasableItem GetItem(string itemID)
    {
        // Returns null for an unknown ID, and Select, Purchase and UpdateData use the result
        // without checking it.
        return System.Array.Find(items, x => x.data.ID == itemID);
    }

    public void Purchase(string itemID)
    {
        PurchasableItem target = GetItem(itemID);

        if (target.purchased)
            return;
    }

    public void Select(string itemID)
    {
        Select(GetItem(itemID));
    }

    /// <summary>
    /// Picking the selected item again does nothing. An owned item becomes selected, and an unowned
    /// one only triggers a suggestion while the selection stays as it was.
    /// </summary>
    public void Select(PurchasableItem item)
    {
        if (item == selected)
            return;

        if (item.purchased)
        {
            selected = item;
        }
        else
        {
            SuggestPurchase(item);
        }
    }

    private void SuggestPurchase(PurchasableItem item)
    {
        // For example, a score of 300 and a cost of 500 give -200, which broadcasts
        // MONEY_NOT_ENOUGH with 200.
        var rem = _score - item.data.cost;

        if (rem >= 0)
        {
            Messenger<PurchasableItem>.Broadcast(Events.SUGGEST_PURCHASE, item);
        }
        else
        {
            Messenger<int>.Broadcast(Events.MONEY_NOT_ENOUGH, -rem);
        }
    }

    public void Purchase(PurchasableItem item)
    {
        // Once the item is marked purchased, the Select call below makes it the selected item.
        SubstractScore(item.data.cost);

        item.purchased = true;

        Select(item);
    }

    public void PurchaseMoney(int amount)
    {
        AddScore(amount);
    }

    public void PurchaseInApp(string inAppId)
    {
        inAppManager.BuyProductID(inAppId);
    }

    public bool AddScore(int amount, bool checkNegativity = true)
    {
        return ChangeScore(amount, checkNegativity);
    }

    public bool SubstractScore(int amount, bool checkNegativity = true)
    {
        return ChangeScore(-amount, checkNegativity);
    }

    private bool ChangeScore(int amount, bool checkNegativity)
    {
        // With the check on, a change that would go negative is refused: 100 plus -150 returns
        // false, and the score and broadcast are untouched.
        if (checkNegativity)
        {
            if ((_score + amount) < 0)
                return false;

            _score += amount;

            Messenger.Broadcast(Events.SCORE_CHANGED);

            return true;
        }

        _score += amount;
        // Without the check the score is floored at zero: 100 minus 150 gives -50, and the clamp
        // raises it to 0.
        _score = Mathf.Clamp(_score, 0, _score);
        Messenger.Broadcast(Events.SCORE_CHANGED);
        return true;
    }

    public void UpdateData(SavePurchasableItem[] savePurchasableItems, int score)
    {
        // Each saved ID must exist in items, and items missing from the save keep their current
        // state. If several entries are flagged selected, the last one wins, and if none are, the
        // selection is unchanged.
        for (int i = 0; i < savePurchasableItems.Length; i++)
        {
            var item = GetItem(savePurchasableItems[i].ID);
            item.purchased = savePurchasableItems[i].purchased;

            if (savePurchasableItems[i].selected)
                selected = item;
        }

        _score = score;
    }
}
