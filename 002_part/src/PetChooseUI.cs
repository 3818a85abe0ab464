/*
 * Pet selection screen that shows one of five pets, indexed 0 to 4, in the start scene and lets
 * the player browse, buy, field, inspect or draw a pet. SetPetChoice loads the chosen pet's
 * attributes, item and pay config into shared fields that Refresh, CallPet and the button handlers
 * read, so it must run before any of them. Buying goes through CallPet, which spends fragments,
 * then coin or diamond, and otherwise starts a payment whose success callback calls CallPet again.
 * Item count and upgrade events keep the display current while the panel exists.
 */
using System;
using UnityEngine;

public class PetChooseUI : MonoBehaviour
{
    public const string Name = "PetChoosePanel";
    public static PetChooseUI instance;
    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 0);
        // ShowPanel must activate the panel first so Awake has set instance; calling ShowPage with
        // no argument is the only path that assigns pmr.
        instance.ShowPage();
    }

    public StartSceneCtrl sceneCtrl;
    private int petId = 0;
    public UISprite FeedBtnTextZH;
    public UISprite FeedBtnTextWY;
    public UISprite FeedBtnTextJS;
    public UISprite CallBtnTextZH;
    public UISprite CallBtnTextJS;
    public UILabel skillInfo;
    public UILabel buffInfo;
    public UILabel petName;
    public UILabel petLevel;

    public UISprite[] nodes;
    public GameObject payInfo;

    public GameObject petLotteryBtn;

    private PetManager pmr;
    private PetAttribute petAttribute;
    private Item petItem;
    private PayConfigItem payConfig;

    public GameObject handBtnLottery;
    public GameObject handBtnCallPet;

    public GameObject LayerAll;

    private Vector2 mouse = Vector2.zero;
    private Vector2 mouseUp = Vector2.up;
    private float angleValue = 0.6f;
    private float length = 20f;
    private bool activeT = false;
    
    private bool canBuy = true;    


    private void ShowPage(int petid = -1)
    {
        // With pet 0 owned the screen opens on a random pet (integer Range excludes 5, so 0 to 4);
        // otherwise it opens on pet 0.
        if (petid == -1)
        {
            pmr = PetManager.SharedPetManager();
            petItem = pmr.GetPetItem(0);
            petId = petItem.Count > 0 ? UnityEngine.Random.Range(0, 5) : 0;
        } else
        {
            petId = petid;
        }
        
        sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
        SetPetChoice(petId);
    }

    /// <summary>
    /// Id of the pet last created in the scene, so Refresh rebuilds the model only when the shown
    /// pet changes; -1 forces the first creation.
    /// </summary>
    private int prePetID = -1;

    private void Update()
    {
        // CheckPetUI sets this mark when it finishes; the layer and pet disabled in OnClickBuyPet
        // are re-enabled here, once per mark.
        if (CheckPetUI.isMarkable())
        {
            CheckPetUI.resetMarkable();
            setUIValid(true);
        }

        // Keys and swipes are ignored while another panel is on top of this one.
        if (UIManager.instance.GetTopPanel() != gameObject)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            OnClickPrev();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            OnClickNext();
        }
        int touchCount = Input.touchCount;
        // Lifting every finger clears the swipe anchor and re-arms detection for the next touch.
        if(touchCount == 0)
        {
            mouse = Vector2.zero;
            activeT = true;
        }
        else if(touchCount == 1 && activeT)
        {
			Debug.Log("TOUCH1111 : ");
            Touch touch = Input.GetTouch(0);
            if(mouse != Vector2.zero)
            {
                Vector2 cmouse = touch.position;
                // The dot of the up vector with the unit move is the cosine to vertical, and a
                // value between -0.6 and 0.6 means a mostly horizontal move. Example: anchor
                // (100,200), now (70,205), move (-30,5), cosine about 0.16, and 100-70=30 is at
                // least 20, so the next pet is shown.
                float angle = Vector2.Dot(mouseUp, (cmouse - mouse).normalized);
                if(angle > -angleValue && angle < angleValue)
                {
                    if (mouse.x - cmouse.x >= length)
                    {
                        Debug.Log("left!!!!!" + (mouse.x - cmouse.x));
                        OnClickNext();
                        // Clearing activeT limits each touch to one page change until all fingers
                        // lift.
                        activeT = false;
                    }
                    else if (cmouse.x - mouse.x >= length)
                    {
                        Debug.Log("right!!!!!" + (cmouse.x - mouse.x));
                        OnClickPrev();
                        activeT = false;
                    }
                }
            }
            else
            {
                // The first frame of a touch only records the anchor; Vector2.zero marks that none
                // is set yet.
                mouse = touch.position;
            }
        }
    }

    void OnEnable()
    {
        // 1:首抽提示。 2:引导买宠物 3 引导宠物抽奖
        int nMark = MsgSaveManager.getInt(MsgSaveTag.nPetChooseUIMark);
        // Marks advance across openings: OnClickCallPet turns 1 into 2, the next opening saves 3
        // but tests the local 2 so neither hand shows, the opening after that shows the lottery
        // hand, and OnClickPetLottery saves 4.
        if(nMark == 2)
            MsgSaveManager.save(MsgSaveTag.nPetChooseUIMark, 3);     // 不管买了宠物还是没买宠物 只显示一次

        handBtnCallPet.SetActive(1==nMark && ServerData.GetBoolParam(GameSrvCtl.strPetChooseUI_Buy, true) && !PetManager.SharedPetManager().isForMi);
        handBtnLottery.SetActive(3 == nMark && ServerData.GetBoolParam(GameSrvCtl.strPetChooseUI_Egg, true) && !PetManager.SharedPetManager().isForMi);
    }
    
    // 切换页面
    private void SetPetChoice(int petId)
    {
        MusicManager.instance.PlaySelectPet(petId);
        this.petId = petId;
        petAttribute = pmr.GetPetAttribute(petId);
        petItem = pmr.GetPetItem(petId);
        payConfig = PayConfigManager.getPayConfig(petAttribute.m_Config.payConfigId);
        // True when any of the coin, diamond or money prices is positive; with all three at zero,
        // Refresh leaves the Info1 price block untouched.
        canBuy = !(payConfig.priceInCoin <= 0 && payConfig.priceInDiamond <= 0) || payConfig.priceInMoney > 0;
        Refresh();
    }

    void Awake()
    {
        instance = this;
        // Both listeners are removed in OnDestroy with the same handlers, so events stop reaching
        // a destroyed panel.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCoutEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnPetUpgradeEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCoutEvent);
        GameEventDispatcher.removeListener("ItemUpgradeEvent",OnPetUpgradeEvent);
    }

    public void ShowTipGetReward()
    {
        string itemStr = "恭喜你获得了： \n" + "钻石x5" + "\n" + "吸铁石x5";
        TipTextUI.Show(itemStr, 1.5f, 1f, 0f);

    }

    public void ShowTipGetItem(string text)
    {
        TipTextUI.Show(text, 0.8f, 0.2f, 0);
    }


    public void OnUnlockPet()
    {
    }

    public void Refresh()
    {
        //      不更换宠物时，不再销毁它
        if (prePetID != petId)
            sceneCtrl.CreatePet(petId);
        else
            Debug.Log("dont create pet and id is " + petId);
        prePetID = petId;
        // The cooldown is read for the pet's current evolution level.
        skillInfo.text = "宠物技能:  " + petAttribute.GetSkillDescription() + " 冷却时间" + this.petAttribute.GetSkillCD(petAttribute.m_EvoLevel) + "秒\n";
        buffInfo.text = petItem.description;
        petLevel.text = "LV." + petItem.Level;

        // Owned pets hide the price and lottery button. Unowned ones show the pay info, with
        // button text variants chosen by GameSrvCtl.is3Special or isForMi.
        if (petItem.Count > 0)
        {
            FeedBtnTextWY.gameObject.SetActive(true);
            FeedBtnTextJS.gameObject.SetActive(false);
            FeedBtnTextZH.gameObject.SetActive(false);
            CallBtnTextJS.gameObject.SetActive(false);
            CallBtnTextZH.gameObject.SetActive(true);
            petLotteryBtn.SetActive(false);
            payInfo.SetActive(false);
        }
        else
        {
            payInfo.SetActive(true);
            petLotteryBtn.SetActive(true);
            FeedBtnTextWY.gameObject.SetActive(false);
            FeedBtnTextJS.gameObject.SetActive(GameSrvCtl.is3Special()||PetManager.SharedPetManager().isForMi);
            // Reads the active flag just set on the JS sprite, so exactly one of the two feed
            // texts is shown.
            FeedBtnTextZH.gameObject.SetActive(! FeedBtnTextJS.active);
            CallBtnTextJS.gameObject.SetActive(GameSrvCtl.is3Special() || PetManager.SharedPetManager().isForMi);
            CallBtnTextZH.gameObject.SetActive(!CallBtnTextJS.active);
            if (canBuy)
            {
                payInfo.transform.Find("Info2").gameObject.SetActive(false);
                payInfo.transform.Find("Info1").gameObject.SetActive(true);
                UISprite itemSprte = payInfo.transform.Find("Info1/icon").GetComponent<UISprite>();

                // The price is shown by priority: coin first, then diamond, then the real-money
                // price with no icon.
                if (payConfig.priceInCoin > 0)
                {
                    itemSprte.gameObject.SetActive(true);
                    itemSprte.spriteName = ItemManager.instance.GetItem(ItemID.Coin).spriteName;
                    payInfo.transform.Find("Info1/price").GetComponent<UILabel>().text = payConfig.priceInCoin + "";
                }
                else if (payConfig.priceInDiamond > 0)
                {
                    itemSprte.gameObject.SetActive(true);
                    itemSprte.spriteName = ItemManager.instance.GetItem(ItemID.Diamond).spriteName;
                    payInfo.transform.Find("Info1/price").GetComponent<UILabel>().text = payConfig.priceInDiamond + "";
                }else
                {
                    itemSprte.gameObject.SetActive(false);
                    payInfo.transform.Find("Info1/price").GetComponent<UILabel>().text = payConfig.priceInMoney + "元";
                }
            }

            // The fragment line Info2 ends up shown for every unowned pet, whatever canBuy is.
            payInfo.transform.Find("Info2").gameObject.SetActive(true);
            payInfo.transform.Find("Info2/icon").GetComponent<UISprite>().spriteName = ItemManager.instance.GetItem(payConfig.buyInFragmentId).spriteName;
        }

        int fragNums = ItemManager.instance.GetItem(payConfig.buyInFragmentId).Count;
        int lotteryFragNums = payConfig.priceInFragment;
        payInfo.transform.Find("Info2/price").GetComponent<UILabel>().text = fragNums + "/" + lotteryFragNums;

        // Enough fragments turn the lottery button on even for an owned pet: with 10 of 10 it
        // shows, while with 3 of 10 it keeps the state set above.
        if (fragNums >= lotteryFragNums)
        {
            petLotteryBtn.SetActive(true);
        }

        petName.text = petItem.name;
        for (int i = 0; i < nodes.Length; i++)
        {
            if (i == this.petId)
            {
                nodes[i].spriteName = "xr_lvdian";
            }
            else
            {
                // The current pet gets its own dot sprite; the other dots show whether each pet is
                // owned.
                nodes[i].spriteName = pmr.GetPetItem(i).Count > 0 ? "xr_huangdian" : "xr_huidian";
                Debug.Log(nodes[i].spriteName);
            }
        }
    }

    private void CallPet(Item pet, bool force = false)
    {
        // 出战调查点
        GameSrvCtl.DoSuperViseBtn(SuperVisor.GS_SUPERV_PET_ZHANGZHAN);
        PetConfig m_Config = this.petAttribute.m_Config;
        // Fragments are tried first; on success the pet is granted without touching coin or
        // diamond.
        if (ItemManager.instance.UseItem(payConfig.buyInFragmentId, payConfig.priceInFragment))
        {
            pmr.AddItem(pet.itemId, 1);
            // A false return from OpenEgg is treated as needing a download: the loading panel is
            // shown, and BuyPetResult hides it later.
            if (!PetRewardManager.SharedPetRewardManager().OpenEgg(this.petId, new PetRewardManager.OpenEggCallback(BuyPetResult)))
            {
                MusicManager.instance.PlayDownloadPet();
                UIManager.instance.ShowPanel(LoadingAllPetAssetUI.Name, 500);
            }
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.GETITEM, pet.itemId, 1, -1, PayPos.PetList, "");
            // An itemId of 0 means the config has no coin or diamond price.
            ItemID itemId = 0;
            int itemNums = 0;
            if (payConfig.priceInCoin > 0)
            {
                itemId = ItemID.Coin;
                itemNums = payConfig.priceInCoin;
            }
            else if(payConfig.priceInDiamond > 0)
            {
                itemId = ItemID.Diamond;
                itemNums = payConfig.priceInDiamond;
            }
            // force is set only after a real-money purchase of the pet, granting it without
            // charging its coin or diamond price.
            if (itemId > 0 || (force && itemId == 0))
            {
                if(force||ItemManager.instance.UseItem(itemId, itemNums)) 
                {
                    pmr.AddItem(pet.itemId, 1);
                    if (!PetRewardManager.SharedPetRewardManager().OpenEgg(petId, new PetRewardManager.OpenEggCallback(BuyPetResult)))
                    {
                        MusicManager.instance.PlayDownloadPet();
                        UIManager.instance.ShowPanel(LoadingAllPetAssetUI.Name, 500);
                    }
                    return;
                }
            }

            // Reached when there is no currency price or the spend failed; the success callbacks
            // call CallPet again, so a completed payment retries the whole sequence.
            if (payConfig.priceInMoney > 0)
            {
                PaymentManager.instance.StartBuyItem(-1, petId, 1, LackOfPetResult);
            }
            else
            {
                // Buys the missing currency in the amount priceInLess; after success, CallPet runs
                // without force and spends it.
                PaymentManager.instance.StartBuyItem(140, (int)itemId, payConfig.priceInLess, LackOfMoneyResult);
            }
        }
    }

    private void LackOfMoneyResult(bool isPayOK, int cid, int num)
    {
        if (isPayOK)
        {
            Item pet = pmr.GetPetItem(petId);
            // The retry runs only while the pet is still unowned, so an owned pet is not bought
            // again.
            if (pet.Count <= 0)
            {
                this.CallPet(pet);
            }
        }
    }

    private void LackOfPetResult(bool isPayOK, int cid, int num)
    {
        if (isPayOK)
        {
            Item pet = pmr.GetPetItem(petId);
            if (pet.Count <= 0)
            {
                this.CallPet(pet, true);
            }
        }
    }

    /// <summary>
    /// Completion callback for OpenEgg: it closes the loading panel, rebuilds the scene pet and the
    /// display, and counts the pet as owned in saved data.
    /// </summary>
    private void BuyPetResult()
    {
        UIManager.instance.HidePanel(LoadingAllPetAssetUI.Name, false);
        sceneCtrl.CreatePet(petId);
        Refresh();

        MsgSaveManager.save(MsgSaveTag.nPetOwnNum, MsgSaveManager.getInt(MsgSaveTag.nPetOwnNum) + 1);
        PlayerUtils.Save("hasBoughtPet", 1);
        Debug.Log("-----------has bought pet.");
    }

    private void DoNo()
    {
        UIManager.instance.ShowPanel(PetAtlasUI.Name, 0);
    }

    public void OnItemCoutEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent itemEvt = (ItemCountChangeEvent)evt;
        int itemid = (int)itemEvt.itemId;
        Item item = ItemManager.instance.GetItem(itemid);

        // sceneCtrl is only set by ShowPage, so events that arrive before the first Show are
        // ignored.
        if (item.tag == "fragment")
        {
            if (null != sceneCtrl)
            {
                Refresh();
            }
        }
        else if (item.tag == "pet")
        {
            if (null != sceneCtrl)
            {
                Refresh();

                // A pending exchange mark from OpenEggUI is consumed once and opens the exchange
                // result panel with this pet's item id.
                if (OpenEggUI.isExchangeMarkExist())
                {
                    OpenEggUI.clearExchangeMark();
                    PetExchangeOKUI.curPetID = itemid;
                    UIManager.instance.ShowPanel(PetExchangeOKUI.PanelName, 0);
                }
            }
        }
    }

	public void OnPetUpgradeEvent(object sender, GameEvent evt)
	{
        if (null == sceneCtrl)
        {
            return;
        }
		ItemUpgradeEvent itemEvt = (ItemUpgradeEvent)evt;
		int itemid = (int)itemEvt.itemId;
		Item item = ItemManager.instance.GetItem(itemid);
		
		if (item.tag == "pet")
		{
			Refresh();
		}
	}

    public void PlayPetEvolvedSound()
    {
        MusicManager.instance.PlayUpgradePet();
    }

    public void PlayPetLevelupSound()
    {
        MusicManager.instance.PlayRspReward();
    }
    public void RefreshPet()
    {
        sceneCtrl.CreatePet(petId);
        handBtnCallPet.active = false;
        Debug.Log("----------click call pet, set hand hide.");

    }

    public void setUIValid(bool state)
    {
        LayerAll.gameObject.SetActive(state);
        sceneCtrl.setPetValid(state);
    }

    #region 按钮响应
    void OnClose()
    {
        OnClickReturn();
    }

    public void OnClickReturn()
    {
        GameObject.Find("Start").SendMessage("LookXiaoxinFromPet");
        UIManager.instance.HidePanel(Name, false);
        // An m_OnBoatPetId of -1 means no pet is fielded, and pet 0 is restored in that case.
        int ownPetID = PetManager.SharedPetManager().m_OnBoatPetId == -1 ? 0 : PetManager.SharedPetManager().m_OnBoatPetId;
        if (ownPetID != petId)
        {
            // Recording the restored pet keeps the next Refresh from creating it again.
            prePetID = ownPetID;
            sceneCtrl.CreatePet(ownPetID);
        }

        RolesUI.Show(-1, 0, 0);
    }

    public void OnClickPrev()
    {
        // Wraps around: from 0 Prev gives 4, and any id outside 0 to 4 also maps to 4.
        int pet = (petId > 0 && petId <= 4) ? petId - 1 : 4;
        SetPetChoice(pet);
    }

    public void OnClickNext()
    {
        // Wraps around: from 4 Next gives 0, and any id outside 0 to 4 maps to 0.
        int pet = (petId >= 0 && petId < 4) ? petId + 1 : 0;
        SetPetChoice(pet);
    }

    public void OnClickShop()
    {
        UIManager.instance.ShowPanel("StorePanel", 0);
    }

    public void OnClickBuyPet()
    {
        Item pet = pmr.GetPetItem(petId);
        // Owned with a loaded model: the UI is hidden while CheckPetUI is open, and Update shows
        // it again when that panel sets its mark. Owned without a model: the model is fetched
        // through OpenEgg, which needs a network connection.
        if (pet.Count > 0)
        {
            if (PetModelManager.SharedPetModelManager().m_PetModels[petId] != null)
            {
                GameSrvCtl.DoSuperViseBtn(SuperVisor.GS_SUPERV_PET_JIANKANG);
                pmr.SetSelectedPetId(petId);
                setUIValid(false);
                UIManager.instance.ShowPanel(CheckPetUI.Name, 0);
            }
            else
            {
                if (!PaymentManager.instance.paymentSdk.isHaveInternet)
                    UIManager.instance.showAlertTip("网络未连接");
                else
                {
                    if (!PetRewardManager.SharedPetRewardManager().OpenEgg(this.petId, new PetRewardManager.OpenEggCallback(this.BuyPetResult)))
                    {
                        MusicManager.instance.PlayDownloadPet();
                        UIManager.instance.ShowPanel(LoadingAllPetAssetUI.Name, 500);
                    }
                }
            }
        }
        else
        {
            CallPet(pet);
        }
    }

    public void OnClickCallPet()
    {
        if (1 == MsgSaveManager.getInt(MsgSaveTag.nPetChooseUIMark))
        {
            handBtnCallPet.active = false;
            MsgSaveManager.save(MsgSaveTag.nPetChooseUIMark, 2);     // 不管买了宠物还是没买宠物 只显示一次
        }

        Item pet = pmr.GetPetItem(petId);
        Debug.Log("----------click call pet, set hand hide.");
        if (pet.Count > 0)
        {
            if (PetModelManager.SharedPetModelManager().m_PetModels[petId] != null)
            {
                // Fields the pet; OnClickReturn then finds it equal to the shown pet and keeps the
                // scene model.
                PetManager.SharedPetManager().m_OnBoatPetId = petId;
                OnClickReturn();
            }
            else
            {
                if (!PaymentManager.instance.paymentSdk.isHaveInternet)
                    UIManager.instance.showAlertTip("网络未连接");
                else
                {
                    if (!PetRewardManager.SharedPetRewardManager().OpenEgg(this.petId, new PetRewardManager.OpenEggCallback(this.BuyPetResult)))
                    {
                        MusicManager.instance.PlayDownloadPet();
                        UIManager.instance.ShowPanel(LoadingAllPetAssetUI.Name, 500);
                    }
                }
            }
        }
        else
        {
            CallPet(pet);
        }
    }
    public void OnClickPetLottery()
    {
        // 抽奖调查点
        GameSrvCtl.DoSuperViseBtn(SuperVisor.GS_SUPERV_PET_CHOUJIANG);

        if (3 == MsgSaveManager.getInt(MsgSaveTag.nPetChooseUIMark))
        {
            handBtnLottery.active = false;
            MsgSaveManager.save(MsgSaveTag.nPetChooseUIMark, 4);     // 不管买了宠物还是没买宠物 只显示一次
        }

        // Converts the 0 to 4 index to the egg's item id by adding ItemID.Xiaoguai; values already
        // at or above it pass through unchanged.
        int openEggPetId = this.petId < (int)ItemID.Xiaoguai ? this.petId + (int)ItemID.Xiaoguai : this.petId;
        OpenEggUI.Show(openEggPetId, 0, true);
        Debug.Log("----------click lottery, set hand hide.");
        handBtnLottery.active = false;
    }


    public void OnClickPetLotteryWithoutLogo(int newPetID)
    {
        // The egg's item id (31-35) is taken as its 0-4 index, so later refreshes and purchases act on that pet.
        petId = newPetID >= (int)ItemID.Xiaoguai ? newPetID - (int)ItemID.Xiaoguai : newPetID;
        int openEggPetId = this.petId < (int)ItemID.Xiaoguai ? this.petId + (int)ItemID.Xiaoguai : this.petId;
        OpenEggUI.Show(openEggPetId, 0, false);
    }

    public void OnClickPetAtlas()
    {
        UIManager.instance.ShowPanel(PetAtlasUI.Name, 0);
    }

    #endregion
}
