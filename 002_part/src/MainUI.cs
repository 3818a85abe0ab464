/*
 * Controls the main menu panel. Awake resets daily counters when the stored day-of-year differs
 * from today, sets up the activity button through the SDK, and requests card data. OnEnable
 * configures buttons by channel and SDK state, then raises nMainUIExistNum, which checkBtnBreath
 * reads to pick which button gets the hand or breathing cue. The VIP and activity clicks write
 * that same counter and their shown flags, which moves the cue on. StartGame turns the clicked
 * button's name into a GameModel, hides MainPanel through UIManager, and sends ZoomIn to the
 * object named "Start".
 */
using UnityEngine;
using System;

public class MainUI : MonoBehaviour
{
    public StartSceneCtrl sceneCtrl;
    public GameObject moreGameBtn;
    public GameObject setupPanel;
    public UIButton musicButton;
    public UISprite musicSprite;

    public GameObject newActivityBtn;
    public GameObject kefuBtn;

    //  是否可领取每日卡片抽奖概率
    public static bool bCardLastRateUsable = false;


    // logo部分
    public UITexture logo;
    public GameObject btnActivity;
    public GameObject btnVIP;

    public GameObject btnStartGame;
    public GameObject handStartGame;

    public UITexture texture;

    public UISprite spLogin;
    public GameObject rlLogin;

    public GameObject rlButtons;
    public GameObject rlClose;

