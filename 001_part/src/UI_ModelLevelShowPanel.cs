/*
 * Drives the pre-level screen. `Flush` shows star targets with lit or dark sprites, per-star
 * reward texts and "IsGet" marks, the goal text and two reward grids from `message`.
 * `clickEnterGameButton` asks `ModelLevelManager.enterGame`: on success it hides this panel and
 * the level list and enters the level; otherwise it shows an alert for the failure reason.
 * `canClickEnterGameButton` is set by `Flush` and cleared after a successful entry, blocking
 * repeat entries until the next `Flush`. `Awake` counts panel openings in saved data to choose
 * which hint hand to show.
 */
using UnityEngine;

public class UI_ModelLevelShowPanel : MonoBehaviour
{   //单关模式，选择关卡时的界面控制

    public const string Name = "ModelLevelShowPanel";

    public Transform[] starTargets;  //挑战条件，1,2,3星分别对应什么目标
    public UILabel targetLabel;    //当前目标：消灭XX
    public Transform probablyRewardGrid;     //成功通关后的奖励
    public Transform[] starRewards;
    public UILabel vipLabel;       //VIP4
    public Transform vipRewardGrid;        //VIP4，主角、技能、商城道具等奖励


    public TweenScale tweenScale;
    public TweenAlpha usePhysicalAlphaTween;
    public TweenPosition usePhysicalPositionTween;
    public UILabel usePhysicalPointLabel;
    public GameObject handEnterGame;
    public GameObject handShowVip;


    /// <summary>
    /// How many times `Awake` has run, read from saved data plus one; it ends up between 1 and 5.
    /// </summary>
    private int nEnterUICount;
    private GameObject Reward_Item_Prefab;
    private bool canClickEnterGameButton;  //是否能点击冲击关卡按钮（有些时候需要等体力更新后点击）
    public ModelLevelShowMessage message;
    private static UI_ModelLevelShowPanel _instance;

    
    void OnClose()
    {
        ClosePanel();
    }

    public void Flush()
    {
        // Reopens entry for this showing; it is cleared again after a successful entry.
        canClickEnterGameButton = true;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
        //设置挑战条件，星1，星1的奖励
        for (int i = 0; i < starTargets.Length; i++)
        {
            starTargets[i].Find("Target").GetComponent<UILabel>().text = message.starTargets[i];
            // Stars with index below `starNumber` are lit and the rest are dark; for example,
            // starNumber 2 lights indices 0 and 1.
            starTargets[i].GetComponent<UISprite>().spriteName = i < message.starNumber ?
                ConstType.LIANG_STAR : ConstType.AN_STAR;

            string rewardString = string.Empty;
            foreach (Item reward in message.Star_Reward[i])
            {
                // Same "count, name, space" text format as the result panel, for example "3X 1Y ".
                rewardString += reward.Count + reward.name + " ";
            }
            starRewards[i].Find("RewardList").GetComponent<UILabel>().text = rewardString;

            // The "IsGet" mark follows the same index rule as the lit sprite.
            if (i < message.starNumber)
            {
                starRewards[i].Find("IsGet").gameObject.SetActive(true);
            }
            else
            {
                starRewards[i].Find("IsGet").gameObject.SetActive(false);
            }

        }
        //设置目标、可能获得的额外奖励
        targetLabel.text = "当前目标：" + message.target;
        vipLabel.text = message.showVIPLevel;
        Extensions.DeleteAllChild(probablyRewardGrid);
        Extensions.AddItemToGrid(probablyRewardGrid, Reward_Item_Prefab, message.probablyRewardSpriteName);
        Extensions.RefreshUIGrid(probablyRewardGrid);

        Extensions.DeleteAllChild(vipRewardGrid);
        Extensions.AddItemToGrid(vipRewardGrid, Reward_Item_Prefab, message.vipReward,false);
        Extensions.RefreshUIGrid(vipRewardGrid);
    }

    /// <summary>
    /// 冲击关卡按钮，消耗体力
    /// </summary>
    public void clickEnterGameButton()
    {


        if (!canClickEnterGameButton)
            return;
        // Only the four listed results produce a reaction; any other value leaves the panel as it
        // is.
        EnterGameResult result = ModelLevelManager.instance.enterGame();

        if (result == EnterGameResult.Success)
        {   //消耗体力成功

            // Cleared before the panels are hidden, so repeated clicks cannot start the level
            // twice.
            canClickEnterGameButton = false;
            UIManager.instance.HidePanel(Name, false);
            UIManager.instance.HidePanel("ModelLevelListPanel", true);
            showGamePanel();
        }
        else if (result == EnterGameResult.Last_Level_Not_Complete)
        {   //上关没有通过（解锁本关条件：前一关通过）
            UIManager.instance.showAlertTip("上一关尚未通过，无法进入游戏！");
        }
        else if (result == EnterGameResult.Lock_Star)
        {   //星星数不足
            UIManager.instance.showAlertTip("已获得星星数不足，无法开启本关卡！");
        }
        else if (result == EnterGameResult.Lock_Physical)
        {   //体力不足
            UIManager.instance.showAlertTip("体力不足，无法进入关卡！");
        }
    }
    void resetTween()
    {
        usePhysicalAlphaTween.ResetToBeginning();
        usePhysicalPositionTween.ResetToBeginning();
        // The cost is shown with a minus sign, for example "-5".
        usePhysicalPointLabel.text = "-" + message.physicalPoint;
        usePhysicalAlphaTween.gameObject.SetActive(false);
        UIManager.instance.HidePanel(Name, false);
        UIManager.instance.HidePanel("ModelLevelListPanel", true);
        showGamePanel();
    }

    void showGamePanel()
    {
        // The null check only writes a log entry; `EnterModelLevel` is called in both cases.
        if (ModelLevelUIController.ModelLevelImpl != null)
        {
            Debug.Log("接口实例是否有值：" + ModelLevelUIController.ModelLevelImpl);
        }
        else
        {
            Debug.LogError("接口实例为空值：" + ModelLevelUIController.ModelLevelImpl);
        }
        ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
    }

    /// <summary>
    /// 关闭挑战面板
    /// </summary>
    public void ClosePanel()
    {
        UIManager.instance.HidePanel(Name,false);
    }

    /// <summary>
    /// 点击VIP按钮
    /// </summary>
    public void OnClickShowVIPButton()
    {
    }

    void Awake () 
    {
        Reward_Item_Prefab = (Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem") as GameObject);
        _instance = this;

        // The counter is saved only while it is below 5, so the stored value stops at 4. Every
        // later `Awake` then reads 4 and computes 5.
        nEnterUICount = PlayerUtils.GetInt("enterModelLevelShowPanelUITIme",0);
        nEnterUICount++;
        if (nEnterUICount < 5)
        {
            PlayerUtils.Save("enterModelLevelShowPanelUITIme", nEnterUICount);
        }

        handShowVip.SetActive(false);
        handEnterGame.SetActive(false);

        // The first two openings show the enter-game hand. The third shows the VIP hand only if
        // the server flag "ModelLevel_VIP" is true (false by default). From the fourth on, no hand
        // is shown.
        if (1 == nEnterUICount || 2 == nEnterUICount)
        {
            handEnterGame.active = true;
        }
        else if (3 == nEnterUICount)
        {
            handShowVip.SetActive(ServerData.GetBoolParam("ModelLevel_VIP", false));
        }

	}

    public static UI_ModelLevelShowPanel instance
    {
        get { return _instance; }
    }

}
