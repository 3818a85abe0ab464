/*
 * A Unity singleton component that connects the menu UI to gameplay. It forwards game-state and
 * animation calls to a swappable UIInterface (mInf), reads and changes role and pet items through
 * ItemManager, loads scenes asynchronously and routes in-game and real-money purchases. Awake
 * initializes GameDataManager, installs a TestUIInterface and publishes the static instance, and
 * Start subscribes to pay results. Each purchase tries fragments first, then coin or diamonds, and
 * then falls back to a PaymentManager request. The outcome of that request comes back through
 * OnPayResult keyed by a numeric request code, with upgradeRoleId carrying the role between the
 * request and the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Other scripts reach this component through the static instance, which is only assigned at the
/// end of Awake, so it is null for anything that reads it before this component has awoken.
/// </summary>
public class LTUIInterface : MonoBehaviour 
{
	public static LTUIInterface instance;



	/// <summary>
	/// Build index of the scene most recently requested by one of the Load coroutines;
	/// GetLevelLoadProgress uses 1 to pick async.progress and any other value to ask mInf for asset
	/// progress.
	/// </summary>
	private int loadScene = 1;
	
	public UIInterface mInf;

	public GameModel gamePrevModel;
	public GameModel gameModel;

	public Item acquriedToyCard;
	
	/// <summary>
	/// Starts at -1 and is only read or written through the AcquriedToyCardDistance property.
	/// </summary>
	private int acquiredToyCardDistance = -1;

	/// <summary>
	/// Searched linearly by m_LevelId in GetLevelModelTipAttribute; GotoMenuScene and SetTipUI both
	/// depend on the entries it holds.
	/// </summary>
	public LevelModelTipAttribute[] levelModelTips;

	private int disCheck = 1;

	private bool isPre1000 = true;

	private bool isTestPet = false;


	/// <summary>
	/// Defaults to 0 and is set only by SelectRole, which stores the id unshifted; GetRoleLevel and
	/// similar methods apply the offset when reading it.
	/// </summary>
	private int SelectRoleId;

	private bool isResult = false;

	/// <summary>
	/// Holds the latest scene-load operation and stays null until some Load coroutine has started.
	/// </summary>
	private AsyncOperation async;

	private CallBack_Void GoToLevelCallBack;
	
	/// <summary>
	/// Every wrapper method below calls through mInf, so replacing it here redirects all
	/// game-state, animation and coin calls at once.
	/// </summary>
	public void SetUIInterface(UIInterface inf)
	{

		this.mInf = inf;
		Debug.Log("SetUIInterface  "+inf);
	}

	// Use this for initialization
	void Awake () 
	{

		// GameDataManager is initialized before anything else in this component touches it.
		GameDataManager.Initialize();

		SetUIInterface(new TestUIInterface());

		// The static OnPayEvent handler reads instance, so it only works once the assignment on
		// the next line has run.
		PaymentManager.OnPayEvent += new OnPayEvent(OnPayEvent);
		instance = this;
	}

	void Start () 
	{
		// Paired with the removal in OnDestroy so a destroyed component stops receiving pay
		// results.
		PaymentManager.instance.onPayResult += this.OnPayResult;

		// nEnterGameTime counts Start calls across sessions; for example, the first launch reads
		// 0, grants 10 diamonds and saves 1, and the next launch saves 2 without a grant.
		int enterGameTime = MsgSaveManager.getInt(MsgSaveTag.nEnterGameTime);
		if(enterGameTime <= 0)
		{
			//进入游戏赠送10个钻石
			ItemManager.instance.AddItem(ItemID.Diamond, 10);
		}
		MsgSaveManager.save(MsgSaveTag.nEnterGameTime, enterGameTime + 1);
	}

	void OnDestroy()
	{
		PaymentManager.instance.onPayResult -= this.OnPayResult;
	}

	//金币总数，用以计算提示玩家这次获得了多少金币
	public int GetPlayerSingleRoundCurrency(ItemID type = ItemID.Coin)
	{
		// Reads the round total from GameDataManager's TempData slot; the other currency getters
		// build on this value.
		return GameDataManager.getVali(G_DataType.TempData,false);
	}

	public int GetPlayerSingleRoundCurrencyWithoutEncode(ItemID type = ItemID.Coin)
	{
		return this.mInf.getPlayerSingleRoundCurrencyWithoutEncode();
	}
	
	public int GetPlayerSingleRoundCurrencyAdd(ItemID type = ItemID.Coin)
	{
		// Reports only the bonus part; for example, 100 coins with a 0.25 total bonus gives 125 -
		// 100 = 25.
		return GetPlayerSingleRoundCurrencyWithAdd(ItemID.Coin) - GetPlayerSingleRoundCurrency(ItemID.Coin);
	}
	
	public int GetPlayerSingleRoundCurrencyWithAdd(ItemID type = ItemID.Coin)
	{
		// The coin bonus percent is read first and the VIP bonus is then added into the same
		// variable through ref, so both bonuses stack additively before they are applied.
		float percent = AdditionManager.instance.GetCoinPercentAddition();
		AdditionManager.instance.AddVipCoinAddition(ref percent, true);
		// Flooring drops fractions; for example, 99 coins at 1.1 gives 108.9, which becomes 108.
		return Mathf.FloorToInt(GetPlayerSingleRoundCurrency(ItemID.Coin) * (1f + percent));
	}

	public void AddPlayerSingleRoundCurrency(ItemID type = ItemID.Coin, int num = 1)
	{
		// While double coin is on, each pickup is doubled before it reaches mInf; for example, num
		// 3 adds 6. Case 46 of OnPayResult is what turns it on.
		if (this.mInf.isDoubleCoin())
			this.mInf.addCoin(2 * num);
		else
			this.mInf.addCoin(num);
	}

	public void OnPlayerHurt(int health)
	{
		MusicManager.instance.PlayHurt();
		// SendMessage delivers the health value to every component on the GameRunPanel object that
		// has an OnPlayerHurt method.
		UIManager.instance.GetPanel("GameRunPanel").SendMessage("OnPlayerHurt",health);
	}

	public int GetPlayerMaxHealth(int roleId)
	{
		// Max health equals the role level, so it lies in 1..5 because GetRoleLevel floors at 1.
		return GetRoleLevel(roleId);
	}
	
	public int GetPlayerDebris()
	{
		return GameDataManager.getVali(PickUpType.Item);
	}
	
	public string GetPlayerRunTime()
	{
		// The run time is floored to whole seconds; for example, 3725.6 becomes 3725, which is
		// shown as 01:02:05. Hours above 99 print with more than two digits.
		int Time = Mathf.FloorToInt(DynamicData.RunTime);
		
		
		int Hour = Time / 3600;
		int Minute = (Time % 3600) / 60;
		int Second = Time % 60;
		
		return string.Format("{0:d2}:{1:d2}:{2:d2}", Hour, Minute, Second);
		
		
	}
	
	public int GetPlayerRunScore()
	{
		// The cast truncates any fractional score toward zero.
		return  (int)DynamicData.RunScore;
	}
	
	public int GetPlayerRunScoreAdd()
	{
		// Same shape as the coin bonus: the result is the boosted score minus the raw score.
		return GetPlayerRunScoreWithAdd() - GetPlayerRunScore();
	}
	
	
	public int GetPlayerRunScoreWithAdd()
	{
		float percent = AdditionManager.instance.GetScorePercentAddition();
		AdditionManager.instance.AddVipScoreAddition(ref percent, true);
		// VIP score bonus is stacked onto the base percent through ref before flooring; for
		// example, 250 points at 0.2 gives 300.
		return Mathf.FloorToInt(GetPlayerRunScore() * (1f + percent));
	}

	/// <summary>
	/// Set by GotoMenuScene and invoked once the menu scene has finished loading.
	/// </summary>
	public OnMenuSceneLoaded callBack;
	
	public void UnlockRole(int roleId,bool sendLog=false)
	{
		// Ids below nimakeniba are treated as zero-based role indices and shifted into the item
		// range; for example, 2 becomes nimakeniba + 2. Every role method here that touches
		// ItemManager applies the same shift.
		if (roleId < (int)ItemID.nimakeniba)
		{
			roleId += (int)ItemID.nimakeniba;
		}
		if(roleId == (int)ItemID.Niangao)
		{
			// Niangao additionally records the bHasRole3 save flag.
			MsgSaveManager.save(MsgSaveTag.bHasRole3, 1);
		}
		ItemManager.instance.AddItem(roleId, 1);
		// A newly owned role whose level is still 0 is raised to 1, so level-based lookups such as
		// getRoleLevelAttr start from level 1.
		if(ItemManager.instance.GetItem(roleId).Level <= 0)
		{
			ItemManager.instance.UpgradeItemTo(roleId, 1);
		}

		if(UIManager.instance.GetPanel("ExchangePanel") != null)
		{
			// Refreshes the exchange panel if it exists; DontRequireReceiver avoids an error when
			// no component on it handles SetData.
			UIManager.instance.GetPanel("ExchangePanel").SendMessage("SetData", SendMessageOptions.DontRequireReceiver);
		}

	}

	public bool IsRoleUnlock(int roleId)
	{
		//老板有2个ID，所以特殊处理
		if (roleId < (int)ItemID.nimakeniba)
		{
			roleId += (int)ItemID.nimakeniba;
		}
		// A role counts as unlocked when its item count is positive.
		return ItemManager.instance.GetItem(roleId).Count > 0;
	}

	//获得角色满级限制
	public int GetRoleMaxLevel()
	{
		// Role level cap; IsAllRoleUpgradeToMax and IsAllGet compare against the literal 5, which
		// must stay in step with this value.
		return 5;
	}

	//获得角色等级
	public int GetRoleLevel(int roleId)
	{
		//老板有2个ID，所以特殊处理
		if (roleId <  (int)ItemID.nimakeniba)
		{
			roleId += (int)ItemID.nimakeniba;
		}

		int level = ItemManager.instance.GetItem(roleId).Level;
		// A role that was never upgraded has level 0 and is reported as level 1, so callers always
		// get at least 1.
		if(level <= 0)
			level = 1;
		return level;
	}

	public int GetOwnRoleNum(bool isMax = false)
	{
		int result = 0;
		// Walks the inclusive id range nimakeniba..Zhanniuren, which relies on role ids being
		// contiguous; with isMax set, only owned roles at the level cap are counted.
		for (int i = (int)ItemID.nimakeniba; i <= (int)ItemID.Zhanniuren; ++i)
		{
			Item item = ItemManager.instance.GetItem(i);
			if(isMax)
			{
				result += item.Count > 0 && item.Level == GetRoleMaxLevel() ? 1 : 0;
			}
			else
			{
				result += item.Count > 0 ? 1 : 0;
			}
		}
		
		return result;
	}
	
	public int GetOwnPetNum(bool isMax = false)
	{
		int result = 0;
		// Pets use the inclusive range Xiaoguai..leishenku, and their max level is the literal 25
		// rather than GetRoleMaxLevel.
		for (int i = (int)ItemID.Xiaoguai; i <= (int)ItemID.leishenku; ++i)
		{
			Item item = ItemManager.instance.GetItem(i);
			if(isMax)
			{
				result += item.Count > 0 && item.Level == 25 ? 1 : 0;
			}
			else
			{
				result += item.Count > 0 ? 1 : 0;
			}
		}
		
		return result;
	}

	//满级
	public void UpgradeMax(int roleId)
	{
		MusicManager.instance.PlayRspReward();
		if (roleId < (int)ItemID.nimakeniba)
		{
			roleId += (int)ItemID.nimakeniba;
		}
		// Jumps straight to the cap instead of stepping one level at a time.
		ItemManager.instance.UpgradeItemTo(roleId, GetRoleMaxLevel());
		MusicManager.instance.PlayUpgradeMax();
		// Outside the Menu scene the road and role are rebuilt so the new level takes effect in
		// the running game.
		if(IsRowing())
		{
			mInf.createRoadAndRole(true);
		}
	}
	
	public void UpgradeRole(int roleId)
	{
		MusicManager.instance.PlayRspReward();
		if (roleId < (int)ItemID.nimakeniba)
		{
			roleId += (int)ItemID.nimakeniba;
		}
		// Raises the role by exactly one level; the level cap is not checked here.
		ItemManager.instance.UpgradeItem(roleId, 1);

		MusicManager.instance.PlayUpgrade();

        if (IsRowing())
        {
            mInf.createRoadAndRole(true);
        }

	}

	public int GetRolesNum()
	{
		// Inclusive count; for example, ids 100..104 give 104 - 100 + 1 = 5 roles.
		return ((int)ItemID.Zhanniuren - (int)ItemID.nimakeniba)+1;
	}

	public GameObject GetMaxRoleModel()
	{
		return LTUITest.instance.GetMaxRoleModel();
	}

	public GameObject GetBoatModelByLevel(int level)
	{
		return LTUITest.instance.GetBoatModelByLevel(level);
	}

	public void SelectRole(int roleId)
	{
		SelectRoleId = roleId;
	}
	
	public int GetSelectedRoleId()
	{
		return this.SelectRoleId;
	}

	#region 游戏状态和动画控制

	/// <summary>
	/// 暂停逻辑，暂停逻辑，暂停逻辑，切到后台之前返回的状态是运行的 那么下次返回的就是暂停的，并暂停
		/// 如果返回的时暂停的状态，就什么也不做
	/// </summary>
	public bool PauseGame()
	{
		// Returns mInf's result; the summary above describes the pause-state rules.
		return this.mInf.PauseGame();
	}
	
	/// <summary>
	/// 游戏恢复，如果进入看广告之前观察游戏状态存储为运行中，则会自动暂停
	/// </summary>
	public void ResumeGame()
	{
		this.mInf.ResumeGame();
	}
	
	/// <summary>
	/// 暂停boss动画
	/// </summary>
	public void PauseBossAnimation()
	{
		this.mInf.PauseBossAnimation();
	}
	
	/// <summary>
	/// 恢复boss动画
	/// </summary>
	public void ResumeBossAnimation()
	{
		this.mInf.ResumeBossAnimation();
	}
	
	/// <summary>
	/// 暂停角色动画
	/// </summary>
	public void PausePlayerAnimation()
	{
		this.mInf.PausePlayerAnimation();
	}
	
	/// <summary>
	/// 恢复角色动画
	/// </summary>
	public void ResumePlayerAnimation()
	{
		this.mInf.ResumePlayerAnimation();
	}
	
	/// <summary>
	/// 角色浮游时，回头动画
	/// </summary>
	public void PlayTurnBackHeadAni()
	{
		this.mInf.PlayTurnBackHeadAni();
	}

	#endregion 游戏状态和动画控制
	#region 死亡复活


	/// <summary>
	/// Called both after a free or paid revive and from OnPayResult; it switches panels by game
	/// mode and then tells mInf to revive the player.
	/// </summary>
	public void PlayerResurrection()
	{
		// The counter is capped at 100; PayPlayerResurrection reads it to make the first paid
		// revive free.
		if (MsgSaveManager.getInt(MsgSaveTag.nResurectTime) < 100)
		{
			MsgSaveManager.save(MsgSaveTag.nResurectTime, MsgSaveManager.getInt(MsgSaveTag.nResurectTime) + 1);
		}
		// GameOverPanel is hidden before the mode branch, and several branches hide it again.
		UIManager.instance.HidePanel("GameOverPanel");
			if(LTUIInterface.instance.gameModel == GameModel.NormalType)
			{
				UIManager.instance.HidePanel("ResurrectPanel", false);
				UIManager.instance.HidePanel("GameOverPanel");
				UIManager.instance.ShowPanel("GameRunPanel");
			}
			else if(LTUIInterface.instance.gameModel == GameModel.BossModel)
			{
			UIManager.instance.HidePanel("PKBossFailedPanel");
			UIManager.instance.HidePanel("GameOverPanel");
				UIManager.instance.ShowPanel("GameRunPanel");
				// Only boss mode resumes the boss animation that was paused at death.
				LTUIInterface.instance.ResumeBossAnimation();
			}
			else if(LTUIInterface.instance.gameModel == GameModel.ChaseModel)
			{
			UIManager.instance.HidePanel("PKBossFailedPanel");
			UIManager.instance.HidePanel("GameOverPanel");
				UIManager.instance.ShowPanel("GameRunPanel");
			}
			else
			{
				// Any mode other than Normal, Boss and Chase counts a death in nDeadTime and
				// returns to the level-model game panel.
				MsgSaveManager.save(MsgSaveTag.nDeadTime, MsgSaveManager.getInt(MsgSaveTag.nDeadTime) + 1);
				UIManager.instance.HidePanel("ModelLevelChanllegeFailedPanel");
				UIManager.instance.ShowPanel("ModelLevelGamePanel");
			}
		// Runs after the panel switch whatever the mode.
		this.mInf.Resurrection();
	}

	public void PlayerCancelSurrection()
	{
		UIManager.instance.HidePanel("ResurrectPanel");
		UIManager.instance.ShowPanel("GameOverPanel");
		// Restores normal speed in case time was stopped while the revive prompt was shown.
		Time.timeScale = 1;
	}

	/**
	 * 游戏欢呼进入游戏界面
	 * 
	 */
	public void GotoGameScene()
	{
		// AppData is set to -1 here, to -2 for boss-only and to -3 for chase-only before loading;
		// SetTipUI later reads AppData as a level id.
		GameDataManager.setVal(G_DataType.AppData, -1);
		StartCoroutine(LoadGameScene());
	}

	IEnumerator LoadGameScene()
	{
		loadScene = 2;
		UIManager.instance.ShowPanel("LoadGameScenePanel");

		// Scenes are loaded by build index: 1 is the menu, and 2 to 5 are the game, level-model,
		// boss-only and chase-only scenes.
		async = Application.LoadLevelAsync(2);//开始异步加载，并返回加载的状态
		yield return async;//异步加载完成
	}

	public void GoToLevelModelScene()
	{
		StartCoroutine(LoadLevelModelScene());
	}

	IEnumerator LoadLevelModelScene()
	{
		loadScene = 3;
		UIManager.instance.ShowPanel("LoadGameScenePanel");

		async = Application.LoadLevelAsync(3);//开始异步加载，并返回加载的状态
		yield return async;//异步加载完成
		// The extra one-second wait happens after loading completes; nothing follows it in this
		// coroutine.
		yield return new WaitForSeconds(1f);
	}

	public void GotoBossOnlySceneScene()
	{
		GameDataManager.setVal(G_DataType.AppData, -2);
		StartCoroutine(LoadBossOnlyScene());
	}
	
	IEnumerator LoadBossOnlyScene()
	{
		loadScene = 4;
		UIManager.instance.ShowPanel("LoadGameScenePanel");
		
		async = Application.LoadLevelAsync(4);//开始异步加载，并返回加载的状态
		yield return async;//异步加载完成
		yield return new WaitForSeconds(1f);
	}

	public void GotoChaseOnlySceneScene()
	{
		GameDataManager.setVal(G_DataType.AppData, -3);
		StartCoroutine(LoadChaseOnlyScene());
	}
	
	IEnumerator LoadChaseOnlyScene()
	{
		loadScene = 5;
		UIManager.instance.ShowPanel("LoadGameScenePanel");
		
		async = Application.LoadLevelAsync(5);//开始异步加载，并返回加载的状态
		yield return async;//异步加载完成
		yield return new WaitForSeconds(1f);
	}

	//返回到主界面
	public delegate void OnMenuSceneLoaded();
	public void GotoMenuScene(OnMenuSceneLoaded _callBack = null)
	{
		// Clears the result flag, hides the game panel and may pick a role before starting the
		// menu load.
		instance.IsResult = false;
		//317 回到主界面，先把游戏界面花掉
		UIManager.instance.HidePanel("GameRunPanel", true);
		// Requires a levelModelTips entry with m_LevelId 1, because the returned object is
		// dereferenced without a null check.
		float probability = instance.GetLevelModelTipAttribute(1).m_sendRoleRate;

		// With an m_sendRoleRate of 0.3, about 30% of returns to the menu change the selected
		// role.
		float random = UnityEngine.Random.Range(0, 1.0f);
		if(random < probability)
		{
			if(instance.gameModel == GameModel.LevelModel)
			{
				SelectRole(GameDataManager.getVali(G_DataType.Model, false));
			}
			// When Zhanniuren is not owned, role index 4 is selected; otherwise the integer
			// Random.Range(0, 5) picks an index from 0 to 4.
			if(ItemManager.instance.GetItem((int)ItemID.Zhanniuren).Count == 0)
			{
				SelectRole(4);
			}
			else
			{
				SelectRole(UnityEngine.Random.Range(0, 5));
			}
		}
		// Resets timeScale before loading so that a paused game does not carry over into the menu.
		Time.timeScale = 1;
		callBack = _callBack;
		StartCoroutine(LoadMenuScene());
	}
	
	IEnumerator LoadMenuScene()
	{
		loadScene = 1;
		UIManager.instance.ShowPanel("LoadGameScenePanel");
		
		async = Application.LoadLevelAsync(1);//开始异步加载，并返回加载的状态
		yield return async;//异步加载完成
		// The loading panel is hidden only after the menu scene has loaded, then the menu music
		// starts and the stored callback runs.
		UIManager.instance.HidePanel("LoadGameScenePanel");
		MusicManager.instance.PlayMenuBGM();
		if(callBack != null)
			callBack();
	}
	
	
	
	
	public float GetLevelLoadProgress()
	{
		
		if(loadScene == 1)
		{
			// The menu load reports Unity's own progress, while other scenes report progress from
			// mInf; async must already be set when loadScene is 1.
			return async.progress;
		}
		else
		{
			return instance.mInf.getLoadAssetPercent();
		}
	}
	#endregion 死亡复活
	
	// 用于装备拥有的Toy,玩家新拥有的Toy总数目
	public int GetItemTotalCount()
	{
		// Sums the Count of every item tagged "card", so duplicates of one card each count.
		List<Item> proplist = ItemManager.instance.getItemsByTag("card");
		int propNum = proplist.Count;
		int num = 0;
		for(int i=0;i<propNum;i++){
			num += proplist[i].Count;
		}
		return num;
	}
	
	
	
	
	public bool IsMute
	{
		get
		{
			Debug.Log("get:"+(MsgSaveManager.getInt(MsgSaveTag.bIsMute) == 1));
			// Stored as 1 or 0 under bIsMute; any other stored value reads as not muted.
			return MsgSaveManager.getInt(MsgSaveTag.bIsMute) == 1;
		}
		set
		{ 
			Debug.Log("set:"+value);
			MsgSaveManager.save(MsgSaveTag.bIsMute, value ? 1 : 0); 	
		}
	}



    #region 支付

    /// <summary>
    /// Order of attempts: spend fragments, then coin or diamonds, then either a real-money payment
    /// or a prompt to buy the missing currency. force is true only when OnPayResult calls back
    /// after a successful payment.
    /// </summary>
    public void PayUnlockRole(int roleId, bool force = false)
    {
        if (roleId < (int)ItemID.nimakeniba)
        {
            roleId += (int)ItemID.nimakeniba;
        }

        RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);
        PayConfigItem config = PayConfigManager.getPayConfig(attr.unlockPayConfigId);
        Item roleItem = ItemManager.instance.GetItem(roleId);
        int eventType = -1;

        // Maps the role to the request code that PaymentManager returns to OnPayResult; nimakeniba
        // and any other role keep -1.
        switch ((ItemID)roleId)
        {
            case ItemID.nimakeniba:
                break;
            case ItemID.Xifeila:
                eventType = 1;
                break;
            case ItemID.Niangao:
                eventType = 2;
                break;
            case ItemID.Luotuoren:
                eventType = 3;
                break;
            case ItemID.Zhanniuren:
                eventType = 4;
                break;

            default:
                break;
        }


        // Fragments are tried first; if UseItem returns false, the method falls through to the
        // currency checks.
        if (config.buyInFragmentId > 0)
        {
            if (ItemManager.instance.UseItem(config.buyInFragmentId, config.priceInFragment))
            {
                UnlockRole(roleId);
                return;
            }
        }

        // payedType stays 0 when the config has neither a coin price nor a diamond price, and coin
        // wins when both are set.
        ItemID payedType = 0;
        int payedNum = 0;
        if (config.priceInCoin > 0)
        {
            payedType = ItemID.Coin;
            payedNum = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            payedType = ItemID.Diamond;
            payedNum = config.priceInDiamond;
        }

        if (payedType > 0)
        {
            if (ItemManager.instance.UseItem(payedType, payedNum))
            {
                UnlockRole(roleId);
                if (payedType == ItemID.Coin)
                {
                    // Reports the spend to the SDK with a label, a count of 1, the currency name
                    // and the amount.
                    SDKManager.instance.sdkInstance.buy("解锁" + roleItem.name, 1, "金币", payedNum);
                }
                else
                {
                    SDKManager.instance.sdkInstance.buy("解锁" + roleItem.name, 1, "钻石", payedNum);
                }
                return;
            }
        }

        if (config.priceInMoney > 0)
        {
            // After a successful real-money callback, force unlocks directly; otherwise a payment
            // request is started for level 1 of this role.
            if (force)
            {
                UnlockRole(roleId);
            }
            else
            {
                PaymentManager.instance.StartUpgrade(eventType, 1, roleId);
            }
        }
        else
        {
            if (payedType <= 0)
            {
                // A config with no coin, diamond or money price opens the egg UI when fragments
                // are configured and returns; otherwise an error is logged.
                if (config.buyInFragmentId > 0)
                {
                    OpenEggUI.Show(OpenEggFrom.Role, roleItem.itemId, config.buyInFragmentId, config.priceInFragment, 0);
                    return;
                }
                Debug.LogError("免费获得人物 " + roleItem.name + "???");
            }
			
            // Reached when the player could not afford the coin or diamond price; it starts a
            // purchase of that currency using priceInLess.
            if (config.priceInCoin > 0)
            {
                PaymentManager.instance.StartBuyItem(eventType, ItemID.Coin, config.priceInLess);
            }
            else if (config.priceInDiamond > 0)
            {
                PaymentManager.instance.StartBuyItem(eventType, ItemID.Diamond, config.priceInLess);
            }
        }
    }

    /// <summary>
    /// Remembers the role between PayUpgradeRole or PayMaxLevelUpgradeRold and the OnPayResult
    /// cases 10 to 13 and 20, which read it back.
    /// </summary>
    private int upgradeRoleId;

    public void PayUpgradeRole(int id)
    {
        if (id < (int)ItemID.nimakeniba)
        {
            id += (int)ItemID.nimakeniba;
        }
        upgradeRoleId = id;
        Item item = ItemManager.instance.GetItem(id);
        int eventType = -1;

        // The price comes from the config of the role's current level, so each level can cost a
        // different amount.
        RoleLevelAttr attr = RoleManager.instance.getRoleLevelAttr(item.itemId, item.Level);
        PayConfigItem config = PayConfigManager.getPayConfig(attr.upgradePayConfigId);

        if (config.buyInFragmentId > 0)
        {
            if (ItemManager.instance.UseItem(config.buyInFragmentId, config.priceInFragment))
            {
                UpgradeRole(item.itemId);
                return;
            }
        }

        // Current levels 1 to 4 map to request codes 10 to 13; any other level leaves -1.
        switch (item.Level)
        {
            case 1:
                eventType = 10;
                break;
            case 2:
                eventType = 11;
                break;
            case 3:
                eventType = 12;
                break;
            case 4:
                eventType = 13;
                break;
            default:
                break;
        }

        ItemID payedType = 0;
        int payedNum = 0;
        if (config.priceInCoin > 0)
        {
            payedType = ItemID.Coin;
            payedNum = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            payedType = ItemID.Diamond;
            payedNum = config.priceInDiamond;
        }

        if (payedType > 0)
        {
            if (ItemManager.instance.UseItem(payedType, payedNum))
            {
                UpgradeRole(item.itemId);
                if (payedType == ItemID.Coin)
                {
                    SDKManager.instance.sdkInstance.buy("升级角色" + item.name + "到" + item.Level + "级", 1, "金币", payedNum);
                }
                else
                {
                    SDKManager.instance.sdkInstance.buy("升级角色" + item.name + "到" + item.Level + "级", 1, "钻石", payedNum);
                }
                return;
            }
        }

        if (config.priceInMoney > 0)
        {
            // A money upgrade requests the next level, for example level 3 to level 4.
            PaymentManager.instance.StartUpgrade(eventType, item.Level + 1, item.itemId);
        }
        else
        {
            if (payedType <= 0)
            {
                if (config.buyInFragmentId > 0)
                {
                    OpenEggUI.Show(OpenEggFrom.UpgradeRole, item.itemId, config.buyInFragmentId, config.priceInFragment, 0);
                    return;
                }
                Debug.LogError("免费升级人物 " + item.name + "???");
            }
            
            if (config.priceInCoin > 0)
            {
                PaymentManager.instance.StartBuyItem(eventType, ItemID.Coin, config.priceInLess);
            }
            else
            {
                // Diamonds are used here whenever no coin price is set.
                PaymentManager.instance.StartBuyItem(eventType, ItemID.Diamond, config.priceInLess);
            }
        }
	}
    public void PayMaxLevelUpgradeRold(int roleId)
    {
        Debug.Log("pay max");
        upgradeRoleId = roleId;
        // Request code 20 comes back to OnPayResult, which calls UpgradeMax with the stored
        // upgradeRoleId.
        PaymentManager.instance.StartOneUpgrade(20, roleId);
	}

    public void PayPlayerResurrection(bool force = false)
    {
		BuyDiamondUI.Hide();
        // An owned revive item is spent before any price is considered.
        if (ItemManager.instance.UseItem(ItemID.FuHuo, 1))
        {
            PlayerResurrection();
        }
        else
        {
			//需要付费，弹出框
			Item tempItem = ItemManager.instance.GetItem(ItemID.FuHuo);
			// The FuHuo item's price field is used as a pay-config id.
			PayConfigItem tempPayConfigItem = PayConfigManager.getPayConfig(tempItem.price);
			
			ItemID payedType = 0;
			int payedNum = 0;
			if(tempPayConfigItem.priceInCoin > 0)
			{
				payedType = ItemID.Coin;
				payedNum =  tempPayConfigItem.priceInCoin;
			}
			else if(tempPayConfigItem.priceInDiamond > 0)
			{
				payedType = ItemID.Diamond;
				payedNum =  tempPayConfigItem.priceInDiamond;
			}

			// Until the first revive has been counted, the paid revive costs 0; for example, a
			// 20-diamond price becomes 0 when nResurectTime is 0.
			if(MsgSaveManager.getInt(MsgSaveTag.nResurectTime) < 1)
			{
				payedNum = 0;
			}
			
			if(payedType > 0)
			{
				if(ItemManager.instance.UseItem(payedType, payedNum))
				{
					PlayerResurrection();
					SDKManager.instance.sdkInstance.buy("死亡复活", 1, payedType == ItemID.Diamond ? "钻石" : "金币", payedNum);
				}
				else
				{
					// Request code 34 brings the player back to this method after buying currency,
					// so the purchase is retried.
					PaymentManager.instance.StartBuyItem(34, payedType, tempPayConfigItem.priceInLess);
				}
			}
			else
			{
				// With no currency price, the revive item is bought directly; case 30 then
				// revives, spends one FuHuo and grants 10 diamonds.
				PaymentManager.instance.StartBuyItem(30, ItemID.FuHuo, 1);
			}
		}
    }

    public void PayBuyProp(PropType type)
    {
        Item item = ItemManager.instance.GetItem((ItemID)(type));
        PayConfigItem config = PayConfigManager.getPayConfig(item.price);
        ItemID payedType = 0;
        int payedNum = 0;
        if (config.priceInCoin > 0)
        {
            payedType = ItemID.Coin;
            payedNum = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            payedType = ItemID.Diamond;
            payedNum = config.priceInDiamond;
        }

        // Whichever price field supplied payedNum, the amount is deducted in diamonds.
        if (ItemManager.instance.UseItem(ItemID.Diamond, payedNum))
        {
            if (type == PropType.Shield)
            {
                // A shield purchase adds 2 units and any other prop adds 4; the SDK report always
                // states 20 diamonds.
                ItemManager.instance.AddItem((int)type, 2);

                SDKManager.instance.sdkInstance.buy(ItemManager.instance.GetItem((int)type).name, 2, "钻石", 20);
            }
            else
            {
                ItemManager.instance.AddItem((int)type, 4);
                SDKManager.instance.sdkInstance.buy(ItemManager.instance.GetItem((int)type).name, 4, "钻石", 20);
            }
            GameObject g = UIManager.instance.GetPanel("GameRunPanel");
            // The prop is used at once only while the in-game panel is active.
            if (g != null && g.activeSelf)
            {
                g.SendMessage("UseProp", type);
            }
        }
        else
        {
			int iBuyDiamond = -1;
			BuyDiamondType eBuyDiamondType = BuyDiamondType.Type_2_d20;
			// Magnet and Shield open the diamond offer with request codes 41 and 42; any other
			// type logs an error and passes -1.
			if(type == PropType.Magnet)
			{
				iBuyDiamond = 41;
				eBuyDiamondType = BuyDiamondType.Type_d20_magnet4;
			}
			else if(type == PropType.Shield)
			{
				iBuyDiamond = 42;
				eBuyDiamondType = BuyDiamondType.Type_d20_shield4;
			}
			else
			{
				Debug.LogError("try to buy what ????");
			}
			BuyDiamondUI.Show(iBuyDiamond, eBuyDiamondType, null, 500);
        }



    }

    public void PayBuyPropInStore(PropType type)
    {
        // Each store purchase costs a fixed 20 diamonds. When diamonds run short, codes 44, 45 and
        // 43 open the diamond offer, and after payment OnPayResult routes back here to retry.
        switch (type)
        {
            case PropType.Magnet:
                if (ItemManager.instance.UseItem(ItemID.Diamond, 20))
                {
                    ItemManager.instance.AddItem((int)(ItemID.Magnet), 4);
                    UIManager.instance.showAlertTip("获得4个吸铁石");
                    SDKManager.instance.sdkInstance.buy("吸铁石", 4, "钻石", 20);
                }
				else
				{
				BuyDiamondUI.Show(44, BuyDiamondType.Type_d20_magnet4, null, 500);
				}
                break;
            case PropType.Shield:
                if (ItemManager.instance.UseItem(ItemID.Diamond, 20))
				{
					
                    ItemManager.instance.AddItem((int)(ItemID.Shield), 2);
                    UIManager.instance.showAlertTip("获得2个护盾");
                    SDKManager.instance.sdkInstance.buy("护盾", 2, "钻石", 20);
				 }
                else
                {
                    BuyDiamondUI.Show(45, BuyDiamondType.Type_d20_shield4, null, 500);
                }
                break;
            case PropType.StartRide:
                if (ItemManager.instance.UseItem(ItemID.Diamond, 20))
                {
                    ItemManager.instance.AddItem((int)(ItemID.StartRide), 2);
                    UIManager.instance.showAlertTip("获得2个鲨鱼冲刺");
                    SDKManager.instance.sdkInstance.buy("鲨鱼冲刺", 2, "钻石", 20);
                }
                else
                {
					BuyDiamondUI.Show(43, BuyDiamondType.Type_d20_shark2, null, 500);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Handles every PaymentManager result: resultCode 1 is success and any other value is failure.
    /// ReverseGameState is called first in both cases.
    /// </summary>
    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        Debug.Log("OnPayResult____" + requestCode + "__" + resultCode + "__" + chargeId + "__" + alreadyAddToUserData);

        ReverseGameState();
        if (resultCode == 1)
        {

			BuyCoinUI.Hide();
			BuyDiamondUI.Hide();
            switch (requestCode)
            {
                #region 解锁角色 1~10
                // Codes 1 to 4 re-enter PayUnlockRole with force, so the money-price step unlocks
                // directly; the fragment and currency attempts still run before it.
                case 1:
                    PayUnlockRole(1, true);
                    break;
                case 2:
                    PayUnlockRole(2, true);
                    break;
                case 3:
                    PayUnlockRole(3, true);
                    break;
                case 4:
                    PayUnlockRole(4, true);
                    break;
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					break;
                #endregion
                #region 升级 11~20
                // Codes 10, 12 and 13 run PayUpgradeRole again for the stored role, while code 11
                // upgrades it directly by one level.
                case 10:
                    PayUpgradeRole(upgradeRoleId);
                    break;
                case 11:
                    UpgradeRole(upgradeRoleId);
                    break;
                case 12:
                case 13:
                    PayUpgradeRole(upgradeRoleId);
                    break;
                case 20:
                    {
                        UpgradeMax(upgradeRoleId);
                    }
                    break;
                case 130:
                    {
                        // Restarts the lottery only if its UI exists and is active.
                        if(LotteryUI.instance != null && LotteryUI.instance.gameObject.activeSelf)
                        {
                            LotteryUI.instance.OnStart();
                        }

						break;
                    }
                #endregion
                #region 复活相关
                case 30:
                    PlayerResurrection();
                    // Case 30 revives first, then spends one of the revive items just bought and
                    // grants the 10 bonus diamonds.
                    ItemManager.instance.UseItem(ItemID.FuHuo, 1);
                    ItemManager.instance.AddItem(ItemID.Diamond, 10);
                    break;
                case 31:
                    //复活确认面板1
                    PayPlayerResurrection();
                    // Codes 31 to 33 retry the revive, close their confirm panel and grant 10, 40
                    // or 70 diamonds.
                    UIManager.instance.HidePanel("BuyDiamondTipOnResurrection6Panel");
                    ItemManager.instance.AddItem(ItemID.Diamond, 10);
                    break;
                case 32:
                    //复活确认面板2
                    PayPlayerResurrection();
                    UIManager.instance.HidePanel("BuyDiamondTipOnResurrection6Panel");
                    ItemManager.instance.AddItem(ItemID.Diamond, 40);
                    break;
                case 33:
                    //复活确认面板3
                    PayPlayerResurrection();
                    UIManager.instance.HidePanel("BuyDiamondTipOnResurrection12Panel");
                    ItemManager.instance.AddItem(ItemID.Diamond, 70);
                    break;
                case 34:
                    PayPlayerResurrection();
                    break;
                #endregion
                #region 道具 40~50

                case 40:
                    //鲨鱼冲刺
                    if (ItemManager.instance.UseItem(ItemID.Diamond, 20))
                    {
                        ItemManager.instance.AddItem((ItemID)21, 3);
                        GameRunUI.instance.UseProp(PropType.StartRide);
                    }
                    break;
                case 41:
                    //吸铁石
                    if (ItemManager.instance.UseItem(ItemID.Diamond, 20))
                    {
                        ItemManager.instance.AddItem((ItemID)20, 5);
                        GameRunUI.instance.UseProp(PropType.Magnet);
                    }
                    break;
                case 42:
                    //护盾
                    if (ItemManager.instance.UseItem(ItemID.Diamond, 20))
                    {
                        ItemManager.instance.AddItem((ItemID)3, 3);
                        GameRunUI.instance.UseProp(PropType.Shield);
                    }
                    break;
                case 43:
                    PayBuyPropInStore(PropType.StartRide);
                    break;
                case 44:
                    PayBuyPropInStore(PropType.Magnet);
                    break;
                case 45:
                    PayBuyPropInStore(PropType.Shield);
                    break;
                case 46:
                    // Double coin is only turned on outside the Menu scene;
                    // AddPlayerSingleRoundCurrency then doubles every pickup.
                    if (LTUIInterface.instance.IsRowing())
                    {
						mInf.setDoubleCoin(true);
                    }
                    break;
                case 50:
                    //一键购买，护盾X5，吸铁石X5，鲨鱼冲刺X5，钻石X20
				
                    UIManager.instance.showAlertTip("获得护盾x5 \n吸铁石x5 \n鲨鱼冲刺x5 \n钻石x20");
                    ItemManager.instance.AddItem((ItemID)3, 5);
                    ItemManager.instance.AddItem((ItemID)20, 5);
                    ItemManager.instance.AddItem((ItemID)21, 5);
                    ItemManager.instance.AddItem((ItemID)1, 20);
                    break;
				case 101:
					 GameObject obj =  UIManager.instance.GetPanel("StorePanel");
					if(obj != null && obj.activeSelf)
					{
					}
					break;
                    #endregion
                case 140:
                    break;
                case 141:
                    // Gives each of the five pets starting at Xiaoguai that is not yet owned, and
                    // leaves owned ones unchanged.
                    for (int i = 0; i < 5; i++)
                    {
                        if (ItemManager.instance.GetItem((int)(ItemID.Xiaoguai + i)).Count <= 0)
                            ItemManager.instance.AddItem((int)(ItemID.Xiaoguai + i), 1);
                    }
                    UIManager.instance.HidePanel("GifPanel");
                    break;
                case 150:
					BuyCoinUI.Hide();
					BuyDiamondUI.Hide();
                    // Tells the skill manager that the purchase succeeded, if the in-game UI
                    // exists.
                    if (GameRunUI.instance != null)
                    {
                        GameRunUI.instance.mUISkillManager.OnBuySkillResult(true);
                    }
                    break;
            }
        }
        else
        {
			// On failure, both purchase dialogs are closed; only code 150 acts, reporting the
			// failure to the skill manager.
			BuyCoinUI.Hide();
			BuyDiamondUI.Hide();
            switch (requestCode)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 10:
                case 11:
                case 12:
                case 13:
                case 20:
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                    break;
                case 40:
                case 41:
                case 42:
                    break;
                case 50:
                case 130:
                    break;
                case 140:
                case 141:
                    break;

				case 150:
				if(GameRunUI.instance != null)
				{
					GameRunUI.instance.mUISkillManager.OnBuySkillResult(false);
				}
				break;

            }
        }
    }

    #endregion 支付





    #region 宠物
    public GameObject GetPetModelByID(int id)
    {
        return LTUITest.instance.GetPetModelByID(id);
    }
    #endregion 宠物

    #region DroneGame

    public void ReverseGameState()
    {
        this.mInf.ReverseGameState();
    }

    public void SaveGameStateAndPause()
    {
        this.mInf.SaveGameStateAndPause();
    }

    public bool IsGameRunState()
    {
        return this.mInf.IsGameRunState();
    }
    
    // Next Item drop distance
    public int GetNextCardDistance()
    {
        // The integer Random.Range excludes its maximum; for example, 100 and 200 give 100..199.
        return UnityEngine.Random.Range(ItemDropMgr.instance.CardMinDistance, ItemDropMgr.instance.CardMaxDistance);
    }

    public int AcquriedToyCardDistance
    {
        get
        {
            return this.acquiredToyCardDistance;
        }
        set
        {
            this.acquiredToyCardDistance = value;
        }
    }

    public int DisCheck
    {
        get
        {
            return this.disCheck;
        }
        set 
        {
            this.disCheck = value;
        }
    }

    public bool IsPre1000
    {
        get
        {
            return this.isPre1000;
        }
        set
        {
            this.isPre1000 = value;
        }
    }

    public bool IsRowing()
    {
        UnityEngine.Debug.Log("now scene is " + Application.loadedLevelName);

        // Any loaded scene not named "Menu" counts as gameplay, and the scene name is logged on
        // every call.
        if (Application.loadedLevelName != "Menu")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public Vector3 GetEnemyPosition()
    {
        return new Vector3(0, 0, 0);
    }

    public void SetEnemyPosition (Vector3 enemyPosition, int distance )
    {
        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.ShowTargetEnemy(enemyPosition, distance);
        }
        else
        {
            Debug.Log("GameRunUI.instance == null");
        }
    }

    public void SetEnemyPosition(int distance)
    {
        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.ShowTargetEnemy(distance);
        }
        else
        {
            Debug.Log("GameRunUI.instance == null");
        }
    }

    public void SetIsShowEnemy( bool isShow )
    {
        // The guard checks that the panel exists, but the call goes through GameRunUI.instance.
        if (UIManager.instance.GetPanel("GameRunPanel") != null)
        {
            UnityEngine.Debug.Log("SetIsShowEnemy    " + isShow);
            GameRunUI.instance.SetEnemyShow(isShow);
        }
        else
        {
            UnityEngine.Debug.Log("GameRunUI.instance == null");
        }
    }

    //点击道具生成
    public void CreateClickItem(Vector3 createPosition, int id, float lifeTime)
    {
        if (GameRunUI.instance != null)
        {
            UnityEngine.Debug.Log("CLICK " + id + "is create");
            // Camera.mainCamera is the legacy accessor for the main camera, which turns the world
            // position into screen pixels.
            Vector3 temp = UnityEngine.Camera.mainCamera.WorldToScreenPoint(createPosition);
            // Maps screen pixels onto a 720x1280 space centred at the origin; on a 1080x1920
            // screen, the point (540, 960) becomes (0, 0) and (1080, 1920) becomes (360, 640).
            Vector3 position = new Vector3(temp.x / UnityEngine.Screen.width * 720f - 360f, temp.y / UnityEngine.Screen.height * 1280f - 640f, 0);
            GameRunUI.instance.CreateClick(position, id, lifeTime);
        }
        else
        {
            UnityEngine.Debug.Log("GameRunUI.instance == null");
        }
    }

    public void TapClickItem(int id = 0)
    {
        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.ClickTheItem(id);
        }
        else
        {
            UnityEngine.Debug.Log("GameRunUI.instance == null");
        }
    }

    //设置黄色深海效果
    public void ShowBlankView(float time )
    {
        if(GameRunUI.instance!= null)
        {
            GameRunUI.instance.ShowBlankView(time);
        }
    }

    public void ShowWaterView(float time = 0.5f)
    {
        if (GameRunUI.instance != null)
        {
            GameRunUI.instance.ShowWaterAnima(time);
        }
    }

    #region 是否有无限次的活动    
    public bool IsAllRoleUnlock()
    {
        // Indices 0 to 4 are shifted by IsRoleUnlock into role item ids.
        for (int i = 0; i < 5; i++)
        {
            if (!IsRoleUnlock(i))
            {
                return false;
            }
        }
        return true;
    }

    public bool IsAllRoleUpgradeToMax()
    {
        for (int i = 0; i < 5; i++)
        {
            // Uses the literal 5, which matches GetRoleMaxLevel.
            if (GetRoleLevel(i) < 5)
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region 角色宠物动画
    public void PlayPlayerAni()
    {
        // Starting by name allows StopCoroutine with a string to cancel a pending run, so rapid
        // calls restart the delay instead of stacking.
        StopCoroutine("PlayPlayerAnim");
        StartCoroutine("PlayPlayerAnim");
    }

    IEnumerator PlayPlayerAnim()
    {
        yield return new WaitForSeconds(0.01f);

        // The integer Random.Range(1, 3) yields 1 or 2.
        mInf.PlayRoleChoiceAnima(UnityEngine.Random.Range(1, 3));

    }

    public void PlayPetAnim(int petId)
    {
        StopCoroutine("doPlayIdleAni");
        // Same restart pattern as PlayPlayerAni, with the pet id passed as the coroutine argument.
        StartCoroutine("doPlayIdleAni", petId);
    }
    IEnumerator doPlayIdleAni(int id)
    {
        UnityEngine.Debug.Log("doPlayIdleAni start");
        yield return new WaitForSeconds(0.01f);
        LTUIInterface.instance.mInf.PlayChoiceAnima(id);
        UnityEngine.Debug.Log("doPlayIdleAni end");
    }
    IEnumerator PlayNeedPetAnim()
    {
        yield return new WaitForSeconds(0.1f);

        LTUIInterface.instance.mInf.PlayNeedPetAni();

    }



    #endregion
    #endregion DroneGame


    #region 闯关模式
    /// <summary>
    /// 得到关卡信息
    /// </summary>
    /// <param name="level">等级</param>
    /// <returns>关卡信息</returns>
    public LevelModelTipAttribute GetLevelModelTipAttribute(int level)
    {
        // Returns the first entry whose m_LevelId matches, or null; foreach throws if
        // levelModelTips was never assigned.
        foreach (var t in levelModelTips)
        {
            if (t.m_LevelId == level)
            {
                return t;
            }
        }
        return null;
    }

    public void ShowTestPetPanl()
    {
        UnityEngine.Debug.Log("showTestPet");
        // The flag is set before the guide is shown.
        IsTestPet = true;
        GameRunUI.instance.mGuidUI.Show(true);
    }

    public bool IsTestPet
    {
        get
        {
            return this.isTestPet;
        }
        set
        {
            this.isTestPet = value;
        }
    }

    /// <summary>
    /// 设置胜利后的界面效果
    /// </summary>
    /// <param name="IsWin">是否胜利</param>
    /// <returns>是否弹出界面</returns>
    public bool SetTipUI(bool IsWin)
    {
        // AppData holds the level id, so the scene-load markers -1, -2 and -3 only find a tip if
        // an entry uses that id.
        int levelID = GameDataManager.getVali(G_DataType.AppData, false);
        LevelModelTipAttribute tipAttribute = instance.GetLevelModelTipAttribute(levelID);
        // With no tip entry, or a win on a level whose success model is 0, no popup is shown.
        if (tipAttribute == null || (tipAttribute.m_SuccessTipModel == 0 && IsWin))
        {
            return false;
        }

        if (tipAttribute.IsRandom == 0)
        {
            if (IsWin)
            {
                if (IsAllGet())
                {
                    return false;
                }
                // Success model 5 shows the buy-item tip for m_ItemId instead of the result tip.
                if (tipAttribute.m_SuccessTipModel == 5)
                {
                    BuyItemTipUI.Show(tipAttribute.m_ItemId, tipAttribute.m_SuccessTipInfo);
					
                    return true;
                }
                LevelModelResultTipUI.Show(IsWin, tipAttribute.m_SuccessTipModel, tipAttribute.m_RoleId, tipAttribute.m_PetId, tipAttribute.m_SuccessTipInfo);
            }
            else
            {
                LevelModelResultTipUI.Show(IsWin, tipAttribute.m_FailTipModel, tipAttribute.m_RoleId, tipAttribute.m_PetId, tipAttribute.m_FailTipInfo);
            }
        }
        else
        {
            // The unbraced if makes the IsAllGet check apply only to wins; a loss goes straight to
            // the popup.
            if (IsWin)
                if (IsAllGet())
                {
                    return false;
                }

            // The random branch picks a model from 1 to 4 (the maximum is excluded) with role 0,
            // pet 4 and no text.
            LevelModelResultTipUI.Show(IsWin, UnityEngine.Random.Range(1, 5), 0, 4, null);
        }
        return true;
    }

    public bool IsAllGet()
    {
        // m_OnBoatPetId of -1 means no pet is on the boat, so the pet evolution check is skipped.
        if(PetManager.SharedPetManager().m_OnBoatPetId == -1)
        {
            return GetRoleLevel(LTUIInterface.instance.GetSelectedRoleId()) >= 5 && 
                PetManager.SharedPetManager().IsAllPetGot()
                && LTUIInterface.instance.IsAllRoleUnlock();
        }
        else
        {
            // With a pet on the boat, its m_EvoLevel must also be at least 5.
            return GetRoleLevel(LTUIInterface.instance.GetSelectedRoleId()) >= 5 && 
                PetManager.SharedPetManager().IsAllPetGot()
                && LTUIInterface.instance.IsAllRoleUnlock() && PetManager.SharedPetManager().GetPetAttribute(PetManager.SharedPetManager().m_OnBoatPetId).m_EvoLevel >= 5;
        }
    }
    #endregion

    public int GetTopDepth()
    {
        // Takes the absolute z of the top panel's local position, truncated to int.
        return (int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z);
    }

    public static void OnPayEvent(bool isReq)
    {
        if (isReq)
        {
            // When a payment request starts while the game is running, the state is saved and the
            // game paused; an isReq of false is ignored.
            if (instance.IsGameRunState())
            {
                instance.SaveGameStateAndPause();
            }
        }
    }

    public void ToPetPanel(int petid)
    {
    }

    public void ToDiamondPanel()
    {
        UIManager.instance.ShowPanel("StorePanel");
    }

    public void ToCatPanel()
    {
    }

    public void ToRolePanel(int roleId = 104)
    {
    }

    public void ToVipPanel()
    {
    }

    public bool IsResult
    {
        get
        {
            return this.isResult;
        }
        set
        {
            this.isResult = value;
        }
    }

	public string GetSkillName(int skillId)
	{
		// Skill ids are resolved to item ids by mInf; an item id of 0 or less returns null instead
		// of a name.
		int itemId = instance.mInf.getSkillItemId(skillId);
		if(itemId>0){
			return ItemManager.instance.GetItem(itemId).name;
		}
		return null;
	}
}
