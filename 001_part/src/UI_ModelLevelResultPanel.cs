/*
 * Runs the end-of-level result screen. Flush fills the win/lose sprite, star targets, reward texts
 * and the three reward grids from `message`. It then starts `showStarTween`, which animates in
 * order: stars, level rewards, VIP rewards, and finally the "IsGet" marks. `OnEnable` rewinds the
 * star scales and sets `firstPlay`, which `showStarTween` clears when it finishes. The VIP reward
 * is granted either by `OnClickGetVIPReward` or automatically by `showInitPanel` on exit.
 * `getNowLevelVIPReward` is shared between the two so the reward is granted only once per
 * `UpdateVIPPanel`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_ModelLevelResultPanel : MonoBehaviour
{
    /// <summary>
    /// Key passed to `UIManager.HidePanel` when this panel is closed.
    /// </summary>
    public const string Name = "ModelLevelResultPanel";
    /// <summary>
    /// Loaded in `Awake` from Resources; it is the template cloned for every cell in the level
    /// reward grid and both VIP grids.
    /// </summary>
    private GameObject Item_Prefab;

    public UISprite winOrLoseLabel;  //胜利或失败提示
    public Transform[] starAndTarget;  //星星Gamaobject及星星挑战条件
    public Transform rewardGrid;    //成功通关的奖励列表
    public Transform[] starReward;   //1,2,3星对应的奖励列表  

    public UILabel vipNameLabel;   //玩家当前VIP名字
    public UILabel vipNameNextLabel;   //玩家下一级VIP名字
    public Transform vipRewardGrid;   //玩家当前VIP物品奖励列表
    public Transform vipRewardNextGrid;   //玩家下一级VIP物品奖励列表
    public UISprite vipButton;         //显示VIP升级情况
    public UISprite nextVipButton;         //显示VIP升级情况

    public GameObject Star_Bomb_Prefab;

    public TweenScale vipButtonTweenScale; //vip领取tween
    [HideInInspector]
    public bool getNowLevelVIPReward;  //记录玩家本关VIP奖励是否已经领取
    /// <summary>
    /// True from `OnEnable` until `showStarTween` ends, so only the first `UpdateVIPPanel` after
    /// enabling passes true as the last argument to `AddItemToGrid`.
    /// </summary>
    private bool firstPlay;
    /// <summary>
    /// Must be assigned before `Flush`; every `Update…` method and animation coroutine reads from
    /// it.
    /// </summary>
    public GameOverMessage message;      //记录游戏结算界面信息
    private static UI_ModelLevelResultPanel _instance;

    public void OnEnable()
    {
        ModelLevelUIController.ModelLevelImpl.PlayGameResultVoice();
        firstPlay = true;
        // Stars start at zero scale so `showStarTween` can grow them in; stars beyond
        // `message.starNumber` are never scaled in and stay invisible.
        for (int i = 0; i < starAndTarget.Length; i++)
        {
            starAndTarget[i].localScale = Vector3.zero;
        }
        vipButtonTweenScale.ResetToBeginning();
        vipButtonTweenScale.enabled = true;
    }
    void OnClose()
    {
        showInitPanel();
    }
    //点击退出，一共有两种（胜利退出和失败退出）
    public void showInitPanel()
    {
        
        // Both VIP grid containers have their slide tweens stopped and rewound, so the next
        // showing starts from the positions set in `UpdateVIPPanel`.
        vipRewardGrid.parent.GetComponent<TweenPosition>().enabled = false;
        vipRewardNextGrid.parent.GetComponent<TweenPosition>().enabled = false;
        vipRewardGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
        vipRewardNextGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
        //如果玩家没有领取VIP等级奖励，默认领取
        if (!getNowLevelVIPReward)
        {
            // Leaving without clicking the VIP button still requests the VIP reward once.
            ModelLevelManager.instance.getVIPModelLevelReward();
            
        }
        // Stops any star, reward or VIP animation still in progress before the panel is hidden.
        StopAllCoroutines();
        UIManager.instance.HidePanel(Name, false);//玩家返回到冲击关卡界面
        ModelLevelUIController.ModelLevelImpl.GameOver();
    }




    /// <summary>
    /// 点击vip重置部分
    /// </summary>
    public void OnClickGetVIPReward()
    {
        //防止vip变大
        vipButtonTweenScale.enabled = false;
        // The button's pulse tween is stopped and its scale pinned at 1 so it does not stay
        // enlarged.
        vipButtonTweenScale.transform.localScale = Vector3.one;
        Debug.Log("玩家的VIP等级是："+ModelLevelManager.instance.getPlayerVipLevel());
        // A player at VIP level 0 has nothing to claim, so the click opens the upgrade path
        // instead.
        if (ModelLevelManager.instance.getPlayerVipLevel() > 0)
        {
            Debug.Log("玩家的VIP等级大于0，可以领取");
            // Both the button sprite and the flag must still read "unclaimed", so a second click
            // cannot request the reward again.
            if(vipButton.spriteName !=ConstType.VIP_YILINGQU_NAME && !getNowLevelVIPReward)
            {
                Debug.Log("马上就要领取");
                ModelLevelManager.instance.getVIPModelLevelReward();
                
                Debug.Log("next  change");
                // The current-level button switches to the claimed sprite and the next-level
                // button to the claimable one.
                vipButton.spriteName = ConstType.VIP_YILINGQU_NAME;
                nextVipButton.spriteName = ConstType.VIP_LINGQU_NAME;
                    // `StartCoroutine` runs `showGetVIPItem` up to its first yield at once, so
                    // `getNowLevelVIPReward` is already true when this call returns.
                    StartCoroutine(showGetVIPItem());
            }
        }
        else
        {
            OnClickUpdate();
        }
       
       
    }
    public void OnClickUpdate()
    {
        // With no level above the current one, the click does nothing.
        if (VipManager.instance.hasNextLevel())
        {
            UIManager.instance.ShowPanel("VIPPurchasePanel", 0);
            // The three fields are filled from the display data of the next level (for example at
            // VIP 2, from level 3), and then the panel's own `Flush` is called.
            UI_VIPPurchasePanel.instance.vipName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).levelName;
            UI_VIPPurchasePanel.instance.nameSpriteName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).vipNameSpriteName;
            UI_VIPPurchasePanel.instance.iconName = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).iconName;
            UI_VIPPurchasePanel.instance.Flush();
        }
    }

    //刷新
    public void Flush()
    {
        // Grids are filled before `showStarTween` starts, because it times its waits from the
        // grids' child counts.
        UpdateWinOrLoseSprite();
        UpdateStarConditionAndReward();
        UpdateCompleteReward();
        UpdateVIPPanel();
        StartCoroutine(showStarTween());
        // Any star counts as a win; zero stars is a loss, and the same test drives the sprite
        // choice below.
        bool isWin = message.starNumber > 0;
        //发送log日志
        ModelLevelUIController.ModelLevelImpl.SendGameOverLog(isWin);
    }
    //显示胜利或失败图标
    void UpdateWinOrLoseSprite()
    {
        winOrLoseLabel.spriteName = message.starNumber > 0 ? ConstType.WIN_SPRTENAME : ConstType.LOSE_SPRITENAME;

        // A win shows the VIP button and sizes the sprite to 336×124; a loss hides the button and
        // uses 220×120.
        if (message.starNumber > 0)
        {
            vipButton.gameObject.SetActive(true);
            winOrLoseLabel.GetComponent<UIWidget>().SetDimensions(336, 124);
        }
        else
        {
            vipButton.gameObject.SetActive(false);
            winOrLoseLabel.GetComponent<UIWidget>().SetDimensions(220, 120);
        }
    }
    //更新星星条件界面
    void UpdateStarConditionAndReward()
    {
        //设置挑战条件，星1，星1的奖励
        for (int i = 0; i < 3; i++)
        {
            starAndTarget[i].parent.Find("Target").GetComponent<UILabel>().text = message.starTarget[i];
            string rewardString = string.Empty;
            foreach (Item reward in message.Star_Reward[i])
            {
                // Each item adds its count, its name and a space, so items (3, X) and (1, Y) give
                // "3X 1Y ".
                rewardString += reward.Count + reward.name + " ";
            }
            starReward[i].Find("RewardList").GetComponent<UILabel>().text = rewardString;
        }
    }
    /// <summary>
    /// 更新关卡奖励界面
    /// </summary>
    void UpdateCompleteReward()
    {
        // Cells from a previous result are removed before refilling, otherwise they would pile up;
        // the refresh then lays out the new cells.
        Extensions.DeleteAllChild(rewardGrid);
        Extensions.AddItemToGrid(rewardGrid,Item_Prefab,message.rewardItems, true);
        Extensions.RefreshUIGrid(rewardGrid);
    }
    /// <summary>
    /// 更新VIP等级
    /// </summary>
    public void UpdateVIPPanel()
    {
        // A new result reopens the VIP claim and restarts the button's pulse tween.
        getNowLevelVIPReward = false;
        vipButtonTweenScale.ResetToBeginning();
        vipButtonTweenScale.PlayForward();

        // The current-level list sits at x 0 and the next-level list at x 800, both at y −365;
        // `showGetVIPItem` later plays each container's `TweenPosition` from its start.
        vipRewardGrid.parent.localPosition = new Vector3(0, -365,0);
        vipRewardNextGrid.parent.localPosition = new Vector3(800, -365, 0);

        // The next-level grid and name are rebuilt only when a next level exists; otherwise they
        // keep their previous contents.
        if (VipManager.instance.hasNextLevel())
        {
            Extensions.DeleteAllChild(vipRewardNextGrid);
            Extensions.AddItemToGrid(vipRewardNextGrid, Item_Prefab, ModelLevelManager.instance.getModelLevelMessage().getVIPRewardByVIPLevel(VipManager.instance.getVipLevel() + 1),false);
            Extensions.RefreshUIGrid(vipRewardNextGrid);
            vipNameNextLabel.text = VipManager.instance.getVIPNameByLevel(VipManager.instance.getVipLevel() + 1);
        }
        //默认为领取按钮
        vipButton.spriteName = nextVipButton.spriteName = ConstType.VIP_LINGQU_NAME;


        Extensions.DeleteAllChild(vipRewardGrid);

        //当前等级为0时，显示当前关卡可获得的奖励
        List<Item> reward = VipManager.instance.getVipLevel() == 0 ? message.VIP_Reward : ModelLevelManager.instance.getModelLevelMessage().getVIPRewardByVIPLevel(VipManager.instance.getVipLevel());


        if (firstPlay)
            Extensions.AddItemToGrid(vipRewardGrid, Item_Prefab, reward,true);
        else
            Extensions.AddItemToGrid(vipRewardGrid, Item_Prefab, reward, false);
        Extensions.RefreshUIGrid(vipRewardGrid);


        // The label follows the same rule: the message's level name at VIP 0, otherwise the name
        // of the current VIP level.
        vipNameLabel.text = VipManager.instance.getVipLevel() == 0 ? message.showLevelName : VipManager.instance.getVIPNameByLevel(VipManager.instance.getVipLevel());



    }


    /// <summary>
    /// 领取VIP物品协程函数
    /// </summary>
    IEnumerator showGetVIPItem()
    {
        getNowLevelVIPReward = true;


        // Children are copied first because `AddChild` below adds to this same grid, and looping
        // on the live `childCount` would also pick up the new copies.
        Transform[] children=new Transform[vipRewardGrid.transform.childCount];
        for (int i = 0; i < vipRewardGrid.transform.childCount; i++)
        {
            children[i]=vipRewardGrid.transform.GetChild(i);
        }
        for(int i=0;i<children.Length;i++)
        {
            Transform child = children[i];
            // Each cell is duplicated into the grid, and the copy fades and moves starting from
            // the original's position; copies start 0.1 s apart.
            GameObject go = NGUITools.AddChild(vipRewardGrid.gameObject, child.gameObject);
            go.GetComponent<TweenPosition>().from = child.localPosition;
            go.GetComponent<TweenAlpha>().ResetToBeginning();
            go.GetComponent<TweenPosition>().ResetToBeginning();
            go.GetComponent<TweenAlpha>().PlayForward();
            go.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }

        // When a next VIP level exists, after 0.5 s both VIP containers replay their position
        // tweens from the start.
        if (VipManager.instance.hasNextLevel())
        {
            yield return new WaitForSeconds(0.5f);
            vipRewardGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
            vipRewardGrid.parent.GetComponent<TweenPosition>().PlayForward();

            vipRewardNextGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
            vipRewardNextGrid.parent.GetComponent<TweenPosition>().PlayForward();
        }

    }

    /// <summary>
    /// 播放是否获得星星动画协程函数
    /// </summary>   
    IEnumerator PlayIsGetTween(bool showTween)
    {
        for (int i = 0; i < starReward.Length; i++)
        {
            // Example with starNumber 3 and bestStarNum 1: index 0 is shown plain, and indices 1
            // and 2 animate at 0.2 s intervals when `showTween` is true. When it is false, they
            // fall through to the last branch and stay hidden.
            if (i < message.starNumber && i < message.bestStarNum)
            {
                starReward[i].Find("IsGet").gameObject.SetActive(true);
            }
            else if (i < message.starNumber && showTween)//本关卡新获得的星星展示已经获得动画效果
            {
                starReward[i].Find("IsGet").gameObject.SetActive(true);
                LTStarAnima IsGetTween = starReward[i].Find("IsGet").GetComponent<LTStarAnima>();
                IsGetTween.startIntro(false);
                yield return new WaitForSeconds(0.2f);
            }
            else if (i < message.bestStarNum)
            {
                starReward[i].Find("IsGet").gameObject.SetActive(true);
            }
            else
            {
                starReward[i].Find("IsGet").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 播放星星及奖励动画
    /// </summary>
    /// <returns></returns>
    IEnumerator showStarTween()
    {
        // The first pass (false) shows only the stars already held and hides the new ones until
        // the pass at the end.
        StartCoroutine(PlayIsGetTween(false));
        // Only the earned stars are scaled in, 0.1 s apart.
        for (int i = 0; i < message.starNumber; i++)
        {
            starAndTarget[i].localScale = Vector3.zero;
            starAndTarget[i].GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.2f);

        //用来显示通关奖励
        StartCoroutine(showItemsTween(rewardGrid));
        // The wait equals `showItemsTween`'s 0.1 s per child, so the VIP grid starts after the
        // level rewards finish; for example, 4 cells give 0.4 s.
        yield return new WaitForSeconds(0.1f * rewardGrid.childCount);

        //用来显示VIP奖励
        StartCoroutine(showItemsTween(vipRewardGrid));
        yield return new WaitForSeconds(0.1f * vipRewardGrid.childCount);


        // The "IsGet" marks of newly earned stars animate last.
        StartCoroutine(PlayIsGetTween(true));

        // Later calls to `Flush` while the panel stays enabled pass false to `AddItemToGrid` for
        // the VIP grid.
        firstPlay = false;
    }

    IEnumerator showItemsTween(Transform grid)
    {
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform child = grid.GetChild(i);
            child.GetComponent<TweenScale>().ResetToBeginning();
            child.GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }
    }
    public void ShowStarBomb(Transform starTra)
    {
        // The effect spawns at the star's world position, and no reference to it is kept.
        GameObject star_Bomb_ins = (GameObject)GameObject.Instantiate(Star_Bomb_Prefab, starTra.position, Quaternion.identity);
    }

    void Awake()
    {
        Item_Prefab = (Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem") as GameObject);
        // `instance` refers to whichever panel ran `Awake` last.
        _instance = this;
    }
    public static UI_ModelLevelResultPanel instance
    {
        get { return _instance; }
    }
}
