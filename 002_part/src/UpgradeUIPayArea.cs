/*
 * Serializable group of price widgets that UpgradeUI shows, hides and fills.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeUIPayArea  {

    public GameObject rlContent;
    public UILabel labPrice;
    public UISprite spCurrency;
}