    /// <summary>
    /// Only the second field is read. For example, a stored date of today with count 1 stays 1 and
    /// returns true, while yesterday with count 1 becomes 2 and returns false. Nothing is written
    /// back, and a value without an underscore makes info[1] throw.
    /// </summary>
    private bool isFirstLogin()
    {
        // Stored value is "date_count" encoded, the date as yyyyMMdd; default "-1_0_0" gives date -1
        // and count 0, so a fresh install counts as a first login.
        string strFirstLogin = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));
        string[] info = strFirstLogin.Split('_');
        int loginDay = int.Parse(info[1]);
        if (info[0] != DateTime.Now.ToString("yyyyMMdd"))
        {
            loginDay++;
        }
        return 1 == loginDay;
    }

	void Awake ()
    {
        // This pairs with removeListener in OnDestroy; both must use the same handler, or the
        // dispatcher keeps a reference to a destroyed menu.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnPetChangeListener);

        // Invoke looks the method up by name, so renaming InitAd silently stops the delayed ad
        // call.
        Invoke("InitAd", 0.5f);
        // The new day is saved first. Then both remaining counts are set to 5, each daily total is
        // set to 0, and both task strings are emptied.
        if (MsgSaveManager.getInt(MsgSaveTag.nDayOfYear) != DateTime.Now.DayOfYear)
        {
            MsgSaveManager.save(MsgSaveTag.nDayOfYear, DateTime.Now.DayOfYear);

            MsgSaveManager.save(MsgSaveTag.nPKBossJackRemain, 5);
            MsgSaveManager.save(MsgSaveTag.nChaseRunRemain, 5);

            MsgSaveManager.save(MsgSaveTag.nShowRwdNumEveryday, 0);

            MsgSaveManager.save(MsgSaveTag.nShowRwdNumEveryday, 0);
             //累计今日飞行的总距离
            MsgSaveManager.save(MsgSaveTag.nTotalDistance, 0);

            //累计今日捡到的总钻石(幸运大羊的钻石计数)
            MsgSaveManager.save(MsgSaveTag.nTotalDucks, 0);

            //累计今日收集到的总星币
            MsgSaveManager.save(MsgSaveTag.nTotalCollectCoins, 0);
            //累计今日消耗的总星币
            MsgSaveManager.save(MsgSaveTag.nTotalCostCoins, 0);

            //今日累计历史同距离挑战的次数
            MsgSaveManager.save(MsgSaveTag.nTotalPKJack, 0); 

            MsgSaveManager.save(MsgSaveTag.nTotalPKJackOK, 0); 

            //今日累计历史同距离挑战的次数
            MsgSaveManager.save(MsgSaveTag.nTotalChaseRun, 0); 

            MsgSaveManager.save(MsgSaveTag.nTotalChaseRunOK, 0); 

            MsgSaveManager.save(MsgSaveTag.sTaskDaily, "");
            MsgSaveManager.save(MsgSaveTag.sMeritTaskState, "");
        }

        if (null != btnActivity)
        {
            // The button is hidden on IsCM channels, but the callback below re-shows it whenever
            // the logo registers successfully and the texture still exists.
            btnActivity.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
            AldeniaManager.instance.aldeniaSDK.RegisterActLogo(texture, false, (result) => {
                if (result && null!=texture)
                {
                    btnActivity.SetActive(true);
                }
            });
        }

        // 是否可以领取卡片抽奖
        AldeniaManager.instance.aldeniaSDK.getPuzzlePieceData(ServerCallback);
        //  检测牧童是否已知
        if (!(ItemManager.instance.GetItem(ItemID.Role_MuTong).Count > 0))
        {
            LTUIInterface.instance.UnlockRole((int)ItemID.Role_MuTong, false);
        }
	}

    public void ServerCallback(bool value)
    {
        bCardLastRateUsable = value;
    }

	/// <summary>
	/// All three cues are cleared first. Then a count of 0 shows the hand on the start button, and
	/// a count of 1 or more makes VIP breathe until bShowedVIPUI is set, then Activity until
	/// bShowedActivityUI is set. With both flags set, or a negative count, no cue is shown.
	/// </summary>
	void checkBtnBreath(){
		handStartGame.active=false;
        btnActivity.GetComponent<TweenScale>().enabled = false;
        btnVIP.GetComponent<TweenScale>().enabled=false;

		int n=MsgSaveManager.getInt(MsgSaveTag.nMainUIExistNum);
        Debug.Log("---------------" + n);

        if (0 == n){
            handStartGame.active=true;
        }
        else if (n >= 1)
        {
            if (0 == MsgSaveManager.getInt(MsgSaveTag.bShowedVIPUI))
            {
                btnVIP.GetComponent<TweenScale>().enabled = true;
            }
            else if (0 == MsgSaveManager.getInt(MsgSaveTag.bShowedActivityUI))
            {
                btnActivity.GetComponent<TweenScale>().enabled = true;
            }
        }
		
	}

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnPetChangeListener);
    }

    void InitAd()
    {
        AldeniaManager.instance.aldeniaSDK.showInitAd();
    }

	void Start() {
		DevieceLogManager.instance.SendFinish();

        // This restores normal time in case the menu is entered while the game was paused.
        Time.timeScale = 1.0f;
        // Throws if no object named "Start" with a StartSceneCtrl exists in the scene.
        sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
        sceneCtrl.Initialize();

        CheckAd();

        //展示一次孖展示
        SDKManager.instance.sdkInstance.ShowAD();

        Debug.Log("YILAINQU:" + ConstType.VIP_LINGQU_NAME);
	}

	void OnEnable(){
        //加载角色信息
        RiderManager.getInstance().MakeSureInitAtBegging();

        // This resets the mode each time the menu opens; StartGame writes it again.
        GameDataManager.setVal(G_DataType.START_SCENE_MODEL, 0);
        // Sizes the logo widget to its texture's pixel width and height.
        logo.SetDimensions(logo.mainTexture.width, logo.mainTexture.height);
        musicSprite.spriteName = MusicManager.instance.IsMusicOn ? "fm_youyin" : "fm_jingyin";
        setupPanel.SetActive(false);

        if (PaymentManager.instance.paymentSdk != null)
        {
            moreGameBtn.SetActive(PaymentManager.instance.paymentSdk.haveMoreGame());
        }
        else
        {
            moreGameBtn.SetActive(false);
        }

        if (AldeniaManager.instance.aldeniaSDK != null)
        {
            newActivityBtn.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
            kefuBtn.SetActiveRecursively(!AldeniaManager.instance.aldeniaSDK.IsCM());
        }
        else
        {
            newActivityBtn.SetActive(false);
            kefuBtn.SetActiveRecursively(false);
        }

        if (rlLogin != null)
        {
			
			// This first value is replaced in every branch below, so the channel checks decide the
			// final visibility.
			rlLogin.SetActive(AldeniaManager.instance.aldeniaSDK.getIs360Channel());
            if (GameDataManager.getCurrentChannel() == GameChannel.GameChannel_360)
            {
                spLogin.spriteName = "360logo";
                rlLogin.SetActive(AldeniaManager.instance.aldeniaSDK.getIs360Channel());
            }
            else if (GameDataManager.getVali(G_DataType.IS_WECHAT,false) == 1 && (GameChannel.GameChannel_TencentMM == GameDataManager.getCurrentChannel() || GameChannel.GameChannel_TencentQQ == GameDataManager.getCurrentChannel()))
            {
                spLogin.spriteName = "tecent_login";
                rlLogin.SetActive(true);
            }
            else
            {
                rlLogin.SetActive(false);
            }
        }
        //先展示广告后展示按钮
        if (null != SDKManager.instance.sdkInstance)
        {
            if (SDKManager.instance.sdkInstance.ShowInitBanner(true))
            {
                // The buttons and the close button move to y = -120 only when ShowInitBanner(true)
                // reports true.
                rlButtons.transform.localPosition = new Vector3(0, -120, 0);
                rlClose.transform.localPosition = new Vector3(-56, -120, 0);
            }
        }

		RefreshPetGift();
		checkBtnBreath();

		// The increment comes after checkBtnBreath, so the first opening sees 0 and shows the
		// hand, and later openings see 1 or more.
		MsgSaveManager.save(MsgSaveTag.nMainUIExistNum,MsgSaveManager.getInt(MsgSaveTag.nMainUIExistNum)+1);


    }

    void CheckAd()
    {
        // Only the first page type is used. "VIP" opens the VIP panel unless a VIP item is owned
        // at level 3 or higher, "PetGift" opens GifPanel when checkShouldShowPetGift is true, and
        // any other type goes to JumpIntoGameType.
        if (ServerData.initAddPages != null && ServerData.initAddPages.Count > 0)
        {
            string type = ServerData.initAddPages[0];
            if (type.Contains("VIP"))
            {
                Item item = ItemManager.instance.GetItem(ItemID.Section_VIPLevel);
                if (!(item.Count > 0 && item.Level >= 3))
                {
                    UIManager.instance.ShowPanel("VIPShowPanel", 0);
                    VipManager _VipManager = VipManager.instance;
                    int currVipLevel = _VipManager.getVipLevel();
                    UI_VIPShowPanel.instance.message = VipManager.instance.getVIPShowMessage(currVipLevel);
                    // Here Flush gets the current level plus one, while OnClickVIP passes the
                    // current level.
                    UI_VIPShowPanel.instance.Flush(VipManager.instance.getVipLevel() + 1);
                }
            }
            else if (type.Contains("PetGift"))
            {
                if (checkShouldShowPetGift())
                {
                    UIManager.instance.ShowPanel("GifPanel", 0);
                }
            }
            else
            {
                AldeniaManager.instance.aldeniaSDK.JumpIntoGameType(type);
            }
        }
    }

    public void StartGame(UnityEngine.Object ob)
    {
        checkBtnBreath();

        SDKManager.instance.sdkInstance.ShowInitBanner(false);

        // The clicked start button's name is its mode (GameModel); with no button, or a name that is
        // no number, a normal run (1). START_SCENE_MODEL is then overwritten with the mode value itself.
        int Index;
        if (ob == null || !int.TryParse(ob.name, out Index)) Index = 1;
        
        Debug.Log(Index);

        switch ((GameModel)Index)
        {

            case GameModel.LevelModel:
                GameDataManager.setVal(G_DataType.START_SCENE_MODEL, 2);
                break;

            case GameModel.ChaseModel:
                GameDataManager.setVal(G_DataType.START_SCENE_MODEL, 2);
                break;

            case GameModel.NormalType:
		        GameDataManager.setVal(G_DataType.START_SCENE_MODEL, 1);
                break;

            case GameModel.BossModel:
                GameDataManager.setVal(G_DataType.START_SCENE_MODEL, 3);
                break;
        }


        LTUIInterface.instance.gameModel = (GameModel)Index;
        GameDataManager.setVal(G_DataType.START_SCENE_MODEL, (int)LTUIInterface.instance.gameModel);
        // gamePrevModel is set to the same mode just chosen.
        LTUIInterface.instance.gamePrevModel = LTUIInterface.instance.gameModel;
        UIManager.instance.HidePanel("MainPanel", false);
        GameObject.Find("Start").SendMessage("ZoomIn");
    }

	public void OnClickLogin()
	{
        SDKManager.instance.sdkInstance.Login();
	}


	public void OnClickGiftBox(){
	}

    public void OnClickVIP()
    {
        // Only while the VIP button is breathing: setting the count to 3 and marking VIP as shown
        // makes checkBtnBreath move the cue to the activity button if that one is not yet shown.
        if (MsgSaveManager.getInt(MsgSaveTag.nMainUIExistNum) >= 1 && btnVIP.GetComponent<TweenScale>().enabled)
        {
			MsgSaveManager.save(MsgSaveTag.nMainUIExistNum,3);
            MsgSaveManager.save(MsgSaveTag.bShowedVIPUI, 1);
            checkBtnBreath();
        }

        UIManager.instance.ShowPanel("VIPShowPanel", 0);
        VipManager _VipManager = VipManager.instance;
        int currVipLevel = _VipManager.getVipLevel();
        Debug.Log(currVipLevel);
        UI_VIPShowPanel.instance.message = VipManager.instance.getVIPShowMessage(currVipLevel);
        UI_VIPShowPanel.instance.Flush(VipManager.instance.getVipLevel());
    }

    public void OnClickMessage()
    {
        AldeniaManager.instance.aldeniaSDK.showMailDialogT("normal");
        Debug.Log("message has clicked");
    }

    public void OnClickActivity()
    {
        if (MsgSaveManager.getInt(MsgSaveTag.nMainUIExistNum) >= 1 && btnActivity.GetComponent<TweenScale>().enabled)
        {
			// The same pattern as OnClickVIP: setting the count to 2 and marking activity as shown
			// leaves no breathing cue once VIP is also marked.
			MsgSaveManager.save(MsgSaveTag.nMainUIExistNum,2);
            MsgSaveManager.save(MsgSaveTag.bShowedActivityUI, 1);
            checkBtnBreath();
        }
        UIManager.instance.ShowPanel("ActivityPanel", 0);
    }

    public void OnClickActivityNew()
    {
        if (!AldeniaManager.instance.aldeniaSDK.showActivityPage(false))
        {
            UIManager.instance.showAlertTip("数据异常，检查你的网络是否正常！");
        }
    }
	/// <summary>
	/// UIManager sends OnClose to the top listed panel on Escape; here that leads to the SDK exit.
	/// </summary>
	void OnClose(){
		OnClickClose();
	}


    public void OnClickClose()
    {
        SDKManager.instance.sdkInstance.ExitGame();
    }

    public void OnClickSetting()
    {
        if (setupPanel.activeSelf)
            setupPanel.SetActive(false);
        else
            setupPanel.SetActive(true);
    }

    public void OnClickHelp()
    {
        UIManager.instance.ShowPanel("HelpPanel", 0);
    }

    public void OnClickAbout()
    {
        UIManager.instance.ShowPanel("AboutPanel", 0);
    }

    public void OnClickSoundSet()
    {
        // The music state and IsMute are flipped separately, and the sprite is read after the
        // toggle. OnEnable sets musicSprite, while this sets musicButton.normalSprite.
        MusicManager.instance.Toogle();
        LTUIInterface.instance.IsMute = !LTUIInterface.instance.IsMute;
        musicButton.normalSprite = MusicManager.instance.IsMusicOn ? "fm_youyin" : "fm_jingyin";
    }

    public void OnClickMoreGame()
    {
        PaymentManager.instance.paymentSdk.startMoreGame();
    }

    public void OnClickOpenKefu()
    {
        AldeniaManager.instance.aldeniaSDK.openKefu();
    }

    void RefreshPetGift()
    {
    }
    /// <summary>
    /// Checks item ids 31 to 35 and returns true as soon as any of them has a count of zero or
    /// less.
    /// </summary>
    bool checkShouldShowPetGift()
    {
        for (int i = 0; i < 5; i++)
        {
            if (ItemManager.instance.GetItem((ItemID)(31 + i)).Count <= 0)
            {
                return true;
            }
        }
        return false;
    }

	public void OnPetChangeListener(object sender, GameEvent evt)
	{
        // The direct cast throws if any other event type arrives under this event name.
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);
		// RefreshPetGift runs only for items tagged "pet"; other item changes are ignored.
		if (item.tag == "pet"){
			RefreshPetGift();
		}
	}

    public void PlayWin()
    {
        MusicManager.instance.PlayWin();
    }

    public void TestDriver()
    {
        DriverAttribute attr = DriverManager.ShareDriverManager().GetDriverAttribute(930);
        Debug.Log(" time " + attr.GetSkillTime(attr.m_level));
    }
}
