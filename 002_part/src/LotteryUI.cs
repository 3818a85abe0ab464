/*
 * Runs a prize wheel of 36-degree slots, ten per turn. A spin is paid with a held lottery item or
 * the configured price. CalculateAward then draws a slot from the weights in probabilitys, and
 * Update spins the needle, speeding up and then easing off. AdjustNeedle turns the needle onto the
 * drawn slot, and GetAward credits the slot its angle falls in. The startRot and isAdjust flags
 * block new spins and closing while the wheel moves. Prizes come from DataController.lotteryItems
 * when present, otherwise from the built-in awards strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One configured prize: the item id, the count given and a weight that initData copies into
/// probabilitys.
/// </summary>
[System.Serializable]
public class LotteryItem
{
    public int itemId;
    public int nums;
    public float rate;
}

public class LotteryUI : MonoBehaviour
{
    public GameObject needle;
    public GameObject awardBlock;
    public GameObject[] awardObjects;
    public UILabel    awardInfo;
    public Transform targetPos;
    public UILabel coinLabel;
    public UILabel labPrice;
    public UISprite spLogo;
    public static LotteryUI instance;
    Item mLottery;
    PayConfigItem mPayConfig;

    /// <summary>
    /// Each entry is "itemId-count", split on '-' by initData, so "2-500" gives 500 of item 2.
    /// Entry i is the slot at 36 * i degrees.
    /// </summary>
    string[] awards = new string[] { 20 + "-1", 3 + "-1", 21 + "-1", 2 + "-500", 1 + "-20", 2 + "-5000",  51 + "-1", 52 + "-1" , 53 +"-1", 56+"-1" };
    List<LotteryItem> rewardItems = new List<LotteryItem>(); 
    Item[] awardItems;
    /// <summary>
    /// Weights in percent, indexed like awards; they total 100, matching the 0–99 draw in
    /// CalculateAward. A weight of 0 makes that slot impossible to draw.
    /// </summary>
    float[] probabilitys = new float[] { 5, 5, 7, 30, 0, 5, 12, 12, 12, 12 };
    float speed = 5;
    float rotTime = 0;
    int rot = 0;
    int targetAward;
    bool startRot = false;
    bool isAdjust = false;

    void Awake()
    {
        instance = this;
        if (DataController.lotteryItems != null && DataController.lotteryItems.Count > 0)
        {
            this.rewardItems = DataController.lotteryItems;
        }
        mLottery = ItemManager.instance.GetItem(ItemID.Lottery);
        mPayConfig = PayConfigManager.getPayConfig(mLottery.price);
        // The label prefers a coin price, then a diamond price, and otherwise shows the money
        // price with no currency icon.
        if (mPayConfig.priceInCoin > 0)
        {
            spLogo.gameObject.SetActive(true);
            spLogo.spriteName = ItemManager.instance.GetItem(ItemID.Coin).spriteName;
            spLogo.MakePixelPerfect();
            labPrice.text = mPayConfig.priceInCoin.ToString();
        
        }
        else if (mPayConfig.priceInDiamond > 0)
        {
            spLogo.gameObject.SetActive(true);
            spLogo.spriteName = ItemManager.instance.GetItem(ItemID.Diamond).spriteName;
            spLogo.MakePixelPerfect();
            labPrice.text = mPayConfig.priceInDiamond.ToString();
        }
        else
        {
            spLogo.gameObject.SetActive(false);
            labPrice.text = mPayConfig.priceInMoney.ToString();
        }
    }

    void Start()
    {
        initData();
        awardInfo.transform.localPosition = Vector3.zero;
    }

    void OnEnable()
    {
        float[] configProportios = ServerData.lotteryProperties;
        // Server weights replace the current ones only when their count matches; otherwise the
        // current array stays.
        if (configProportios != null && configProportios.Length == probabilitys.Length)
        {
            probabilitys = configProportios;
        }
        startRot = false;
        Flush();
    }

    void Update()
    {
        Flush();
        if (startRot)
        {
            rotTime += Time.deltaTime;
            // For the first 0.5 s the speed is 25·sin(t), about 12 degrees per frame at 0.5 s.
            // After that it is 25·cos(t/2 − 0.5), which starts near 24 and drops below 5 at about
            // t = 3.74 s, when AdjustNeedle takes over. Speeds are degrees per frame, so the angle
            // covered depends on frame rate.
            if (rotTime > 0.5f)
            {
                speed = 25 * Mathf.Cos(Mathf.Min(rotTime * 0.5f - 0.5f, Mathf.PI * 0.5f));
                if (speed < 5)
                {
                    EndRotate();
                    StartCoroutine("AdjustNeedle");
                }

            }
            else
            {
                speed = 25 * Mathf.Sin(Mathf.Min(Mathf.PI * 0.5f, rotTime));
            }

            needle.transform.RotateAround(needle.transform.position, needle.transform.forward, -speed);
            // Snaps the highlight to the nearest slot: z = 50 gives (50 + 18) / 36 = 1, so 36
            // degrees.
            awardBlock.transform.localRotation = Quaternion.Euler(0, 0, (int)((needle.transform.localRotation.eulerAngles.z + 18) / 36) * 36);
        }
    }

    IEnumerator AdjustNeedle()
    {
        isAdjust = true;
        float startRotation = needle.transform.localRotation.eulerAngles.z;
        // CalculateAward returns one past the drawn slot, hence the −1. The offset of −10 to 9
        // degrees stays within the slot's ±18-degree band, so GetAward reads back the same slot;
        // slot 3 aims at 98–117 degrees.
        float targetRotation = (targetAward - 1) * 36 + Random.Range(-10, 10);
        float speed = Mathf.Abs(needle.transform.localRotation.eulerAngles.z - targetRotation) / 5;

        // Each frame turns by a fifth of the remaining gap, clamped to 1–5 degrees, until within 1
        // degree. The % 360 lets a target of −36 be met by z near 324.
        while (Mathf.Abs(needle.transform.localRotation.eulerAngles.z - targetRotation) % 360 > 1)
        {
            speed = Mathf.Abs(needle.transform.localRotation.eulerAngles.z - targetRotation) % 360 / 5;
            needle.transform.RotateAround(needle.transform.position, needle.transform.forward, -Mathf.Clamp(speed, 1, 5));
            awardBlock.transform.localRotation = Quaternion.Euler(0, 0, (int)((needle.transform.localRotation.eulerAngles.z + 18) / 36) * 36);
            yield return 1;
        }
        isAdjust = false;
        // Ends Rotate, which otherwise keeps waiting for both flags to clear.
        StopCoroutine("Rotate");
        GetAward();
        yield return 0;
    }

    public void OnStart()
    {
        // The intent is logged on every press, even when a spin is already running and nothing is
        // charged.
        LogSender.SaveIntentPayInfo(PayReason.USE, ItemID.Lottery, -1, -1, PayPos.LotteryUI, "");
        if (!startRot && !isAdjust)
        {
            // A held lottery item is spent first, so a price is charged only when none is left.
            if (ItemManager.instance.UseItem(ItemID.Lottery, 1))
            {
                StartLottery();
                UIManager.instance.showAlertTip("免费抽奖");
            }
            else if(tryCostPrice())
            {              
                StartLottery();               
            }
            Flush();
        }
       
    }
    private bool tryCostPrice()
    {
        
        // Fragments are tried first; if there are too few, the coin or diamond price applies. When
        // the currency is short, a purchase is started through PaymentManager and false is
        // returned, so no spin starts.
        if (mPayConfig.buyInFragmentId > 0)
        {
            if (ItemManager.instance.UseItem(mPayConfig.buyInFragmentId, mPayConfig.priceInFragment))
            {
                return true;
            }
        }
        if (mPayConfig.priceInCoin > 0)
        {
            if (ItemManager.instance.UseItem(ItemID.Coin, mPayConfig.priceInCoin))
            {
                SDKManager.instance.sdkInstance.buy("幸运大转盘", 1, "金币", mPayConfig.priceInCoin);
                return true;
            }
            else
            {
                PaymentManager.instance.StartBuyItem(130, ItemID.Coin, mPayConfig.priceInLess);
                return false;
            }
        }
        else if (mPayConfig.priceInDiamond > 0)
        {
            if (ItemManager.instance.UseItem(ItemID.Diamond, mPayConfig.priceInDiamond))
            {
                SDKManager.instance.sdkInstance.buy("幸运大转盘", 1, "钻石", mPayConfig.priceInDiamond);
                return true;
            }
            else
            {
                PaymentManager.instance.StartBuyItem(130, ItemID.Diamond, mPayConfig.priceInLess);
                return false;
            }
        }
        else 
        {
            PaymentManager.instance.StartBuyItem(130, ItemID.Lottery, 1);
            return false;
        }
    }

    void StartLottery()
    {
        CalculateAward();
        StartCoroutine("Rotate");
    }

    IEnumerator Rotate()
    {
        rotTime = 0;
        startRot = true;

        while (startRot || isAdjust)
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return 0;
    }

    void EndRotate()
    {
        startRot = false;
    }

    void initData()
    {
        if (rewardItems != null && rewardItems.Count > 0)
        {
            int rewardCount = rewardItems.Count;
            // Needs awardObjects and probabilitys to hold at least as many entries as rewardItems.
            awardItems = new Item[rewardCount];
            for (int i = 0; i < rewardCount; i++)
            {
                LotteryItem reward = rewardItems[i];
                probabilitys[i] = reward.rate;
                Item item = ItemManager.instance.CloneItem(reward.itemId, reward.nums);
                awardItems[i] = item;
                UILabel nums = awardObjects[i].transform.Find("Label").GetComponent<UILabel>();
                nums.text = "X" + item.Count;
                UISprite icon = awardObjects[i].transform.Find("Sprite").GetComponent<UISprite>();
                icon.spriteName = item.spriteName;
            }
        }
        else
        {
            awardItems = new Item[awards.Length];
            rewardItems = new List<LotteryItem>();
            for (int i = 0; i < awards.Length; i++)
            {
                string[] awardParts = awards[i].Split('-');
                // The item is cloned with count 0, and then the count from the string is set.
                Item awardItem = ItemManager.instance.CloneItem(int.Parse(awardParts[0]), 0);
                awardItem.Count = int.Parse(awardParts[1]);
                awardItems[i] = awardItem;
       
                UILabel nums = awardObjects[i].transform.Find("Label").GetComponent<UILabel>();
                nums.text = "X" + awardItem.Count;
       
                UISprite icon = awardObjects[i].transform.Find("Sprite").GetComponent<UISprite>();
                icon.spriteName = awardItem.spriteName;
            }
        }
    }

    void Flush()
    {
        coinLabel.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
        
    }

    void GetAward()
    {
        // The prize comes from the final needle angle, not from targetAward. % Length wraps an
        // angle near 360, such as 350 → 10, back to slot 0.
        int index = (int)((needle.transform.localRotation.eulerAngles.z + 18) / 36);
        index %= awardItems.Length;
        Item item = awardItems[index];
        UIManager.instance.showAlertTip("恭喜您获得" + item.name + "X" + item.Count);
        ItemManager.instance.AddItem(item.itemId, item.Count);
        AldeniaManager.instance.logSender.SendCollectInfo(item, 10);
    }

    void CalculateAward()
    {
        // The loop breaks at the first i whose preceding weights sum to at least target. With
        // default weights and target 40, the sums are 5, 10, 17, 47, so i = 4, which is slot 3.
        // Target 0 gives i = 0, aimed at −36 degrees, so with ten slots it lands on slot 9. A
        // target above the weights' total leaves i = Length, which is also the last slot.
        int target = UnityEngine.Random.Range(0, 100);
        float percentage = 0;
        int i = 0;
        for (i = 0; i < probabilitys.Length; i++)
        {
            if (target <= percentage)
            {
                break;
            }
            percentage += probabilitys[i];
        }
        targetAward = i;
    }

    void OnClose()
    {
        // Close requests are ignored while the needle spins or settles.
        if (!startRot && !isAdjust)
        {
            UIManager.instance.HidePanel("LotteryPanel");
        }
    }
    void OnShowShop() {
        UIManager.instance.ShowPanel(PanelNames.StorePanel);
    
    }
}
