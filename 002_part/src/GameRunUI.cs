/*
 * Runs the in-run heads-up display. It listens for coin, item-count and pet-pickup events, keeps
 * the heart, prop, card, diamond and distance counters in step with game data, and uses coroutines
 * to fly reward sprites toward their counters before crediting them. OnEnable resets the skill
 * manager, prop manager, tutorial guide and the card icons for each mode whenever the panel is
 * enabled. Update drives the time slowdown, toy-card awards, distance milestones, prop and skill
 * cooldowns and the lifetime of tap targets. Cards won during the run collect in VecTempCardNum
 * and only reach the item store when saveCardNum is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using AssemblyCSharp;


public class GameRunUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts reach whichever instance woke last.
    /// </summary>
    public static GameRunUI instance;
    public Transform Hearts;
    public GameObject[] boxObjects;

    public UILabel shieldNum;
    public UILabel magnetNum;
    public UILabel ridesharkNum;

    /// <summary>
    /// maxLife is read from the role level of roleId, and Flush refills curLife to it.
    /// </summary>
    int maxLife;
    int curLife;
    int roleId;
	public UILabel currentCoin;
	public UILabel currentScore;
    public UILabel currentDiamond;

	public UILabel currentDistance;
	public GameObject Gold50Particle;
	public GameObject Gold100Particle;
	public GameObject ToyCardParticle;
    public GameObject BrokeSmoke;

	public GameObject distancePanel;
	public UILabel distanceLabel;
	/// <summary>
	/// Set by GamePauseToBuyProp from its bFromPay argument; only the value 1 makes it true.
	/// </summary>
	public bool bIsFromPayBack = false;
	public GameObject BtnUseShield;
	public GameObject BtnUseMagnet;
	public GameObject BtnUsePetSkill;

	public GameObject doubleCoinObj;
	public UISprite coinObj;
	public GameObject goldIcon;
    public GameObject PKBossFinish;
    public GameObject PKBossTutorial;
    public GameObject TutorialLeft;
    public GameObject TutorialUp;
    /// <summary>
    /// These two flags are pushed to TutorialLeft and TutorialUp by UpdateArrow on every frame
    /// while the tutorial is not hidden.
    /// </summary>
    public bool firstArrow = false;
    public bool secondArrow = false;
    public bool isHideTutorial = false;
	public UISprite bingganSprite;
	public UISprite coinBagSprite;
	public UISprite propItemSprite;
	public UISprite xiaobaiSprite;

	public GameObject bxIcon;
	public UILabel bxNumLabel;
	public UISprite baoxiangSprite;
	public GameObject[] cardIcon;
	public UILabel[] cardNumLabel;
	public UISprite cardSprite;
	public UISprite toyCardSprite;
	public UISprite magnetSprite;
	public UISprite shieldSprite;
	public UISprite rideSharkSprite;
	
	public GameObject sharkPanel;
	public GameObject[] sharkIcons;
	public GameObject targetPet;
	public UILabel targetDistance;

	public UISprite MagnetCDIcon;
	public UISprite ShieldCDIcon;
	public UISprite SharkCDIcon;
	/// <summary>
	/// Point in screen pixels set in OnEnable: half the width across and two fifths of the height
	/// up. Reward sprites start here after half the screen size is subtracted to give centred UI
	/// coordinates.
	/// </summary>
	public Vector3 playerPositionInScreen;
	Camera Cam;
	public UILabel addCoinLabel;

	LTUIInterface ltuiInterface;
	public Vector3 targetEnemyPosition;
	public GameObject targetEnemy; 
	public UILabel enenyDistance;

	public GameObject clickPrefab;
	public Transform clickParent;
	public float clickUsefulDistance = 100;

    public LTAlphaAnima blankAnima;
    public LTAlphaAnima waterAnima;

    float p;
    public AnimationCurve aniCurve;

    void Awake()
    {
        instance = this;
        // Start reads this same tag back, so the boss tutorial begins unhidden after each Awake
        // unless the tag is changed in between.
        MsgSaveManager.save(MsgSaveTag.bHidePKBossTutorial, 0);
    }

   
	void Start()
	{
        // These listeners are removed in OnDestroy, not OnDisable, so they stay registered while
        // the panel is disabled.
        GameEventDispatcher.addListener("G_CollectionCoinEvent", OnCoinCollectEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent",OnItemCountChangeEvent);
        GameEventDispatcher.addListener("PickUpPetEvent", OnPickUpPetEvent);
      
        InitPropManager();

        // Any nonzero saved value hides the boss tutorial.
        if (MsgSaveManager.getInt(MsgSaveTag.bHidePKBossTutorial) == 0)
        {
            isHideTutorial = false;
        }
        else
        {
            isHideTutorial = true;
        }

        SetPKBossTutorial();
	}

    /// <summary>
    /// Clears PropManger and registers the magnet, shield and ride items in that order, each bound
    /// to its cooldown sprite and count label. Update loops over PropManger.items up to propCount,
    /// so propCount must be raised once for every AddPropItem.
    /// </summary>
    void InitPropManager()
    {
        PropManger.Clear();
        
        PropItem magnetProp = new PropItem();
        magnetProp.itemId = ItemID.ItemIDMagnet;
        magnetProp.type = PropType.Magnet;
        magnetProp.spLogo = MagnetCDIcon;
        magnetProp.labPropNum = this.magnetNum;
        magnetProp.Reset();
       
        PropManger.AddPropItem(magnetProp);
        propCount ++;

        PropItem shieldProp =new PropItem();
        shieldProp.itemId = ItemID.ItemIDShield;
        shieldProp.type = PropType.Shield;
        shieldProp.spLogo = ShieldCDIcon;
        shieldProp.labPropNum = this.shieldNum;
        shieldProp.Reset();
        PropManger.AddPropItem(shieldProp);
        propCount++;

        PropItem rideProp = new PropItem();
        rideProp.type = PropType.StartRide;
        rideProp.itemId = ItemID.ItemIDRidePropID;
        rideProp.spLogo = SharkCDIcon;
        rideProp.labPropNum = this.ridesharkNum;
        rideProp.Reset();
        PropManger.AddPropItem(rideProp);
        propCount++;

      

    }

	void OnDestroy()
	{
        GameEventDispatcher.removeListener("G_CollectionCoinEvent", OnCoinCollectEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent",OnItemCountChangeEvent);
        GameEventDispatcher.removeListener("PickUpPetEvent", OnPickUpPetEvent);
    }

    void OnEnable()
    {
        Debug.Log("gamerun onenable begin");
        ltuiInterface = LTUIInterface.instance;
        // The skill manager is built and wired to the skill button sprites only on the first
        // enable; later enables just reset it below.
        if (mUISkillManager == null)
        {
            mUISkillManager = new UISkillManager();
            mUISkillManager.Init(btnSkill, spSkillLogo, spCDLogo, spFinger, rlLock);
        }
        InitHideObeject();
        SetPKBossTutorial();
        Flush();

        targetEnemy.SetActive(false);
        Debug.Log("enemy hide");
        mUISkillManager.InitIsGuid();
        // -1 resets the skill with no pet, the same value Flush uses; OnPickUpPetEvent passes real
        // pet ids.
        mUISkillManager.Reset(-1);
        mUISkillManager.cdRemain = 0;
        mUISkillManager.isCDing = false;
        PropManger.Reset();
        PKBossFinish.SetActive(false);

        mGuidUI.InitShowCount();
        mGuidUI.InitHasGuid();
        mGuidUI.isTimeSlow = false;
        spFinger.gameObject.SetActive(false);

        CheckUseBtnValid();
        // Chase mode hides the treasure-box counter and shows the four card counters; boss mode
        // hides the cards; any other mode leaves both as they were. cardIcon and cardNumLabel need
        // at least four entries.
        if (GameModel.ChaseModel == ltuiInterface.gameModel)
        {
            bxIcon.active = false;
            bxNumLabel.active = false;
            for (int iTmp = 0; iTmp < 4; iTmp++)
            {
                cardIcon[iTmp].active = true;
                cardNumLabel[iTmp].active = true;
            }
        }
        else if (GameModel.BossModel == ltuiInterface.gameModel)
        {
            for (int iTmp = 0; iTmp < 4; iTmp++)
            {
                cardIcon[iTmp].active = false;
                cardNumLabel[iTmp].active = false;
            }
        }
       
        // Cam is used by ShowBrokenSmoke; ShowTargetEnemy caches its own camera in mainCamera.
        Cam = Camera.mainCamera;
        HideDistancePanel();
        RefreshCollectCoin();

        UpdateDiamond();
        // Clears the gate that Update closes after each toy-card award.
        canPlayCard = true;
		// For example, a 1280 by 720 screen gives (640, 288, 0).
		playerPositionInScreen = new Vector3(Screen.width / 2f, Screen.height * 2f / 5f, 0);

        Debug.Log("gamerun onenable end");
    }

    public void SetPKBossTutorial()
    {
        // The tutorial shows only in boss mode while isHideTutorial is false, and both arrows
        // start cleared.
        PKBossTutorial.SetActive((LTUIInterface.instance.gameModel == GameModel.BossModel) && !isHideTutorial);
        firstArrow = false;
        secondArrow = false;
    }

    private void UpdateArrow()
    {
        // Runs every frame from Update; once the tutorial is hidden, the whole tutorial object is
        // kept off.
        if (!isHideTutorial)
        {
            TutorialUp.SetActive(secondArrow);
            TutorialLeft.SetActive(firstArrow);
        }
        else
        {
            PKBossTutorial.SetActive(false);
        }
    }

    public delegate void CallBack();

    /// <summary>
    /// Plays the first TweenPosition on PKBossFinish. The second tween is started by
    /// FinishAnimationEventDelegate. A null callback keeps any callback stored earlier.
    /// </summary>
    public void StartFinishAnimation(CallBack callBack = null)
    {
        PKBossFinish.SetActive(true);
        TweenPosition[] tpArr = PKBossFinish.GetComponents<TweenPosition>();
        tpArr[0].ResetToBeginning();
        tpArr[0].PlayForward();
        if (callBack != null)
            mCallBack = callBack;
    }

    /// <summary>
    /// Needs a second TweenPosition on PKBossFinish. onFinished is cleared first so repeated calls
    /// do not stack handlers. Only when a callback is stored does the tween end by running it and
    /// then hiding the panel; without one, the panel stays active.
    /// </summary>
    public void FinishAnimationEventDelegate()
    {
        TweenPosition[] tpArr = PKBossFinish.GetComponents<TweenPosition>();
        tpArr[1].ResetToBeginning();
        tpArr[1].PlayForward();
        tpArr[1].onFinished.Clear();
        if (mCallBack != null)
        {
            tpArr[1].onFinished.Add(new EventDelegate(this.ExecuteCallBack));
            tpArr[1].onFinished.Add(new EventDelegate(this.SetPKBossFinishOff));
        }
    }

    public void ExecuteCallBack()
    {
        if (mCallBack != null)
            mCallBack();
    }

    public void SetPKBossFinishOff()
    {
        if (PKBossFinish.activeSelf)
            PKBossFinish.SetActive(false);
    }

    CallBack mCallBack;

    void InitHideObeject()
    {
        distancePanel.SetActive(false);
        toyCardSprite.gameObject.SetActive(false);
        baoxiangSprite.gameObject.SetActive(false);
        bingganSprite.gameObject.SetActive(false);
        coinBagSprite.gameObject.SetActive(false);
        propItemSprite.gameObject.SetActive(false);
        xiaobaiSprite.gameObject.SetActive(false);
        mGuidUI.rlContent.SetActive(false);
    }

    public void UpdateTargetPet()
    {
    }

	void ShowDistancePanel(int miter)
	{
		// Level and boss modes never show the milestone banner.
		if (ltuiInterface.gameModel == GameModel.LevelModel||ltuiInterface.gameModel==GameModel.BossModel)
			return;
		distancePanel.SetActive(true);
        TweenPosition[] tween = distancePanel.GetComponents<TweenPosition>();
        foreach (TweenPosition tw in tween)
        {
            tw.ResetToBeginning();
            tw.enabled = true;
        }
        // The label shows the mark just passed: with DisCheck 3 and miter 1000 it reads 3000米,
        // because Update raises DisCheck only after this call.
        distanceLabel.text = (ltuiInterface.DisCheck * miter) + "米";
    }

    public void ShowBlankView(float time)
    {
        if (blankAnima != null)
        {
            // The speed is 1/time, so time must be nonzero; for example, 0.5 s gives a speed of 2.
            // The blank view runs with a negative speed and the water effect with a positive one.
            blankAnima.startSpeed = -1 / time;
            blankAnima.reset();
            blankAnima.startIntro(false);
        }
    }

    public void ShowWaterAnima(float time = 0.5f)
    {
        if (waterAnima != null)
        {
            waterAnima.startSpeed = 1 / time;
            waterAnima.reset();
            waterAnima.startIntro(false);
        }
    }

	public void HideDistancePanel()
	{
		// Only level mode skips hiding, while ShowDistancePanel also skips boss mode.
		if (ltuiInterface.gameModel == GameModel.LevelModel)
			return;
		distancePanel.SetActive(false);
	}

	/// <summary>
	/// Redraws the first maxLife hearts from the given count without storing it in the curLife
	/// field.
	/// </summary>
	void OnPlayerHurt(int curLife)
	{
		for (int i = 0; i < maxLife; i++)
		{
            // Hearts are children named heart1, heart2 and so on. With maxLife 3 and curLife 1,
            // heart1 gets the full sprite and heart2 and heart3 the empty one.
            Hearts.FindChild("heart" + (i + 1)).GetComponent<UISprite>().spriteName = i < curLife ? "xr_manxin" : "xr_kongxin";
            Hearts.FindChild("heart" + (i + 1)).GetComponent<UISprite>().MakePixelPerfect();
		}
	}


	/// <summary>
	/// Refills life to the role's maximum, resets the skill to no pet, and refreshes the prop
	/// counts, the box count and each card count. maxLife and curLife must be set before
	/// UpdateHearts reads them.
	/// </summary>
	public void Flush()
	{
		roleId = GameDataManager.getCurrentRoleId();
        maxLife = ltuiInterface.GetRoleLevel(roleId);
        curLife = maxLife;
        UpdateHearts();
        mUISkillManager.Reset(-1);
		UpdatePropNum();

        bxNumLabel.text = GameDataManager.getVali(PickUpType.pickXiangZi).ToString();
        for (int iTmp = 0; iTmp < 4; iTmp++)
        {
            // Card slot i maps to item ID ItemIDCardMonkey + i. Each label shows this run's
            // uncommitted count plus the count already stored.
            cardNumLabel[iTmp].text = (getCardNumByID((int)ItemID.ItemIDCardMonkey + iTmp) + ItemManager.instance.GetItem(ItemID.ItemIDCardMonkey + iTmp).Count).ToString();
        }
    }

    public int getCardNumAll()//得到总共有多少卡片
    {
        int iReturn = 0;
        for (int iTmp = 0; iTmp < VecTempCardNum.Length; iTmp++)
            iReturn += VecTempCardNum[iTmp];
        return iReturn;
    }

    public int getCardNumByID(int id)//得到某种卡片的本次奖励
    {
        // IDs outside the range ItemIDCardMonkey to ItemIDCardTV return 0, and addCardNumByID
        // ignores them in the same way.
        if(id>=(int)ItemID.ItemIDCardMonkey && id <= (int)ItemID.ItemIDCardTV)
            return VecTempCardNum[id - (int)ItemID.ItemIDCardMonkey];
        return 0;
    }

    public void updateCardNumByID(ItemID id)//刷新其他卡片的显示数量
    {
        for (int iTmp = 0; iTmp < 4; iTmp++)
        {
            // Refreshes every card label except the slot of id itself; for example,
            // ItemIDCardMonkey + 2 skips index 2.
            if (iTmp != (int)id - (int)ItemID.ItemIDCardMonkey)
                cardNumLabel[iTmp].text = (getCardNumByID((int)ItemID.ItemIDCardMonkey + iTmp) + ItemManager.instance.GetItem(ItemID.ItemIDCardMonkey + iTmp).Count).ToString();
        }
    }

    public void addCardNumByID(int id, int num)//增加本次累计获得的卡片数
    {
        if (id >= (int)ItemID.ItemIDCardMonkey && id <= (int)ItemID.ItemIDCardTV)
            VecTempCardNum[id - (int)ItemID.ItemIDCardMonkey] += num;
    }

    /// <summary>
    /// Adds each run total to ItemManager and zeroes it, so a second call adds nothing more.
    /// </summary>
    public void saveCardNum() //将本次累计获得的卡片数加入物品并清零
    {
        for (int iTmp = 0; iTmp < VecTempCardNum.Length; iTmp++)
        {
            ItemManager.instance.AddItem(ItemID.ItemIDCardMonkey + iTmp, VecTempCardNum[iTmp]);
            VecTempCardNum[iTmp] = 0;
        }
    }


    public void ShowGold50(GameObject obj)
	{
		Vector3 playerPosition = playerPositionInScreen;
		// Converts to centred coordinates and lifts the point 200 units. On a 1280 by 720 screen
		// the default point gives (0, 128, 0): 288 - 360 + 200.
		playerPosition=new Vector3(playerPosition.x-Screen.width*0.5f,playerPosition.y-Screen.height*0.5f+200,0);

		GameObject goldObj=null;
		// During double coin, the larger 100-coin burst is shown.
		if (ltuiInterface.mInf.isDoubleCoin())
		{
			goldObj = (GameObject)Instantiate(Gold100Particle);
		}
		else
		{
			goldObj = (GameObject)Instantiate(Gold50Particle);
		}
		goldObj.transform.parent = transform;
		goldObj.transform.localPosition = playerPosition;
	}

	public void ShowOnlyStarParticle(GameObject obj)
	{
		Vector3 playerPosition = playerPositionInScreen;
		playerPosition=new Vector3(playerPosition.x-Screen.width*0.5f,playerPosition.y-Screen.height*0.5f+200,0);
		
		GameObject goldObj=null;
		goldObj = (GameObject)Instantiate(ToyCardParticle);
		goldObj.transform.parent = transform;
		goldObj.transform.localPosition = playerPosition;
	}

    public void ShowBrokenSmoke(Vector3 objPosition)
    {
        // Relies on Cam having been set in OnEnable.
        Vector3 obstaclePosition = Cam.WorldToScreenPoint(objPosition);
		
        obstaclePosition = new Vector3(obstaclePosition.x - Screen.width * 0.5f, obstaclePosition.y - Screen.height *0.5f, 0);
        GameObject go = (GameObject)Instantiate(BrokeSmoke);
        go.transform.parent = transform;
        go.transform.localPosition = obstaclePosition;
    }

	public void ShowRandomMissionAward(RandomMissionType type)
	{
		switch (type)
		{
			case RandomMissionType.TresureBox:
				// The box is added to the drop manager and then flies to the box counter, which
				// rereads its count when the flight lands.
				ItemDropMgr.AddBox();
				PlayBoxAni();
				UIManager.instance.showAlertTip ("获得宝箱");
			break;

			case RandomMissionType.CoinBag:
        	// StopCoroutine by name only stops coroutines that were started by name, which is why
        	// the start below also uses the string form.
        	StopCoroutine("MoveToCoinBagSprite");
        	StartCoroutine("MoveToCoinBagSprite");
				UIManager.instance.showAlertTip ("获得钱袋");
			break;

			case RandomMissionType.PropItem:
				StopCoroutine("MoveToPropItemSprite");
				// The integer Random.Range excludes its upper bound, so the type is 1, 2 or 3.
				StartCoroutine("MoveToPropItemSprite",UnityEngine.Random.Range(1,4));
			break;

			case RandomMissionType.Xiaobai:
				// This is not stopped first, so several of these flights can run at once.
				StartCoroutine("MoveToXiaobaiSprite");
			break;

			default:
			break;
		}
	}

	/// <summary>
	/// Flies the double-coin sprite into the gold icon, pulses the icon, and then credits
	/// FloorToInt(target * 0.5) coins, which is 25000 while target keeps its initial 50000.
	/// </summary>
	IEnumerator showDoubleCoin()
	{
		doubleCoinObj.transform.localPosition=Vector3.zero;
		doubleCoinObj.gameObject.SetActive(true);

		while (Vector3.Distance(doubleCoinObj.transform.position,goldIcon.transform.position) > 0.02f)
        {
            // Each frame covers three times deltaTime of the remaining gap, so the sprite only
            // approaches its target. The 0.02 threshold is what ends the loop.
            doubleCoinObj.transform.position=Vector3.Lerp(doubleCoinObj.transform.position,goldIcon.transform.position,Time.deltaTime*3f);
            doubleCoinObj.transform.localScale=Vector3.Lerp(doubleCoinObj.transform.localScale,Vector3.one*0.1f,Time.deltaTime*3f);
			yield return null;
		}

        doubleCoinObj.gameObject.SetActive(false);
        // Pulses the icon to 1.1 and back to 1, taking 0.2 s for each step.
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
		ltuiInterface.AddPlayerSingleRoundCurrency(ItemID.ItemIDCoin, Mathf.FloorToInt(target*0.5f));
        yield return new WaitForSeconds(0.2f);

    }

	IEnumerator MoveToXiaobaiSprite()
	{
		xiaobaiSprite.gameObject.SetActive(true);
		Vector3 target=new Vector3(0,-185,0);
		// Moves in local space toward (0, -185, 0) and stops within 10 units.
		while (Vector3.Distance(xiaobaiSprite.transform.localPosition,target) > 10f)
        {
            xiaobaiSprite.transform.localPosition=Vector3.Lerp(xiaobaiSprite.transform.localPosition,target,Time.deltaTime*3f);
			yield return null;
		}
		xiaobaiSprite.gameObject.SetActive(false);
	}

	IEnumerator MoveToBoxSprite()
	{
		Vector3 playerPosition=playerPositionInScreen;
		// Starts at the player's point in centred coordinates, without the 200 lift used by the
		// particles.
		baoxiangSprite.transform.localPosition=new Vector3(playerPosition.x-Screen.width*0.5f,playerPosition.y-Screen.height*0.5f,0);
		baoxiangSprite.gameObject.SetActive(true);
		
		while (Vector3.Distance(baoxiangSprite.transform.position,bxIcon.transform.position) > 0.02f)
        {
            baoxiangSprite.transform.position=Vector3.Lerp(baoxiangSprite.transform.position,bxIcon.transform.position,Time.deltaTime*3f);
			yield return null;
		}
        baoxiangSprite.gameObject.SetActive(false);
        TweenScale.Begin(bxIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(bxIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
        bxNumLabel.text = GameDataManager.getVali(PickUpType.pickXiangZi).ToString();
        yield return new WaitForSeconds(0.2f);

    }

    void ResetAddCoinLabel()
    {
    }

    /// <summary>
    /// The reward waiting for a food sprite to land: PlayBingGanAni parses it from a string,
    /// MoveToBingGanSprite grants it on arrival and then zeroes both values.
    /// </summary>
    int g_data_type = 0;
    int g_data_num = 0;

    IEnumerator MoveToBingGanSprite(int type)
	{
        Vector3 playerPosition = playerPositionInScreen;
        // Only types 1 to 3 change the sprite; any other type keeps the previous sprite name.
        if (type == 1)
            bingganSprite.spriteName = "binggan";
        else if (type == 2)
            bingganSprite.spriteName = "hanbao";
        else if (type == 3)
            bingganSprite.spriteName = "xuegao";
        bingganSprite.MakePixelPerfect();
        bingganSprite.transform.localPosition = new Vector3(playerPosition.x - Screen.width * 0.5f, playerPosition.y - Screen.height * 0.5f, 0);
        bingganSprite.gameObject.SetActive(true);

        while (Vector3.Distance(bingganSprite.transform.position, goldIcon.transform.position) > 0.02f)
        {
            bingganSprite.transform.position = Vector3.Lerp(bingganSprite.transform.position, goldIcon.transform.position, Time.deltaTime * 3f);
            yield return null;
        }
        bingganSprite.gameObject.SetActive(false);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;

      
        // If ltuiInterface is null, the reward stays pending here and is granted at the start of
        // the next PlayBingGanAni.
        if (ltuiInterface != null)
        {
            addCoinLabel.gameObject.animation.Play("AddCoinLabelUp");
            Debug.Log("ddCoinLabel.gameObject.animation.Play(CoinLabelUp)");
            GameDataManager.addVal((G_DataType)g_data_type, g_data_num);          

            g_data_type = g_data_num = 0;
        }

        yield return new WaitForSeconds(0.2f);
    }

	IEnumerator MoveToCoinBagSprite()
	{
		coinBagSprite.transform.localPosition=Vector3.zero;
		coinBagSprite.gameObject.SetActive(true);
		while (Vector3.Distance(coinBagSprite.transform.position,goldIcon.transform.position) > 0.02f)
        {
            coinBagSprite.transform.position=Vector3.Lerp(coinBagSprite.transform.position,goldIcon.transform.position,Time.deltaTime*3f);
			yield return null;
		}
        coinBagSprite.gameObject.SetActive(false);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
	    if (ltuiInterface!=null)
			ltuiInterface.AddPlayerSingleRoundCurrency(ItemID.ItemIDCoin, UnityEngine.Random.Range(500, 1000));
        yield return new WaitForSeconds(0.2f);
    }

	IEnumerator MoveToPropItemSprite(int type)
	{
		// An out-of-range type falls back to the magnet target with the sprite left as it was.
		UISprite propIcon=magnetSprite;
		if (type==1)
		{
			propItemSprite.spriteName="yx_xitieshi";
			propIcon=magnetSprite;
			UIManager.instance.showAlertTip ("获得吸铁石");
		}
		else if (type==2)
		{
			propItemSprite.spriteName="yx_hudun";
			propIcon=shieldSprite;
			UIManager.instance.showAlertTip ("获得护盾");
		}
		else if (type==3)
		{
			propItemSprite.spriteName="yx_shayutou";
			UIManager.instance.showAlertTip ("获得鲨鱼冲刺");
			propIcon=rideSharkSprite;
		}
        propItemSprite.MakePixelPerfect();
        propItemSprite.transform.localPosition = Vector3.zero;
		propItemSprite.gameObject.SetActive(true);
        while (Vector3.Distance(propItemSprite.transform.position, propIcon.transform.position) > 0.02f)
        {
            propItemSprite.transform.position = Vector3.Lerp(propItemSprite.transform.position, propIcon.transform.position, Time.deltaTime * 3f);
            yield return null;
		}
        propItemSprite.gameObject.SetActive(false);
        // Types 1 to 3 are the magnet, shield and ride announced above.
        ItemManager.instance.AddItem((int)(type == 1 ? PropType.Magnet : type == 2 ? PropType.Shield : PropType.StartRide), 1);

        // Besides prop counts, Flush also refills the hearts to maximum and resets the skill
        // manager.
        Flush();

        yield return new WaitForSeconds(0.2f);
    }

	public void PlayToyCardAni(string spriteName)
	{
		toyCardSprite.spriteName = spriteName;
		toyCardSprite.MakePixelPerfect ();
		StopCoroutine ("PlayToyCardAniCor");
		StartCoroutine ("PlayToyCardAniCor");
	}

	/// <summary>
	/// Scales the card in over 0.5 s, holds it until 1.5 s have passed, then shrinks it and moves
	/// it to (0, -250) over 0.5 s. Only at the end does it reopen canPlayCard.
	/// </summary>
	IEnumerator PlayToyCardAniCor()
	{
		toyCardSprite.gameObject.SetActive (true);
        toyCardSprite.transform.localScale = Vector3.one * 0.6f;
        toyCardSprite.transform.localPosition = new Vector3(0, 300, 0);
        TweenScale.Begin(toyCardSprite.gameObject, 0.5f, Vector3.one).method = UITweener.Method.EaseOut;
		yield return new WaitForSeconds (1.5f);
        TweenScale.Begin(toyCardSprite.gameObject, 0.5f, Vector3.one * 0.1f).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(toyCardSprite.gameObject, 0.5f, new Vector3(0, -250, 0)).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds (0.5f);
		toyCardSprite.gameObject.SetActive (false);
		canPlayCard = true;
	}

	public void playToycardAni(int cardType)
	{
		StopCoroutine ("MoveToToycardSprite");
		StartCoroutine ("MoveToToycardSprite",cardType);
	}

	IEnumerator MoveToToycardSprite(int nCardType)
	{	
		// nCardType 1 to 4 maps to index 0 to 3 and to sprite sp_kapian1 to sp_kapian4; Update
		// passes the random slot plus one.
		int nIndex = nCardType - 1;
        cardSprite.spriteName = "sp_kapian" + nCardType;
        Debug.Log("@---cardSprite.spriteName = " + cardSprite.spriteName);
        Vector3 playerPosition=playerPositionInScreen;
        cardSprite.transform.localPosition = new Vector3(playerPosition.x - Screen.width * 0.5f, playerPosition.y - Screen.height * 0.5f, 0);
        cardSprite.gameObject.SetActive(true);
		while (Vector3.Distance(cardSprite.transform.position,cardIcon[nIndex].transform.position) > 0.02f)
        {
            cardSprite.transform.position = Vector3.Lerp(cardSprite.transform.position, cardIcon[nIndex].transform.position, Time.deltaTime * 3f);

			yield return null;
		}
        cardSprite.gameObject.SetActive(false);
        TweenScale.Begin(cardIcon[nIndex].gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(cardIcon[nIndex].gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
        // Rereads the count after landing, so the label includes the award Update has just
        // recorded.
        cardNumLabel[nIndex].text = (getCardNumByID((int)ItemID.ItemIDCardMonkey + nIndex) + ItemManager.instance.GetItem(ItemID.ItemIDCardMonkey + nIndex).Count).ToString();
        yield return new WaitForSeconds(0.2f);

    }

	public void PlayBingGanAni(string type_data_num)
	{
		// Grants any reward still pending, because stopping the coroutine below would otherwise
		// drop it. If the earlier flight has already landed, both values were zeroed.
		GameDataManager.addVal ((G_DataType)g_data_type, g_data_num);

		StopCoroutine ("MoveToBingGanSprite");
		int type = 0;
		// Expects three underscore-separated integers: "2_5_30" picks the second sprite and later
		// adds 30 to data type 5. With any other part count, type stays 0 and the sprite name is
		// unchanged. int.Parse throws on text that is not a number.
		string[] sArray = type_data_num.Split ('_');
		if (sArray.Length == 3) 
		{
			type=int.Parse(sArray[0]);
			g_data_type=int.Parse(sArray[1]);
			g_data_num=int.Parse(sArray[2]);
		}
		StartCoroutine ("MoveToBingGanSprite",type);
	}

	public void PlayBoxAni()
	{
		StopCoroutine ("MoveToBoxSprite");
		StartCoroutine ("MoveToBoxSprite");
	}

    /// <summary>
    /// This run's card totals, one slot per card from ItemIDCardMonkey onward.
    /// </summary>
    int[] VecTempCardNum = new int[4];
    /// <summary>
    /// Number of entries InitPropManager added; bounds the cooldown loop in Update.
    /// </summary>
    int propCount = 0;

    /// <summary>
    /// Double coin bypasses PropManger and only starts the coin flight.
    /// </summary>
    public void UseProp(PropType type)
    {
		if (PropType.Magnet == type)
			PropManger.UseProp(PropType.Magnet);
		else if (PropType.Shield == type)
			PropManger.UseProp (PropType.Shield);
		else if (PropType.StartRide == type)
			PropManger.UseProp (PropType.StartRide);
		else if (PropType.DoubleCoin == type)
			UseDoubleCoin ();
    }
		
	public void CheckUseBtnValid()
	{
		// All three buttons hide when gEquipSealed6 reads 1, and the pet skill button also hides
		// in boss mode.
		BtnUseMagnet.gameObject.SetActive (1 != GameDataManager.getVali (G_DataType.gEquipSealed6, false));
		BtnUseShield.gameObject.SetActive (1 != GameDataManager.getVali (G_DataType.gEquipSealed6, false));
		BtnUsePetSkill.gameObject.SetActive (1 != GameDataManager.getVali (G_DataType.gEquipSealed6, false) && GameModel.BossModel != LTUIInterface.instance.gameModel);
	}

    private void UpdatePropNum()
    {
        magnetNum.text = ItemManager.instance.GetItem(ItemID.ItemIDMagnet).Count.ToString();
        shieldNum.text = ItemManager.instance.GetItem(ItemID.ItemIDShield).Count.ToString();
        ridesharkNum.text = ItemManager.instance.GetItem(ItemID.ItemIDRidePropID).Count.ToString();
	}

	public void UpdateHearts()
	{
		// Every child from heart1 up to childCount must exist by name; the first maxLife of them
		// are shown and the rest hidden.
		maxLife = ltuiInterface.GetRoleLevel(roleId);
        for (int i = 0; i < this.Hearts.childCount; i++)
        {
            Hearts.FindChild("heart" + (i + 1)).gameObject.SetActive(i < maxLife);
        }

		for (int i = 0; i < maxLife; i++)
		{
            Hearts.FindChild("heart" + (i + 1)).GetComponent<UISprite>().spriteName = i < curLife ? "xr_manxin" : "xr_kongxin";
            Hearts.FindChild("heart" + (i + 1)).GetComponent<UISprite>().MakePixelPerfect();
		}
		
	}



	public void ShowTargetEnemy(Vector3 position,int distance)
	{
		// Caches Camera.main on first use; with no main camera, the marker is left where it was.
		if (!mainCamera) 
		{
			if (!Camera.main)
			{
				return;
			}

			mainCamera=Camera.main;
		}

		Vector3 screenPosition = mainCamera.WorldToScreenPoint(position);
		// Maps pixels onto a 720 by 1280 layout centred on the origin: the screen centre gives (0,
		// 0) and the top-right corner gives (360, 640) on any resolution.
		targetEnemy.transform.localPosition = new Vector3(screenPosition.x / Screen.width * 720 - 360, screenPosition.y / Screen.height * 1280 - 640, 0);
		enenyDistance.text = distance + "米";
	}

	public void ShowTargetEnemy(int distance)
	{
		// Overload without a camera that pins the marker near the top centre.
		targetEnemy.transform.localPosition = new Vector3(0, 350, 0);
		enenyDistance.text = distance + "米";
	}

	Camera mainCamera;

    void Update()
    {
        // deltaTime is scaled, so the drop slows as timeScale falls. At 60 fps the first frame
        // takes about 0.033 off 1, and the value is clamped at 0.
        if (mGuidUI.isTimeSlow)
        {
            if (Time.timeScale > 0)
            {
                Time.timeScale -= Time.deltaTime * 2;
                if (Time.timeScale < 0)
                {
                    Time.timeScale = 0;
                }
            }
        }

		 _runDistance = DynamicData.RunDistance;
		// The award fires once per threshold: zeroing AcquriedToyCardDistance and closing
		// canPlayCard stop it repeating. The card is still counted in boss and chase modes, which
		// skip only the animation.
		if ((int)_runDistance >= ltuiInterface.AcquriedToyCardDistance && ltuiInterface.AcquriedToyCardDistance>0 && canPlayCard)
		{
			ltuiInterface.AcquriedToyCardDistance=0;
			canPlayCard=false;
			// The integer range 0 to 4 excludes 4, giving slots 0 to 3.
			int nCardType = UnityEngine.Random.Range (0, 4);
			ltuiInterface.acquriedToyCard=ItemManager.instance.CloneItem ((int)ItemID.ItemIDCardMonkey + nCardType,1);
			if (GameModel.BossModel != LTUIInterface.instance.gameModel && GameModel.ChaseModel != LTUIInterface.instance.gameModel)
				playToycardAni(nCardType+1);
			Debug.Log("获得卡片:"+ltuiInterface.acquriedToyCard.name);
            addCardNumByID((int)ItemID.ItemIDCardMonkey + nCardType,1);//记录累计卡片数
		}


		// Milestones are checked every tenth frame. With DisCheck 2, passing 2000 shows the 2000
		// mark and moves DisCheck to 3; otherwise, while IsPre1000 is set, passing DisCheck * 500
		// shows that mark once and clears the flag.
		if (Time.frameCount % 10 == 0)
        {
			
			if (_runDistance >ltuiInterface.DisCheck * 1000)
			{
				ShowDistancePanel(1000);
				ltuiInterface.DisCheck += 1;
			}
            else if(ltuiInterface.IsPre1000 && _runDistance > ltuiInterface.DisCheck * 500)
			{
			    ShowDistancePanel(500);
				ltuiInterface.IsPre1000 = false;
			}
        }

		currentScore.text = ltuiInterface.GetPlayerRunScore().ToString();

        // Prop and skill cooldowns advance only while the game is in its run state.
        if(LTUIInterface.instance.mInf.IsGameRunState())
        {
            deltaTime = Time.deltaTime;
            for (int i = 0; i < propCount; i++)
            {
                tmpPropItem = PropManger.items[i];
                if (tmpPropItem.isCDing)
                {
                    tmpPropItem.Update(deltaTime);
                }
            }
            mUISkillManager.Update(deltaTime);
        }

        // Hidden items are removed in place, and i is stepped back so the item that slides into
        // slot i is not skipped.
        List<ClickItem> itemArr = ClickItemManager.clickItems;
        for (int i = 0; i < itemArr.Count; i++)
        {
            temClickItem = itemArr[i];
            if (temClickItem.isShow)
            {
                temClickItem.Updata();
            }
            else
            {
                itemArr[i].Hide();
                itemArr.RemoveAt(i);
                i--;
            }
        }
        UpdateArrow();
    }

    ClickItem temClickItem;
    float deltaTime;
    PropItem tmpPropItem;
    float _runDistance;
    /// <summary>
    /// The game is paused before the prompt opens; each prompt's callback resumes play before
    /// acting on the answer.
    /// </summary>
    public void GamePauseToBuyProp(PropType nType, int bFromPay = 0)
	{
		bIsFromPayBack = (1 == bFromPay);

		DoGamePause (true);

		if (PropType.Magnet == nType)
		{
			NoticeLogoUI.showTextOnly("确认花费20钻石购买4个吸铁石？",UseMagnet);
		}
		else if (PropType.Shield == nType)
		{
			NoticeLogoUI.showTextOnly("确认花费20钻石购买2个护盾？",UseShield);
		}
		else if (PropType.StartRide == nType)
		{
			NoticeLogoUI.showTextOnly("是否花费20钻购买2个坐骑？",UseRideShark);
		}
	}

	/// <summary>
	/// On pause, boss animation stops first, and the SDK hook and pause panel run only when
	/// PauseGame returns true. On resume, boss animation restarts, the panel is hidden and the game
	/// resumes unconditionally.
	/// </summary>
	private void DoGamePause(Boolean bTrueToPauseFalseRePause)
	{
        if (bTrueToPauseFalseRePause)
        {
            if (ltuiInterface.gameModel == GameModel.BossModel)
            {
                ltuiInterface.PauseBossAnimation();
            }
            if (ltuiInterface.PauseGame())
            {
                SDKManager.instance.sdkInstance.OnGamePause();
                UIManager.instance.ShowPanel("GamePausePanel", 0);
            }
        }
        else
        {
            if (GameModel.BossModel == LTUIInterface.instance.gameModel)
            {
                LTUIInterface.instance.ResumeBossAnimation();
            }
            UIManager.instance.HidePanel("GamePausePanel", false);
            LTUIInterface.instance.ResumeGame();
        }
    }

	/// <summary>
	/// Play resumes whatever the answer, and the prop is used only on confirmation.
	/// </summary>
	private void UseMagnet(Boolean bSureToUseMagnet)
	{
		DoGamePause (false);
		
		if (bSureToUseMagnet)
		{
			PropManger.UseProp(PropType.Magnet);
        }
	}

	private void UseShield(Boolean bSureToUseShield)
	{
		DoGamePause (false);
		
		if (bSureToUseShield)
		{
			PropManger.UseProp(PropType.Shield);
        }
	}

	private void UseRideShark(Boolean bSureToUseRideShark)
	{
		DoGamePause (false);
		
		if (bSureToUseRideShark)
		{
			PropManger.UseProp(PropType.StartRide);
        }
	}

	private void UseSkill(Boolean bSureToUseSkill)
	{
		DoGamePause (false);
		
		if (bSureToUseSkill)
		{
            mUISkillManager.UseSkill();
        }
	}

	private void UpdateDiamond()
	{
        currentDiamond.text = ItemManager.instance.GetItem(ItemID.ItemIDDiamond).Count.ToString();
	}

	private void UseDoubleCoin()
	{
		UIManager.instance.HidePanel ("UseGamePropsPanel", false);
		StartCoroutine ("showDoubleCoin");
	}

	public void OnCoinCollectEvent(object sender,GameEvent evt)
	{
		RefreshCollectCoin();
	}

	public void OnItemCountChangeEvent(object sender,GameEvent evt)
	{
        // Assumes the event is an ItemCountChangeEvent. The prop tag is checked first. Any count
        // change of the double-coin item starts the coin flight, and a diamond change refreshes
        // the label.
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);
        if (item.tag == "prop")
        {
			UpdatePropNum();
        }
		else if (item.itemId == (int)ItemID.ItemIDDoubleCoin)
		{
			UseDoubleCoin();
		}
        else if (item.itemId == (int)ItemID.ItemIDDiamond)
        {
			UpdateDiamond();
        }
	}

    public void OnPickUpPetEvent(object sender,GameEvent evt)
    {
        PickUpPetEvent e = (PickUpPetEvent)evt;
        int id = e.petId;
        // Negative pet ids are ignored, leaving the current skill in place.
        if (id < 0)
            return;
        mUISkillManager.Reset(id);
    }
		

	void RefreshCollectCoin()
	{
        currentCoin.text = GameDataManager.getVali(G_DataType.gLastRunningCoin).ToString();
	}

	public void DestroyShield()
	{
		PropManger.DestroyShield();
    }

    private void OnClose()
    {
        OnClickPause();
    }

    public void OnClickPause()
    {
        // Pausing is allowed only when the tutorial is hidden and no boss guide is running.
        if (TutorialUI.isHiden() && !RolesUI.instance.isPKBossGuiding())
        {
            DoGamePause(true);
        }

    }

    public void OnClickMagnet()
    {
        // Uses a held magnet; with none held, it pauses and offers the purchase.
        if (ItemManager.instance.GetItem(ItemID.ItemIDMagnet).Count > 0)
            PropManger.UseProp(PropType.Magnet);
		else
			GamePauseToBuyProp(PropType.Magnet, 0);
    }

    public void OnClickShield()
    {
        if (ItemManager.instance.GetItem(ItemID.ItemIDShield).Count > 0)
            PropManger.UseProp(PropType.Shield);
		else
			GamePauseToBuyProp(PropType.Shield, 0);
    }

    public void OnClickRideShark()
    {
		// The ride is used directly with no held ride item as long as 20 or more diamonds are
		// held; the purchase prompt appears only when neither condition holds.
		if ((ItemManager.instance.GetItem(ItemID.ItemIDRidePropID).Count > 0)
			||(ItemManager.instance.GetItem(ItemID.ItemIDDiamond).Count >= 20))
			PropManger.UseProp(PropType.StartRide);
		else
			GamePauseToBuyProp(PropType.StartRide, 0);
    }
    /// <summary>
    /// True between UseRiderBeg and UseRiderEnd, and blocks pet skills meanwhile.
    /// </summary>
    private bool isUseRider = false;
    public void UseRiderBeg() { isUseRider = true; }
    public void UseRiderEnd() { isUseRider = false; }
    public void OnClickSkill()
    {
        if (!isUseRider)
        {
            mUISkillManager.UseSkill();
        }
        else
        {
            UIManager.instance.showAlertTip("无敌冲刺时不能使用宠物技能");
        }
    }

	/// <summary>
	/// Coin base for showDoubleCoin, which credits half of it.
	/// </summary>
	int target = 50000;
	int cur = 0;
	
	/// <summary>
	/// Closed by Update when a card is awarded; reopened by PlayToyCardAniCor and OnEnable.
	/// </summary>
	bool canPlayCard = true;
	float upTime = 0;
	float upSpeed = 0.25f;
	void LateUpdate()
	{
		UpdatePropCD ();
    }

	void UpdatePropCD()
	{
    }

	//鲨鱼头、海豚头的计数器
	void UpdateSharkPanel()
	{
		// Shows one icon per power-up item, gives all of them the shark or dolphin sprite, and
		// replays the scale tween on the last visible icon. With a count of 2 and three icons,
		// icons 0 and 1 show and icon 1 pulses. A count of 0 hides the panel.
		if (ltuiInterface.mInf.getPowerUpItemNum () > 0) 
		{
			if (!sharkPanel.activeSelf)
			{
				sharkPanel.SetActive(true);
			}

			for (int i = 0; i < sharkIcons.Length; i ++) 
			{
				sharkIcons[i].SetActive (i < ltuiInterface.mInf.getPowerUpItemNum());

				//更换图标
				if (ltuiInterface.mInf.isPowerUpShark())
				{
					sharkIcons[i].GetComponent<UISprite>().spriteName = "yx_shayutou";
				}
				else if (ltuiInterface.mInf.isPowerUpDophin())
				{
					sharkIcons[i].GetComponent<UISprite>().spriteName ="yx_haituntou";
				}

				//最后一个图标播放动画
				if (i == ltuiInterface.mInf.getPowerUpItemNum() - 1)
				{
					sharkIcons[i].GetComponent<TweenScale>().ResetToBeginning();
					sharkIcons[i].GetComponent<TweenScale>().Play(true);
				}
			}

		} 
		else if (sharkPanel.activeSelf) 
		{
			sharkPanel.SetActive(false);
		}

	}

    public void SetEnemyShow(bool isShow)
    {
        targetEnemy.SetActive(isShow);
    }

    /// <summary>
    /// Only the first item with a matching id is destroyed and removed.
    /// </summary>
    public void ClickTheItem(int id)
    {
        int hadFindIndex = -1;
        List<ClickItem> itemArr = ClickItemManager.clickItems;
        for (int i = 0; i < itemArr.Count; i++)
        {
            if (itemArr[i].id == id)
            {
                hadFindIndex = i;
                break;
            }
        }
        if (hadFindIndex >= 0)
        {
            itemArr[hadFindIndex].ClickDestroy();
            itemArr.RemoveAt(hadFindIndex);
        }
    }

    public void CreateClick(Vector3 createPosition, int id, float time)
    {
        GameObject obj = Instantiate(clickPrefab) as GameObject;
        obj.transform.parent = clickParent;

        // Id 0 gets a double-size marker.
        if (id == 0)
        {
            obj.transform.localScale = new Vector3(2, 2, 2);
        }
        else
        {
            obj.transform.localScale = Vector3.one;
        }
        ClickItem click = obj.GetComponent<ClickItem>();
        click.SetSprite("gq_bossdianjilv");
        // Uses the unscaled clock, which keeps running while the guide has timeScale at 0.
        click.startTime = Time.realtimeSinceStartup;
        click.SetPosition(createPosition);
        click.id = id;
        click.lifeTime = time;

        ClickItemManager.clickItems.Add(click);
    }

    /// <summary>
    /// These widgets are handed to UISkillManager.Init on the first OnEnable.
    /// </summary>
    public GameObject rlLock;
    public UISprite spSkillLogo;
    public UISprite spCDLogo;
    public UISprite spFinger;
    public UIButton btnSkill;
    public GuidUI mGuidUI;
    public UISkillManager mUISkillManager;

    public void showpanel()
    {
        Debug.Log("showpanel");
        LTUIInterface.instance.ShowTestPetPanl();
    }
}
