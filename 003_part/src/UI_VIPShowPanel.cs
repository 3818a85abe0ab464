/*
 * Shows one VIP level at a time. Flush(level) picks which claim, buy and price widgets are visible
 * and lays out the level buttons: the owned level on the left and the next level on the right, or
 * a single button once the top level is owned. UpdateUI then fills the reward and attribute grids
 * from VipManager. Level-button clicks call back into Flush, while the claim and buy buttons reach
 * VipManager.getDailyReward or the purchase panel. nowShowLevel and isFocusNext carry the shown
 * level between calls. The purchase panel also sets isShowButtonEffect and showTweenNow before it
 * calls Flush.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_VIPShowPanel : MonoBehaviour
{

    public const string Name = "VIPShowPanel";
    private static UI_VIPShowPanel _instance;

    public GameObject Reward_Item_Prefab;  						//礼品prefab
    public GameObject Show_Attrs_Prefab;						//属性显示prefab

    public Transform FinalLevelPanel;							//最后等级界面
    public Transform NormalLevelPanel;							//通常界面
    public Transform LeftBackPanel;								//正面向左
    public Transform RightBackPanel;							//反向右

    public UISprite ADSprite;	                                //VIP价格图片

    public Transform leftButton;								//左侧按钮
    public Transform rightButton;								//右侧按钮

    public UIGrid dailyRewardGrid;								//每日奖励Grid
    public UIGrid vipAttributeGrid;								//页面Grid

    /// <summary>
    /// This public field is never read below; UpdateUI uses its own local of the same name.
    /// </summary>
    public VIPPanelShowMessage message;							//当前选择等级的信息

    /// <summary>
    /// Holds the exact local positions of the left and right level buttons, which OnClickVIPLabel
    /// compares to tell which one was clicked.
    /// </summary>
    private Vector3[] buttonPosition;							//vip按钮的位置
    /// <summary>
    /// True when the shown level is not the owned one; OnClickBuyVIP then buys the shown level
    /// itself.
    /// </summary>
    private bool isFocusNext;

    public bool isShowButtonEffect;
    public bool showTweenNow;

    public GameObject BtnLingquM;								//面板右侧领取按钮
    public GameObject spriteM_GM;								//面板右侧贵宾图片
    public GameObject spriteM_LQ;								//面板右侧领取图片
    public GameObject BtnLingquL;								//面板右侧领取按钮
    public GameObject BtnGoumaiR;								//面板右侧购买按钮
    public GameObject labelVIPPriceM;							//面板右侧vip价格
    public GameObject labelVIPPriceR;							//面板右侧vip价格

    private int nowShowLevel;									//面板中当前展示VIP等级

    public static UI_VIPShowPanel instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        buttonPosition = new Vector3[2];
        // These must equal the buttons' real localPosition values exactly, because OnClickVIPLabel
        // uses == on Vector3.
        buttonPosition[0] = new Vector3(-135f, 345f, 0);					//默认第1个按钮在左侧
        buttonPosition[1] = new Vector3(145f, 330f, 0);						//默认第2个按钮在右侧
        isShowButtonEffect = true;
    }
    private void OnEnable()
    {
        // Each time the panel opens, the delayed reward claim is off until OnBuyResult turns it on
        // again.
        showTweenNow = false;
    }

    public bool is3Special()
    {
        return AldeniaManager.instance.aldeniaSDK.IsCM() || AldeniaManager.instance.aldeniaSDK.IsCMMM() || AldeniaManager.instance.aldeniaSDK.IsCX() || AldeniaManager.instance.aldeniaSDK.IsCU();
    }
    private bool is_1_5_open()
    {
        return true;
    }

    public void Flush(int level)
    {
        // Level 0 means no VIP, and it is shown as level 1 because getVIPShowMessage has no entry
        // for 0.
        nowShowLevel = level == 0 ? 1 : level;
        int VIPLevel = VipManager.instance.getVipLevel();
        // For example, owning level 0 gives nowShowLevel 1, so isFocusNext is true and the buy
        // button targets level 1.
        isFocusNext = !(nowShowLevel == VIPLevel);


        // The raw level argument is tested here, not nowShowLevel. Owning and viewing level 2
        // shows the buy and left claim buttons; owning level 3 or viewing another level hides
        // them.
        BtnGoumaiR.gameObject.SetActive(level > 0 && level < 3 && VIPLevel == nowShowLevel);
        BtnLingquL.gameObject.SetActive(level > 0 && level < 3 && VIPLevel == nowShowLevel);  //两个领取按钮，一个是左右at
        // The middle claim button appears exactly when the two-button layout is hidden.
        BtnLingquM.gameObject.SetActive(!BtnLingquL.active);  //对应另一个只有一个按钮的领取
        // In the single-button layout, owned levels below 3 show one image and level 3 and above
        // show the other.
        spriteM_GM.gameObject.SetActive(BtnLingquM.active && VIPLevel < 3);                    //领取时的图片，1，2贵宾，3 以后领取
        spriteM_LQ.gameObject.SetActive(BtnLingquM.active && !(VIPLevel < 3));
        labelVIPPriceM.gameObject.SetActive(!BtnLingquL.active && is_1_5_open());             //只有一个领取按钮时，消耗vip的价格
        labelVIPPriceR.gameObject.SetActive(BtnLingquL.active && is_1_5_open());			  //有两个领取按钮时，消耗vip的价格
        // The top level is owned when the level equals the number of configured levels; only one
        // lit button is then drawn.
        if (VIPLevel == VipManager.instance.getVIPLevelNumber())		//已经满级
        {
            NormalLevelPanel.gameObject.SetActive(false);
            FinalLevelPanel.gameObject.SetActive(true);
            refreshVIPButton(nowShowLevel, FinalLevelPanel.Find("VIPButton"), true);
        }
        else							//未满级
        {
            NormalLevelPanel.gameObject.SetActive(true);
            FinalLevelPanel.gameObject.SetActive(false);
            // The owned level sits lit on the left beside the next level. Otherwise the shown
            // level sits lit on the right, next to the level below it.
            if (nowShowLevel == VIPLevel)			//等级前置，selected按钮在左侧
            {
                LeftBackPanel.gameObject.SetActive(true);
                RightBackPanel.gameObject.SetActive(false);
                refreshVIPButton(nowShowLevel, leftButton, true);
                refreshVIPButton(nowShowLevel + 1, rightButton, false);
            }
            else                                    //等级后置，selected按钮在右侧
            {
                LeftBackPanel.gameObject.SetActive(false);
                RightBackPanel.gameObject.SetActive(true);
                refreshVIPButton(nowShowLevel - 1, leftButton, false);
                refreshVIPButton(nowShowLevel, rightButton, true);
            }
            // The right button pulses only for owners of at least level 1, and only until a
            // right-button click clears isShowButtonEffect.
            if (VipManager.instance.getVipLevel() > 0 && isShowButtonEffect)
            {
                rightButton.GetComponent<TweenScale>().ResetToBeginning();
                rightButton.GetComponent<TweenScale>().PlayForward();
            }

        }
        UpdateUI(nowShowLevel);
        if (showTweenNow)
        {
            // This runs only after a successful purchase where is3Special was false, and it claims
            // the new level's reward automatically.
            StartCoroutine(UpdateLevelGetRewardTween());
        }
    }
    IEnumerator UpdateLevelGetRewardTween()
    {
        // The half-second wait lets the grids rebuilt by UpdateUI settle before the claim
        // animation copies their children.
        yield return new WaitForSeconds(0.5f);
        VipManager.instance.getDailyReward();
        StartCoroutine(showGetDailyReward());
        showTweenNow = false;
    }
    private void refreshVIPButton(int level, Transform button, bool isLight)
    {
        // The border marks the lit button. Levels of 0 or below use the plain sprite, because
        // there is no config row to read.
        button.Find("border").gameObject.SetActive(isLight);
		string iconName;
		if(level <= 0)
		{
			iconName = "vip_putong";
		}
		else
		{
        	iconName = VipManager.instance.getVIPShowMessage(level).iconName;
		}
        button.Find("VIPLabel").GetComponent<UISprite>().spriteName = iconName;
        // Only buttons that have a Title child get a name. At level 0 the name and VIP sprites are
        // hidden and the optional no-VIP label is shown instead.
        if (null != button.Find("Title"))
        {
            if (0 == level)
            {
                button.Find("Title/Name").gameObject.SetActive(false);
                button.Find("Title/VIP").gameObject.SetActive(false);
                if (button.Find("Title/NoVipLabel") != null)
                    button.Find("Title/NoVipLabel").gameObject.SetActive(true);
            }
            else
            {
                button.Find("Title/Name").gameObject.SetActive(true);
                button.Find("Title/VIP").gameObject.SetActive(true);
                if (button.Find("Title/NoVipLabel") != null)
                    button.Find("Title/NoVipLabel").gameObject.SetActive(false);
                button.Find("Title/Name").GetComponent<UISprite>().spriteName = VipManager.instance.getVIPShowMessage(level).vipNameSpriteName;
            }
        }
    }

    private void UpdateUI(int level)
    {
        VIPPanelShowMessage message = VipManager.instance.getVIPShowMessage(level);

        // Grids are cleared before refilling, so calling Flush repeatedly does not stack entries.
        DeleteGridChildren(dailyRewardGrid);
        foreach (Item item in message.dailyRewards)
        {
            GameObject item_prefab = NGUITools.AddChild(dailyRewardGrid.gameObject, Reward_Item_Prefab);
            item_prefab.GetComponent<UISprite>().spriteName = item.spriteName;
            // Each reward shows its count with an X prefix; for example, a count of 3 shows "X3".
            item_prefab.transform.Find("Number").GetComponent<UILabel>().text = "X" + item.Count;
        }
        dailyRewardGrid.repositionNow = true;

        DeleteGridChildren(vipAttributeGrid);         //up attributes add 
        // Attribute lines are numbered from 1, so the first entry of showMessages is labelled "1".
        for (int i = 1; i <= message.showMessages.Count; i++)
        {
            GameObject item_prefab = NGUITools.AddChild(vipAttributeGrid.gameObject, Show_Attrs_Prefab);
            item_prefab.transform.Find("index").GetComponent<UILabel>().text = i.ToString();
            item_prefab.transform.Find("description").GetComponent<UILabel>().text = message.showMessages[i - 1];
        }
        ADSprite.spriteName = message.adPriceSpriteName;
        vipAttributeGrid.repositionNow = true;
    }

    public void getTodayVIPReward()
    {
        // The daily flag is keyed by today's date, so the reward can be claimed once per local
        // calendar day.
        if (VipManager.instance.isTodayCanGetDailyReward())
        {
            VipManager.instance.getDailyReward();
            StartCoroutine(showGetDailyReward());
        }
        else
        {
            UIManager.instance.showAlertTip("今日的VIP奖励已经领取过了！");
        }
    }

    IEnumerator showGetDailyReward()
    {
        // The children are copied into an array first, because AddChild below adds new children to
        // the same grid. Reading childCount live would make the loop also clone its own copies.
        Transform[] childs = new Transform[dailyRewardGrid.transform.childCount];
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i] = dailyRewardGrid.transform.GetChild(i);
        }

        for (int i = 0; i < childs.Length; i++)
        {
            Transform child = childs[i];
            // Each reward is cloned and flown from its own spot to (400, 300, 0) while it fades.
            // The clones start 0.2 seconds apart.
            GameObject newChild = NGUITools.AddChild(dailyRewardGrid.gameObject, child.gameObject);
            newChild.GetComponent<TweenPosition>().from = child.localPosition;
            newChild.GetComponent<TweenPosition>().to = new Vector3(400, 300, 0);
            newChild.GetComponent<TweenAlpha>().ResetToBeginning();
            newChild.GetComponent<TweenPosition>().ResetToBeginning();
            newChild.GetComponent<TweenAlpha>().PlayForward();
            newChild.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.2f);
        }

    }

    public void OnClickVIPLabel(GameObject obj)
    {
        Vector3 position = obj.transform.localPosition;
        // Clicks do nothing for owners of level 0 or the top level; in those layouts the buttons
        // are only shown.
        if (VipManager.instance.getVipLevel() > 0 && VipManager.instance.hasNextLevel())
        {
            if (position == buttonPosition[0])
            {
                isFocusNext = false;
                // The left button goes back to showing the owned level.
                if (VipManager.instance.getVipLevel() != 0)
                {
                    nowShowLevel = VipManager.instance.getVipLevel();
                    Flush(nowShowLevel);
                }
            }
            else if (position == buttonPosition[1])
            {
                isFocusNext = true;
                // The right button's pulse is stopped and its scale fixed at 0.8.
                // isShowButtonEffect is cleared so the next Flush does not restart the pulse.
                rightButton.GetComponent<TweenScale>().enabled = false;
                rightButton.localScale = new Vector3(0.8f, 0.8f, 1);
                isShowButtonEffect = false;
                nowShowLevel = VipManager.instance.getVipLevel() + 1;
                Flush(nowShowLevel);
            }
        }

    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays the same during this loop
    /// and every child is visited.
    /// </summary>
    void DeleteGridChildren(UIGrid grid)
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject temp = grid.transform.GetChild(i).gameObject;
            Destroy(temp);
            grid.Reposition();
        }
    }
    private void OnClose()
    {
        OnClickClose();
    }

    public void OnClickClose()
    {
        UIManager.instance.HidePanel(Name);
        // This re-arms the right-button pulse for the next time the panel opens.
        isShowButtonEffect = true;
    }


    public void OnClickGetReward()	//领取当前所选VIP奖励（面板左侧按钮）
    {
        // Viewing the owned level claims today's reward. Viewing any other level opens the
        // purchase panel for that level.
        if (VipManager.instance.getVipLevel() == nowShowLevel)
        {
            getTodayVIPReward();
        }
        else
        {
            // The purchase panel's instance is assigned in its Awake, so it is read only after
            // ShowPanel.
            UIManager.instance.ShowPanel(UI_VIPPurchasePanel.Name);
            UI_VIPPurchasePanel.instance.vipName = VipManager.instance.getVIPShowMessage(nowShowLevel).levelName;
            UI_VIPPurchasePanel.instance.nameSpriteName = VipManager.instance.getVIPShowMessage(nowShowLevel).vipNameSpriteName;
            UI_VIPPurchasePanel.instance.iconName = VipManager.instance.getVIPShowMessage(nowShowLevel).iconName;
			UI_VIPPurchasePanel.instance.Flush();
        }
    }
	
    public void OnClickGetRewardOnly()  //领取当前VIP奖励（面板右侧按钮）
    {
        getTodayVIPReward();
    }

    public void OnClickBuyVIP()			 //购买等级VIP（面板右侧按钮），购买下一等级
    {
        // Viewing a non-owned level buys that level; viewing the owned level buys the one above.
        // The result is capped at 4, so owning and viewing 4 still targets 4.
        int nextLevel = isFocusNext ? nowShowLevel : nowShowLevel + 1;
        if (nextLevel > 4) nextLevel = 4;

        UIManager.instance.ShowPanel(UI_VIPPurchasePanel.Name);
        UI_VIPPurchasePanel.instance.vipName = VipManager.instance.getVIPShowMessage(nextLevel).levelName;
        UI_VIPPurchasePanel.instance.nameSpriteName = VipManager.instance.getVIPShowMessage(nextLevel).vipNameSpriteName;
        UI_VIPPurchasePanel.instance.iconName = VipManager.instance.getVIPShowMessage(nextLevel).iconName;
        UI_VIPPurchasePanel.instance.Flush();
    }


}
