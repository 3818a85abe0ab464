/*
 * Shows the player's diamond and coin counts and forwards purchase clicks to
 * ModelLevelUIController's implementation. Labels are filled in Awake and again on each
 * ItemCountChangeEvent for either currency.
 */
using Bundles;
using UnityEngine;
using UnityEngine.UI;

public class UI_CurrencyPanel : MonoBehaviour 
{
    public UILabel diamondLabel;
    public UILabel goldLabel;
    void Awake()
    {
        RefreshCurrency();
        // Paired with the removal in OnDestroy so the dispatcher does not call a destroyed panel.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    public void OnClickPurchaseDiamond()
    {
        ModelLevelUIController.ModelLevelImpl.PurchaseDiamond();
    }

    public void OnClickPurchaseCoin()
    {
        ModelLevelUIController.ModelLevelImpl.PurchaseCoin();
    }

    void RefreshCurrency()
    {
        diamondLabel.text = ItemManager.instance.GetItem(ItemID.Currency_Diamond).Count.ToString();
        goldLabel.text = ItemManager.instance.GetItem(ItemID.Currency_Coin).Count.ToString();
    }

    public void OnItemCountChangeEvent(object sender, GameEvent evet)
    {
        // The cast throws for any event of another type.
        ItemCountChangeEvent ev = (ItemCountChangeEvent)evet;
        if (ev.itemId == ItemID.Currency_Coin || ev.itemId == ItemID.Currency_Diamond)
        {
            RefreshCurrency();
        }
        
    }
}
