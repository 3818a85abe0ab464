/*
 * Runs a tabbed adventure panel with boss PK and chase run entries, plus links to the lottery,
 * codes, exchange and ranks. OnEnable sets the reward center and the game ID label from the SDK,
 * and Show reads the remaining play counts and picks a page. Both tab clicks and Show store the
 * page in m_PageType, and updateFocusLayer is what makes it visible.
 */
using UnityEngine;
using AldeniaSdk;


public class PKBossUI : MonoBehaviour
{
	public const string Name = "PKBossPanel";
    public static PKBossUI instance;

	public GameObject btnChallenge;//按钮：挑战
	public GameObject btnActivity;//按钮：活动
	public GameObject btnReserve;//按钮：奖励
	
	public GameObject layChallenge;//挑战关卡层
	public GameObject layActivity;//活动关卡层
	public GameObject layReserve;//奖励关卡层
	
	public GameObject layBtnChallenge;//挑战按钮层
	public GameObject layBtnActivity;//活动按钮曹
	public GameObject layBtnReserve;//奖励按钮层
	
	public GameObject rewardCenter;

	public UILabel uidLabel;
	
	/// <summary>
	/// Current page, read only by updateFocusLayer.
	/// </summary>
	AdventurePageType m_PageType;
	
	void Awake()
	{ 
        instance = this;
	}
	
	public void OnEnable()
	{
		// The reward center shows unless IsCM returns true.
		if (!AldeniaManager.instance.aldeniaSDK.IsCM())
		{
			
			rewardCenter.SetActive(true);
		}
		else 
		{
			rewardCenter.SetActive(false);
		}
		string uid = AldeniaManager.instance.aldeniaSDK.getUid();
			
	
		// A null or empty uid clears the label instead of showing the prefix alone.
		if (uid != null && uid != "")
			uidLabel.text = "游戏ID:" + uid;
		else
			uidLabel.text = "";
	}
	
	public UILabel PK_JacksTimesLabel;
	public UILabel ChaseRunTimesLabel;


    public void Show(AdventurePageType pageType=AdventurePageType.Challege)
    {
        m_PageType=pageType;
		int pkTimes=MsgSaveManager.getInt(MsgSaveTag.nPKBossJackRemain);
		int chaseTimes=MsgSaveManager.getInt(MsgSaveTag.nChaseRunRemain);

        // Negative saved counts display as 0, so -2 shows "0".
        PK_JacksTimesLabel.text = (pkTimes > 0 ? pkTimes : 0).ToString();
        ChaseRunTimesLabel.text = (chaseTimes > 0 ? chaseTimes : 0).ToString();
		
		updateFocusLayer();
	}

    const float STD_LEVEl_BTN_SCALE = 1f;
    const float ONMOUSE_LEVEL_BTN_SCALE = 1.5f;
    /// <summary>
    /// Sets a uniform scale of 1.5 when magnifying and 1 otherwise.
    /// </summary>
    private void MagnifySize(GameObject gObj, bool isMagnifying)
    {
        float scale = isMagnifying ? ONMOUSE_LEVEL_BTN_SCALE : STD_LEVEl_BTN_SCALE;
        gObj.transform.localScale = new Vector3(scale, scale, scale);
    }
	
    void OnClose()
    {
        OnClickClose();
    }
    public void OnClickClose()
    {
        // Breathing is restored only if a RolesUI instance exists, and the panel is hidden either
        // way.
        if (null != RolesUI.instance)
            RolesUI.instance.setBtnBreathe(true);

        UIManager.instance.HidePanel(Name);
    }
    public void OnClickPKJack()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.PkBossExchangeBtn);
		
        RolesUI.instance.StartBossGame();
    }
	public void OnClickChaseRun()
	{
		GameSrvCtl.DoSuperViseBtn(SuperVisor.RunnerExchangeBtn);
		RolesUI.instance.StartChaseGame();
	}
	
	
	public void OnClickBtnChallenge()
	{
		m_PageType=AdventurePageType.Challege;
        updateFocusLayer();
	}
	public void OnClickBtnActivity()
	{
		m_PageType=AdventurePageType.Activity;
        updateFocusLayer();
	}
	public void OnClickBtnReserve()
	{
		m_PageType=AdventurePageType.Reserve;
        updateFocusLayer();
	}
	
    public void updateFocusLayer()
    {
		// Each layer is on only for its own page. With Reserve, both pairs go off, and the Reserve
		// objects are not touched here.
		layBtnChallenge.SetActive(AdventurePageType.Challege == m_PageType);
		layBtnActivity.SetActive(AdventurePageType.Activity == m_PageType);
		
		layChallenge.SetActive(AdventurePageType.Challege == m_PageType);
		layActivity.SetActive(AdventurePageType.Activity == m_PageType);
    }
	
	
	
	public void OnClickViewWheelPanel()
	{
		UIManager.instance.ShowPanel("LotteryPanel");
	}
	
	public void OnClickViewExchangePrize()
	{
        UIManager.instance.ShowPanel("InputCodeView");
	}
	
	public void OnClickViewExchangeCenter()
	{
		ExchangePanelUI.show(true);
	}
	
	public void OnClickViewAwardRank()
	{
		// The ranking opens through the SDK manager's ShowRank rather than through UIManager.
		SDKManager.instance.sdkInstance.ShowRank("RankPanel");
	}
	
	public void OnClickViewAwardCenter()
	{
		AldeniaManager.instance.aldeniaSDK.openOldRank("", "reward");
	}
}
