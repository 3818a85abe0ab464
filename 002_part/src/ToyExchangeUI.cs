/*
 * Shows a panel listing how many of four card items the player owns, with optional per-round
 * counts. The static show opens the panel and, if an instance has awoken, fills the labels.
 * Passing withoutAdd as false adds the round counts and the extra layers, and hides the exchange
 * button. The exchange button opens a page through the SDK.
 */
using UnityEngine;
using ItemManger;

public class ToyExchangeUI : MonoBehaviour
{
    private static ToyExchangeUI Instance;

    /// <summary>
    /// Read in parallel with vecToyCardOwn and vecToyCardAdd, so those arrays may have at most four
    /// entries.
    /// </summary>
    private int[] vecID = { 201, 202, 203, 204 };

    public UILabel[] vecToyCardOwn;
    public UILabel[] vecToyCardAdd;
    public UIButton BtnExchange;

    public GameObject layerTipMsgUp;
    public GameObject layerTipMsgTel;
    public GameObject layerWithAdd;

    void Awake()
    {
        Instance = this;
    }
	void OnEnable ()
    {
	}

    public static void show(bool withoutAdd = true)
    {
        UIManager.instance.ShowPanel("ToyExchangePanel");
        
        // Instance is set in Awake; while it is null, the panel opens without its labels being
        // filled.
        if (null != ToyExchangeUI.Instance)
        {
            bool isCM = AldeniaManager.instance.aldeniaSDK.IsCM();
            for (int i=0;i<ToyExchangeUI.Instance.vecToyCardOwn.Length;i++ )
            {
                ToyExchangeUI.Instance.vecToyCardOwn[i].text = ItemManager.instance.GetItem(ToyExchangeUI.Instance.vecID[i]).Count + "张";
                // With withoutAdd true, the round label is left empty.
                ToyExchangeUI.Instance.vecToyCardAdd[i].text = withoutAdd?"":"本局:"+GameRunUI.instance.getCardNumByID(ToyExchangeUI.Instance.vecID[i])+"张";
       
            }
            ToyExchangeUI.Instance.layerTipMsgTel.gameObject.SetActive(isCM);
            ToyExchangeUI.Instance.layerTipMsgUp.gameObject.SetActive(!withoutAdd);
            ToyExchangeUI.Instance.layerWithAdd.gameObject.SetActive(!withoutAdd);
            // The button shows only when IsCM is false and withoutAdd is true.
            ToyExchangeUI.Instance.BtnExchange.gameObject.SetActive(isCM ? false : withoutAdd);
        }
    }
    public void OnClickExchange()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("","exchange");

    }
    public void OnClickClose()
    {
        UIManager.instance.HidePanel("ToyExchangePanel");
    }
    private void OnClose()
    {
        UIManager.instance.HidePanel("ToyExchangePanel");
    }
}
