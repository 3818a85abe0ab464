/*
 * Keeps the coin and diamond labels showing the counts held by ItemManager; Update refreshes them
 * every frame, and UpdateUserCurrencyLabel does the same once on demand. A label that is not
 * assigned is skipped.
 */
using JoySdkClient;
using UnityEngine;

public class UpdateUserCurrency : MonoBehaviour
{

    public UILabel labelCoin;
    public UILabel labelDiamond;

    public void UpdateUserCurrencyLabel()
    {
        if (null!=labelCoin)
        {
            labelCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count+"";
        }
        if (null != labelDiamond)
        {
            labelDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count + "";
        }

    }
    public void Update()
    {
        if (null != labelCoin)
        {
            labelCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count + "";
        }
        if (null != labelDiamond)
        {
            labelDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count + "";
        }

    }

}
