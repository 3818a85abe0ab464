/*
 * Runs the rowing game's HUD and popup panels: a static registry of consumable props with cooldown
 * overlays, a pet-skill button with cooldown and a tiered purchase flow, a tutorial overlay, a
 * gift-pack panel with payment callbacks and a countdown, heart and star rows, and the help and
 * redeem-code panels. PropItem and UISkillManager own no timer; their Update methods only advance
 * when a caller passes each frame's elapsed time. The guide and the skill button drive each other
 * through GameRunUI.instance: GuidUI.Show(true) puts the skill manager into guide mode, and the
 * next UseSkill restores normal time and hides the guide. Purchases start asynchronous payments
 * whose callbacks grant items and then close or reset the UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.Linq;
using Security;

/// <summary>
/// Keeps each registered prop twice: in a dictionary keyed by PropType for UseProp, and in an
/// ordered list for per-frame updates and resets. Both collections hold the same PropItem objects.
/// </summary>
public class PropManger
{
    private static Dictionary<PropType, PropItem> propItems = new Dictionary<PropType,PropItem>();
    public static List<PropItem> items = new List<PropItem>();
    /// <summary>
    /// Must run before props are registered again, because AddPropItem uses Dictionary.Add, which
    /// throws on a duplicate PropType.
    /// </summary>
    public static void Clear()
    {
        propItems.Clear();
        items.Clear();
    }
    /// <summary>
    /// The dictionary insert comes first, so a duplicate type throws before the list is touched and
    /// the two collections stay in step.
    /// </summary>
    public static void AddPropItem(PropItem item)
    {
        propItems.Add(item.type, item);
        items.Add(item);
    }
    /// <summary>
    /// A type that was never registered is ignored silently.
    /// </summary>
    public static void UseProp(PropType type)
    {
        if (propItems.ContainsKey(type))
        {
            propItems[type].Use();
        }
    }
    /// <summary>
    /// Ends the cooldown of every entry whose itemId is RowingShield by zeroing timeRemain and
    /// calling Update(0). That takes the expired branch, which clears isCDing and empties the
    /// overlay.
    /// </summary>
    public static void DestroyShield()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].itemId == ItemID.RowingShield)
            {
                items[i].timeRemain = 0;
                items[i].Update(0);
            }
        }
    }
    public static void Reset()
    {
        // Each item's Reset also refreshes its count label from ItemManager.
        for (int i = 0, count = items.Count; i < count; i++)
        {
            items[i].Reset();
        }
    }
}


/// <summary>
/// Holds one prop button's cooldown state. spLogo.fillAmount doubles as the cooldown overlay,
/// showing the fraction of cooldown still left.
/// </summary>
public class PropItem
{
    /// <summary>
    /// Filled by reference from mInf.UseProp in Use, so it holds the base cooldown of the last
    /// successful use.
    /// </summary>
    public float cdTime;
    public float timeRemain;
    public bool isCDing = false;
    public PropType type;
    public ItemID itemId;
    public UISprite spLogo;
    public UILabel labPropNum;
    

    /// <summary>
    /// Subtracts the elapsed time and sets the overlay to timeRemain / cdTime. For example, cdTime
    /// 10 and timeRemain 4 give a fill of 0.4. It does not check isCDing; after expiry timeRemain
    /// simply goes further negative and the fill stays 0.
    /// </summary>
    public void Update(float timeDelay)
    {
        this.timeRemain -= timeDelay;
        if (timeRemain <= 0)
        {
            isCDing = false;
            spLogo.fillAmount = 0;
        }
        else
        { 
            spLogo.fillAmount = timeRemain / cdTime; 
        }
    }

    /// <summary>
    /// The branches are tried in order. In the invincible state nothing happens. A pending
    /// bIsFromPayBack flag is consumed and sends the player to purchase, even if items are owned.
    /// An owned item is used if mInf.UseProp accepts it. With no items the purchase flow opens. Use
    /// itself does not check isCDing.
    /// </summary>
    public void Use()
    {
        if (GameDataManager.getVali(G_DataType.INVINCIBLE) == 1)
        {
        }
        else if (null != GameRunUI.instance && GameRunUI.instance.bIsFromPayBack)
        {
            GameRunUI.instance.bIsFromPayBack = false;
            LogSender.SaveIntentPayInfo(PayReason.game_prop, (int)itemId, -1, 14, PayPos.NOME_PROP_CALL, "buy prop");
            LTUIInterface.instance.PayBuyProp(type);
        }
        else if (ItemManager.instance.GetItem(itemId).Count > 0)
        {
            if ( LTUIInterface.instance.mInf.UseProp(type, ref cdTime) )
            {
                // Runs only after mInf.UseProp succeeds, so a rejected use consumes no item and
                // starts no cooldown.
                ItemManager.instance.UseItem((int)type, 1);
                GameDataManager.addCostItem(itemId, 1);
                // Scales the cooldown by the rider's percentage value. For example, cdTime 10 and
                // a value of 20 give 10 * 120 / 100 = 12 seconds; a negative value shortens it.
                this.timeRemain = cdTime * (100 + RiderManager.getInstance().GetFuncValue()) / 100;
                isCDing = true;
                Refresh();
            }
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.game_prop, (int)itemId, -1, 14, PayPos.NOME_PROP_CALL, "buy prop");
            LTUIInterface.instance.PayBuyProp(type);
        }
    }

    public void Refresh()
    {
        labPropNum.text = ItemManager.instance.GetItem(itemId).Count.ToString();
    }

    /// <summary>
    /// Returns the button to idle: no cooldown, empty overlay, and a count label re-read from
    /// inventory.
    /// </summary>
    public void Reset()
    {
        spLogo.fillAmount = 0;
        isCDing = false;
        timeRemain = 0;
        Refresh();
    }
}


/// <summary>
/// Drives the pet-skill button. Init must run first, because Reset and the other members use the
/// sprites, the button and the finger it stores.
/// </summary>
public class UISkillManager
{
    public  bool isCDing = false;
    private Item skill;
    private int skillId;
    private PetAttribute petAttr;
    public float cdRemain;
    private float cdTime;
    private bool isGuid = false;
    private UISprite spLogo;
    private UISprite spCDLogo;
    private GameObject rlLock;
    private bool isSkillUseable;
    private UIButton button;
    private LTAnimation skillAnima;
    public UISprite spFinger;
    private bool isGetAnyPet;


    /// <summary>
    /// skillAnima is fetched only outside boss mode, so StartAnima and StopAnima do nothing in boss
    /// mode. Init ends with Reset(-1) to load the current pet's skill.
    /// </summary>
    public void Init(UIButton btnSkill, UISprite spLogo, UISprite spCDLogo,UISprite spFinger, GameObject rlLock)
    {
        this.spLogo = spLogo;
        this.spCDLogo = spCDLogo;
        this.rlLock = rlLock;
        button = btnSkill;
        this.spFinger = spFinger;
        spFinger.gameObject.SetActive(false);
        if (GameModel.BossModel != LTUIInterface.instance.gameModel)
            skillAnima = button.GetComponent<LTAnimation>();
        button.gameObject.SetActive(GameModel.BossModel != LTUIInterface.instance.gameModel);
        Reset(-1);
    }

    public void ShowButton()
    {
        button.gameObject.SetActive(GameModel.BossModel != LTUIInterface.instance.gameModel);
    }

    public void SetPet(int petId)
    {
        Reset(petId);
    }

    public void InitIsGuid()
    {
        isGuid = false;
    }
    /// <summary>
    /// isGuid is set before calling Reset(petId), because that overload skips loading pet
    /// attributes and the skill sprite while in guide mode. The previously loaded skill is kept.
    /// </summary>
    public void Reset(bool isGuid, int petId)
    {
        this.isGuid = isGuid;
        spFinger.gameObject.SetActive(isGuid);
        Reset(petId);
        if (isGuid)
        {
            spFinger.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A negative petId means "read the current war pet from saved data". An explicit id sets
    /// isSetPetId, which makes the skill count as usable whatever the owned count. Ids of 31 or
    /// more are reduced by 31; for example, 33 becomes 2.
    /// </summary>
    public void Reset(int petId = -1)
    {
        bool isSetPetId = false;
        if (petId < 0)
        {
            petId = GameDataManager.getVali(G_DataType.CURWAR_PETID);
        }
        else
        {
            isSetPetId = true;
        }
        if (petId >= 31)
            petId -= 31;
        isGetAnyPet = PetManager.SharedPetManager().IsGetAnyPet();
        // If the pet id is still negative outside guide mode while the player owns some pet, the
        // button is hidden. The method then returns without touching the skill or cooldown state.
        if (petId < 0 && !isGuid && isGetAnyPet)
        {
            button.gameObject.SetActive(false);
            return;
        }
        button.gameObject.SetActive(GameModel.BossModel != LTUIInterface.instance.gameModel);
        if (!isGuid)
        {
            // Falls back to the attributes stored under id 31 when no pet is owned or the id is
            // negative. The skill item is then resolved through mInf.getSkillItemId.
            if (!isGetAnyPet || petId < 0)
            {
                petAttr = PetManager.SharedPetManager().GetPetAttribute(31);
            }
            else
            {
                petAttr = PetManager.SharedPetManager().GetPetAttribute(petId);
            }
            skillId = petAttr.m_Config.m_SkillId;
            skill = ItemManager.instance.GetItem(LTUIInterface.instance.mInf.getSkillItemId(skillId));
            spLogo.spriteName = skill.spriteName;
        }
        cdRemain = 0;
        spCDLogo.fillAmount = 0;
        // The skill counts as usable when its count is positive, or the id was passed explicitly,
        // or IsTestPet is set. For example, count 0 with petId -1 and no test pet is not usable,
        // so the animation starts. This flag only picks the animation; UseSkill does not read it.
        isSkillUseable = !((skill.Count <= 0) && !isSetPetId) || LTUIInterface.instance.IsTestPet;
        if (isSkillUseable)
            StopAnima();
        else
            StartAnima();
    }

    /// <summary>
    /// Counts the cooldown down by the passed frame time. For example, cdTime 8 and cdRemain 2 give
    /// a fill of 0.25. At or below zero it clamps to 0 and ends the cooldown.
    /// </summary>
    public void Update(float deltaTime)
    {
        if ( this.isCDing )
        {
            this.cdRemain = this.cdRemain - deltaTime;
            if (this.cdRemain > 0)
            {
                this.spCDLogo.fillAmount = this.cdRemain / this.cdTime;
            }
            else
            {
                this.cdRemain = 0;
                this.spCDLogo.fillAmount = 0;
                this.isCDing = false;
            }   
        }
    }

    public void StartAnima()
    {
        if (skillAnima != null)
        {
            skillAnima.startIntro(false);
        }
    }

    /// <summary>
    /// Zeroes the button's local rotation even when no animation component exists, so the button
    /// always comes to rest unrotated.
    /// </summary>
    public void StopAnima()
    {
        this.button.transform.localEulerAngles = Vector3.zero;
        if (skillAnima != null)
        {
            this.skillAnima.stop();
        }
    }

    /// <summary>
    /// Acts only while the game is running and not invincible. In guide mode it restores
    /// Time.timeScale to 1, clears the guide's slow flag, and hides the finger and overlay;
    /// GuidUI.Show(false) also moves the guide to its next message. It then goes on to use the
    /// skill. With no pet owned it pauses and shows the result tip instead.
    /// </summary>
    public void UseSkill()
    {
        if (LTUIInterface.instance.IsGameRunState() && GameDataManager.getVali(G_DataType.INVINCIBLE) != 1)
        {
            if (isGuid)
            {
                UnityEngine.Time.timeScale = 1;
                GameRunUI.instance.mGuidUI.isTimeSlow = false;
                spFinger.gameObject.SetActive(false);
                GameRunUI.instance.mGuidUI.Show(false);
            }
            else if (!isGetAnyPet)
            {
                GameRunUI.instance.OnClickPause();
                LevelModelResultTipUI.Show(true, 1, 0, 31, "大头儿子好喜欢这个宠物！");
                return;
            }
            if (isCDing)
            {
                UIManager.instance.showAlertTip("技能正在冷却中！");
                return;
            }
            if (null == skill)
            {
                UIManager.instance.showAlertTip("请先召唤宠物，\n再使用相关技能！");
                return;
            }
            else
            {
                // mInf.UseSkill gets the skill level and writes the cooldown length into cdTime by
                // reference. The overlay starts full and Update drains it.
                bool bResult = LTUIInterface.instance.mInf.UseSkill(skillId, skill.Level, ref cdTime);
                if ( bResult )
                {
                    GameDataManager.addCostItem((ItemID)skill.itemId, 1);
                    spCDLogo.fillAmount = 1;
                    
                    cdRemain = cdTime;
                    isCDing = true;
                }
                else
                {
                    UIManager.instance.showAlertTip("技能暂时不可用！");
                }
            }
        }
    }

    public void StopUseSkill()
    {

    }

    /// <summary>
    /// Passes force = true, so a money-priced skill is granted at once instead of starting a new
    /// payment.
    /// </summary>
    public void OnBuySkillResult(bool result)
    {
        OnBuySkill(result, true);
    }

    public void OnBuySkill(bool result)
    {
        OnBuySkill(result, false);
    }

    /// <summary>
    /// Tries the payment tiers in order: fragments, then coins (preferred when both coin and
    /// diamond prices are set) or diamonds, then real money. A false result resumes the game
    /// without buying. A successful buy grants one skill item, reloads the current pet with
    /// Reset(), and uses the skill straight away.
    /// </summary>
    public void OnBuySkill(bool result, bool force)
    {
        bool buyResult = false;
        PayConfigItem payItem = PayConfigManager.getPayConfig(skill.price);
        if (result)
        {
            LogSender.SaveIntentPayInfo(PayReason.game_prop, skill.itemId, 1, -1, PayPos.NOME_PROP_CALL, "buy skill");
            if (payItem.buyInFragmentId > 0 && payItem.priceInFragment > 0)
            {
                MusicManager.instance.PlayBGM();
                if (ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
                {
                    buyResult = true;
                }
            }

            if (!buyResult)
            {
                // priceId stays 0 when neither a coin nor a diamond price is set, which skips the
                // currency deduction below.
                ItemID priceId = 0; int priceNum = 0;
                if ( payItem.priceInCoin > 0 )
                {
                    priceId = ItemID.Coin;
                    priceNum = payItem.priceInCoin;
                }
                else if ( payItem.priceInDiamond > 0 )
                {
                    priceId = ItemID.Diamond;
                    priceNum = payItem.priceInDiamond;
                }
                if ( priceId > 0 )
                {
                    if (ItemManager.instance.UseItem(priceId, priceNum))
                    {
                        buyResult = true;
                    }
                }

                if (!buyResult)
                {
                    // Without force, a money price starts an external purchase of the skill item.
                    // buyResult stays false, so nothing is granted on this path.
                    if (payItem.priceInMoney > 0)
                    {
                        if (force)
                        {
                            buyResult = true;
                        }
                        else
                        {
                            PaymentManager.instance.StartBuyItem(150, (ItemID)skill.itemId, 1);
                        }
                    }
                    else
                    {
                        // When no money price is set, this starts a purchase of the chosen
                        // currency in the quantity priceInLess.
                        PaymentManager.instance.StartBuyItem(150, priceId, payItem.priceInLess);
                    }
                }
            }

            if ( buyResult )
            {
                MusicManager.instance.PlayBGM();
                Debug.Log("Use skill start");
                LTUIInterface.instance.ReverseGameState();
                Debug.Log("Use skill end");
                // The item is added before Reset so the count is positive. Reset then marks the
                // skill usable and stops the animation, and UseSkill finds the skill ready.
                ItemManager.instance.AddItem(skill.itemId, 1);
                Reset();
                UseSkill();
                Debug.Log("Use skill finish");
            }
        }
        else
        {
            LTUIInterface.instance.mInf.ResumeGame();
        }
    }
}

public class ClickItemManager
{
    /// <summary>
    /// A shared static list with no logic of its own; any code can add to it or read it.
    /// </summary>
    public static List<ClickItem> clickItems = new List<ClickItem>();
}


/// <summary>
/// Serializable, so Unity can store its fields on the component that holds it and set them in the
/// inspector.
/// </summary>
[Serializable]
public class GuidUI
{
    public GameObject rlContent;
    public string[] ShowMessage;
    public UILabel labMsg;
    public float startTime;
    private bool HasGuid=false;
    private int countOfShowTime = 0;

    public void InitShowCount()
    {
        countOfShowTime = 0;
    }

    public void InitHasGuid()
    {
        HasGuid = false;
    }

    /// <summary>
    /// Picks the message by how many times the guide has been closed, clamped to the last entry.
    /// With 3 messages and a count of 5 it shows index 2. ShowMessage must hold at least one entry,
    /// because the fallback reads index Length - 1.
    /// </summary>
    public void Show(bool show)
    {
        if (countOfShowTime < ShowMessage.Length)
        {
            labMsg.text = ShowMessage[countOfShowTime];
        }
        else
        {
            labMsg.text = ShowMessage[ShowMessage.Length-1];
        }

        // Only closing increments the counter, so each finished showing moves the next one on by
        // one message.
        if (!show)
        {
            countOfShowTime++;
        }

        rlContent.SetActive(show);
        // Showing puts the skill manager into guide mode with pet 0, raises isTimeSlow, and
        // records the start time in seconds since level load. UseSkill later clears the flag.
        if (show)
        {
            GameRunUI.instance.mUISkillManager.Reset(true, 0);
            isTimeSlow = true;
            startTime = Time.timeSinceLevelLoad;
        }
    }
    public bool isTimeSlow = false;
}

/// <summary>
/// A gift-pack popup whose last Awake sets the static instance. showByType sets which sub-panel and
/// buttons are visible and plays a scale-in. OnBuyGif starts a payment by tag, and LackOfPetResult
/// grants the rewards when the payment reports success.
/// </summary>
public class GifUI : MonoBehaviour
{
    public const string Name = "GifPanel";
    public const string NameV = "GifPanelV";
    public static GifUI instance;

    public GameObject panelMom;
    public GameObject panelDad;
    public GameObject panelPet;

    public GameObject panelDay;

    public GameObject panelRwd;

    private LibaoType libaoType;

    public TweenScale scaleMove;

    public GameObject btnCloseUp;
    public GameObject btnCloseDown;

    public GameObject LayerForReward;

    public GameObject layerForOther;

    public GameObject objLingQu;
    public GameObject objGouMai;

    public UILabel labelDayValue;

    public UILabel labelTimeCnt;

    public GameObject BkgTimeCnt;

    private bool bShowLibao;

    private long aimSeconds;

    private long curSeconds;

    private int nDayValue;

    private int nRwdValue;

    public delegate void GifUICallBack();

    private GifUICallBack callBack;

    private void Awake()
    {
        instance = this;
    }

    private bool isAutoShow = false;

    /// <summary>
    /// Disables the role screen's breathing button while the panel is open; OnClose and a
    /// successful purchase turn it back on. isAuto == 1 marks an automatic showing, which picks the
    /// auto supervisor event on purchase. nValue is shown for the day pack and stored for the
    /// reward pack.
    /// </summary>
    public void showByType(LibaoType eType, GifUICallBack callback = null, int nValue = 0, int prevPrice = 0, int currPrice = 0, float delayTime = 0, int isAuto = 0)
    {
        if (null != RolesUI.instance)
        {
            RolesUI.instance.setBtnBreathe(false);
        }

        callBack = callback;

        libaoType = eType;

        isAutoShow = (1 == isAuto);

        LayerForReward.gameObject.SetActive(LibaoType.rwdLibao == eType);
        // layerForOther reads the reward layer's state just set above, so exactly one of the two
        // layers is active.
        layerForOther.gameObject.SetActive(!LayerForReward.active);

        objLingQu.gameObject.SetActive(LibaoType.dayLibao == eType);
        // The buy button appears on the non-reward layer only when the claim button is hidden,
        // which means for the dad, mom and pet packs.
        objGouMai.gameObject.SetActive(layerForOther.active && !objLingQu.active);

        panelDad.transform.FindChild("titleLabel").gameObject.SetActive(GameSrvCtl.is_1_5_open() && eType == LibaoType.dadLibao);
        panelMom.transform.FindChild("titleLabel").gameObject.SetActive(GameSrvCtl.is_1_5_open() && eType == LibaoType.mumLibao);
        panelPet.transform.FindChild("titleLabel").gameObject.SetActive(GameSrvCtl.is_1_5_open() && eType == LibaoType.petLibao);

        panelDad.SetActive(LibaoType.dadLibao == eType);
        panelMom.SetActive(LibaoType.mumLibao == eType);
        panelPet.SetActive(LibaoType.petLibao == eType);
        panelDay.SetActive(LibaoType.dayLibao == eType);
        panelRwd.SetActive(LibaoType.rwdLibao == eType);

        // The upper close button is for the dad, mom and pet packs, and the lower one is for the
        // reward pack only. The day pack gets neither, so it closes through its claim button.
        btnCloseUp.SetActive((LibaoType.dayLibao != eType) && (LibaoType.rwdLibao != eType));
        btnCloseDown.SetActive(LibaoType.rwdLibao == eType);

        if (LibaoType.dayLibao == eType)
        {
            this.nDayValue = nValue;

            this.labelDayValue.text = ("" + nValue);
        }
        else if (LibaoType.rwdLibao == eType)
        {
            nRwdValue = nValue;

            ShowGifBoxBtnAndCDTime ();
        }
       
        // Scale starts at zero so the panel stays invisible until the tween runs. The coroutine is
        // started by name with delayTime as its argument.
        this.transform.localScale = Vector3.zero;
        StartCoroutine("PlayAnim", delayTime);
    }

    /// <summary>
    /// Waits only for a positive delay, then restarts the scale tween from its first frame.
    /// </summary>
    IEnumerator PlayAnim(float fDelayTime)
    {
        if (fDelayTime > 0)
        {
            yield return new WaitForSeconds(fDelayTime);
        }
        scaleMove.ResetToBeginning();
        scaleMove.PlayForward();
    }

    /// <summary>
    /// DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole seconds. On
    /// an empty saved string the target becomes now plus 48 * 60 * 60 = 172800 seconds and is
    /// persisted; otherwise the stored value is parsed with long.Parse, which throws on non-numeric
    /// text.
    /// </summary>
    private void ShowGifBoxBtnAndCDTime()
    {
        String saveStr = MsgSaveManager.getString(MsgSaveTag.sDateOfEnterGameFirst);

        curSeconds = DateTime.Now.Ticks / 10000000;

        if ("" == saveStr)
        {
            aimSeconds = curSeconds + 48*60*60;

            MsgSaveManager.save(MsgSaveTag.sDateOfEnterGameFirst, "" + (aimSeconds));
        }
        else
        {
            aimSeconds = long.Parse(saveStr);
        }

        // The countdown and its background appear only while the reward pack is unbought, and the
        // label only before the target time.
        bShowLibao = (0 == MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao));

        this.BkgTimeCnt.gameObject.SetActive(bShowLibao);

        if (bShowLibao && curSeconds < aimSeconds)
        {
            this.labelTimeCnt.gameObject.SetActive(true);
            StartCoroutine("ShowCountdown");
        }
        else
        {
            this.labelTimeCnt.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loops every half second for as long as the component runs its coroutines. It splits the
    /// remaining seconds into two-digit seconds and minutes, with hours unbounded. For example,
    /// 3725 seconds shows as 01 hours, 02 minutes, 05 seconds. Once the target passes it hides both
    /// objects and clears bShowLibao, so later passes only wait.
    /// </summary>
    IEnumerator ShowCountdown()
    {
        while (true)
        {
            if (bShowLibao)
            {
                curSeconds = DateTime.Now.Ticks / 10000000;

                if (curSeconds < aimSeconds)
                {
                    String strTime = "";
                    long seconds = aimSeconds - curSeconds;

                    strTime = ((seconds % 60) < 10) ? "0" + (seconds % 60) + "秒" : "" + (seconds % 60) + "秒";
                    seconds = seconds / 60;

                    // 分
                    strTime = (((seconds % 60) < 10) ? "0" + (seconds % 60) : "" + (seconds % 60)) + "分" + strTime;
                    seconds = seconds / 60;

                    // 时
                    strTime = ((seconds) < 10 ? "0" + (seconds) : "" + (seconds)) + "时" + strTime;

                    this.labelTimeCnt.text = strTime;
                }
                else
                {
                    this.BkgTimeCnt.gameObject.SetActive(false);
                    this.labelTimeCnt.gameObject.SetActive(false);

                    bShowLibao = false;
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
        if (null != RolesUI.instance)
        {
            RolesUI.instance.setBtnBreathe(true);
        }
    }

    /// <summary>
    /// The dad, mom, pet and reward packs each send a supervisor event (auto or direct, from
    /// isAutoShow), log a pay intent, and start a tagged payment answered by LackOfPetResult. The
    /// day pack involves no payment: it hides the panel and claims the login reward.
    /// </summary>
    public void OnBuyGif()
    {
        Debug.Log("---------- buy dadLibao --------------");

        if (LibaoType.dadLibao == libaoType)
        {
            Debug.Log("---------- OnBuyGif --------------");
            GameSrvCtl.DoSuperViseBtn(isAutoShow ? SuperVisor.SC_Auto_DadGiftPack : SuperVisor.SC_D_DadGiftPack);
            LogSender.SaveIntentPayInfo(PayReason.game_prop, 0, -1, -1, PayPos.GIF_PANEL, "dad_gift");
            PaymentManager.instance.StartPayByTag(-1, "dadgift", 1, LackOfPetResult);
        }
        else if (LibaoType.mumLibao == libaoType)
        {
            Debug.Log("---------- buy mumLibao --------------");
            GameSrvCtl.DoSuperViseBtn(isAutoShow ? SuperVisor.SC_Auto_MomGiftPack : SuperVisor.SC_D_MomGiftPack);
            LogSender.SaveIntentPayInfo(PayReason.game_prop, 0, -1, -1, PayPos.GIF_PANEL, "mom_gift");
            PaymentManager.instance.StartPayByTag(-1, "mumgift", 1, LackOfPetResult);
        }
        else if (LibaoType.petLibao == libaoType)
        {
            Debug.Log("---------- buy petLibao --------------");
            GameSrvCtl.DoSuperViseBtn(isAutoShow ? SuperVisor.SC_Auto_MulFriPack : SuperVisor.SC_D_MulFriPack);
            LogSender.SaveIntentPayInfo(PayReason.game_prop, 0, -1, -1, PayPos.GIF_PANEL, "pet_gift");
            PaymentManager.instance.StartPayByTag(-1, "petgift", 1, LackOfPetResult);
        }
        else if (LibaoType.dayLibao == libaoType)
        {
            UIManager.instance.HidePanel(Name);
            LoadingGameUI.getLoginRwd();
        }
        else if (LibaoType.rwdLibao == libaoType)
        {
            Debug.Log("---------- buy petLibao --------------");
            GameSrvCtl.DoSuperViseBtn(SuperVisor.SC_D_RwdLvlPack);
            LogSender.SaveIntentPayInfo(PayReason.game_prop, 0, -1, -1, PayPos.GIF_PANEL, "pet_gift");
            PaymentManager.instance.StartPayByTag(-1, "rwdgift", 1, LackOfPetResult);
        }
    }

    /// <summary>
    /// cid and num are ignored. A failed payment does nothing, so the panel stays open. On success
    /// the caller's callback runs first, then the reward sound and the grants for the current type,
    /// and finally the panel closes.
    /// </summary>
    private void LackOfPetResult(bool isPayOK, int cid, int num)
    {
        Debug.Log("---------- buy libao rsp --------------");

        if (isPayOK)
        {
            if (null != callBack)    callBack();

            MusicManager.instance.PlayRspReward();

            if (LibaoType.dadLibao == libaoType)
            {
                ItemManager.instance.AddItem(ItemID.Role_Rich, 1);
                ItemManager.instance.AddItem(ItemID.RowingShield, 5);
                ItemManager.instance.AddItem(ItemID.Prop_Lantern, 5);
                ItemManager.instance.AddItem(ItemID.Coin, 5000);

                // Besides the items, this saves the flag for the third role and unlocks the rich
                // role, and refreshes the pack button on the reward screen if that screen exists.
                MsgSaveManager.save(MsgSaveTag.bHasRole3, 1);
                if (null != RewardUI.instance)
                {
                    RewardUI.instance.updateBtnLibaoStatus();
                }

                LTUIInterface.instance.UnlockRole((int)ItemID.Role_Rich, true);
            }
            else if (LibaoType.mumLibao == libaoType)
            {
                if (0 == MsgSaveManager.getInt(MsgSaveTag.bHasBoughtMumLibao))
                {
                    MsgSaveManager.save(MsgSaveTag.bHasBoughtMumLibao, 1);
                }

                ItemManager.instance.AddItem(ItemID.Prop_Lantern, 20);
                ItemManager.instance.AddItem(ItemID.RowingShield, 20);
                ItemManager.instance.AddItem(ItemID.Coin, 10000);
                ItemManager.instance.AddItem(ItemID.Diamond, 122);
            }
            else if (LibaoType.petLibao == libaoType)
            {
                ItemManager.instance.AddItem(ItemID.Pet_Normal, 1);
                ItemManager.instance.AddItem(ItemID.Pet_Quick, 1);
                ItemManager.instance.AddItem(ItemID.Pet_Big, 1);
                ItemManager.instance.AddItem(ItemID.Pet_Fire, 1);
                ItemManager.instance.AddItem(ItemID.Pet_NewGirl, 1);
                ItemManager.instance.AddItem(ItemID.Coin, 1);

                // Saves the owned-pet count as 5 to match the five pets just granted.
                MsgSaveManager.save(MsgSaveTag.nPetOwnNum, 5);
                if (null != RewardUI.instance)
                {
                    RewardUI.instance.updateBtnLibaoStatus();
                }
            }
            else if (LibaoType.dayLibao == libaoType)
            {
                ItemManager.instance.AddItem(ItemID.Prop_Lantern, 2);
                ItemManager.instance.AddItem(ItemID.RowingShield, 2);
                ItemManager.instance.AddItem(ItemID.Coin, 3888);
                ItemManager.instance.AddItem(ItemID.Diamond, 10);
                
            }
            else if (LibaoType.rwdLibao == libaoType)
            {
                if (0 == MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao))
                {
                    MsgSaveManager.save(MsgSaveTag.bHasBoughtRwdLibao, 1);
                }

                // Tells the roles and game-over panels, found by their clone names, to clear their
                // gift button and countdown and to disable score rewards.
                if (null != GameObject.Find("RolesPanel(Clone)"))
                    GameObject.Find("RolesPanel(Clone)").SendMessage("ClearGifBtnAndCDTime");

                if (null != GameObject.Find("GameOverPanel(Clone)"))
                    GameObject.Find("GameOverPanel(Clone)").SendMessage("setBtnScoreRewardInValid");

                ItemManager.instance.AddItem(ItemID.Prop_Lantern, 1);
                ItemManager.instance.AddItem(ItemID.RowingShield, 1);
                ItemManager.instance.AddItem(ItemID.Coin, 1888);
                ItemManager.instance.AddItem(ItemID.Diamond, 10);
            }

            UIManager.instance.HidePanel(Name);
            if (null != RolesUI.instance)
            {
                RolesUI.instance.setBtnBreathe(true);
            }
        }
    }
}

/*graphic part*/
public class Hearts : MonoBehaviour
{
    /// <summary>
    /// Reactivates the whole hierarchy first, so hearts hidden by HideAll show again. Every child
    /// must be named heart1 to heartN, or FindChild returns null and GetComponent fails. With life
    /// 2 and three children, heart1 and heart2 are full and heart3 is empty.
    /// </summary>
    private void UpdateHearts(int life)
    {
        this.gameObject.SetActiveRecursively(true);
        for (int j = 0; j < this.transform.childCount; j++)
        {
            Transform heart = this.transform.FindChild("heart" + (j + 1));
            heart.GetComponent<UISprite>().spriteName = j < life ? "xr_manxin" : "xr_kongxin";
            heart.GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    /// <summary>
    /// Deactivates each child recursively but leaves this object itself active.
    /// </summary>
    private void HideAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Works like UpdateHearts with start1 to startN names. It activates only this object, so
    /// children hidden by HideAll stay inactive.
    /// </summary>
    private void UpdateStarts(int life)
    {
        this.gameObject.SetActive(true);
        for (int j = 0; j < this.transform.childCount; j++)
        {
            Transform start = this.transform.FindChild("start" + (j + 1));
            start.GetComponent<UISprite>().spriteName = j < life ? "sj_shixing" : "sj_kongxing";
            start.GetComponent<UISprite>().MakePixelPerfect();
        }     
    }
}

public class HelpUI : MonoBehaviour
{

    public UILabel help;

    /// <summary>
    /// Reloads the help text from the payment SDK on every enable, not only on the first opening.
    /// </summary>
    void OnEnable()
    {
        help.text = PaymentManager.instance.paymentSdk.getHelp();
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel("HelpPanel");
    }
}


public class InputCodeUI : MonoBehaviour
{

    public UILabel inputText;

    void OnEnable()
    {
        // Clears the field on each enable so every opening starts blank.
        inputText.text = "";
    }

    void Update()
    {
    }

    /// <summary>
    /// A non-empty code is passed to getCDKeyData and the panel closes at once, without waiting for
    /// the result. An empty field shows an alert and keeps the panel open.
    /// </summary>
    void OnSure()
    {
        Debug.Log(inputText.text);
        if (inputText.text != null && inputText.text.Length > 0)
        {
            string str = inputText.text;
            AldeniaManager.instance.aldeniaSDK.getCDKeyData(str);
            OnClose();
        }
        else
        {
            UIManager.instance.showAlertTip("请输入兑换码！");
        }
    }

    void OnClose()
    {
        UIManager.instance.HidePanel("InputCodeView");
    }
}
