/*
 * Charges for the selected pet's next evolve level in coins if its pay config has a coin price,
 * else in diamonds. A successful spend evolves the pet, plays the upgrade sound and refreshes both
 * labels; a failed one starts a purchase of that currency.
 */
using UnityEngine;

// Evolves the selected pet (PetManager.SetSelectedPetId) one evolve level, for its price.
public class EvolveUI : MonoBehaviour
{
    /// <summary>
    /// Hides Component.name, so HidePanel in OnClose gets the panel's name, not the object's.
    /// </summary>
    public new const string name = "EvolvePanel";
    public UILabel evoLevel;
    public UILabel price;

    private PayConfigItem Price(PetAttribute pet)
    {
        return PayConfigManager.getPayConfig(pet.m_Config.evolvePayConfigId);
    }

    void Refresh()
    {
        PetAttribute pet = PetManager.SharedPetManager().GetPetAttribute(PetManager.SharedPetManager().m_SelectedPetId);
        PayConfigItem pay = Price(pet);
        evoLevel.text = "" + pet.m_EvoLevel;
        price.text = "" + (pay.priceInCoin > 0 ? pay.priceInCoin : pay.priceInDiamond);
    }

    public void OnClickEvolve()
    {
        PetManager pm = PetManager.SharedPetManager();
        PetAttribute pet = pm.GetPetAttribute(pm.m_SelectedPetId);
        // Level 5 is the cap: at or above it nothing is charged.
        if (pet.m_EvoLevel >= 5)
        {
            UIManager.instance.showAlertTip("已进化到最高级");
            return;
        }
        PayConfigItem pay = Price(pet);
        // The coin price wins when above zero: coin 0 and diamond 30 charges 30 diamonds.
        ItemID currency = pay.priceInCoin > 0 ? ItemID.Coin : ItemID.Diamond;
        if (ItemManager.instance.UseItem(currency, pay.priceInCoin > 0 ? pay.priceInCoin : pay.priceInDiamond))
        {
            pm.Evolve(pm.m_SelectedPetId);
            MusicManager.instance.PlayUpgradePet();
            Refresh();
        }
        else
        {
            PaymentManager.instance.StartBuyItem(-1, currency, pay.priceInLess);
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(name, false);
    }
}
