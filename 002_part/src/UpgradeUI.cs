//实现升级界面
using System;
using UnityEngine;

/// <summary>
/// Panel showing one role at its current level beside the next: boat models, star and heart
/// widgets, attribute labels, price and buttons. Show keeps a single live instance in the static
/// field, and Flush rebuilds every part from the role's current level and runs again on each
/// ItemUpgradeEvent.
/// </summary>
public class UpgradeUI : MonoBehaviour {
	public const string Name = "UpgradePanel";
	/// <summary>
	/// Set in Awake. Show dereferences it right after asking UIManager for the panel, so it must be
	/// assigned by then.
	/// </summary>
	private static UpgradeUI instance;
	
	
	
	public GameObject[] Boats;
	public Transform CurAttriTr, NextAttriTr;
	public GameObject MaxInfoBtn,UpgradeBtn,UpgradeMaxBtn,layUpLTYes,layUpLTNot,layMaxLTYes,layMaxLTNot;
	GameObject curBoat, nextBoat;
	public GameObject stampPic;
    public UILabel levelUpTipLabel;
    public GameObject levelUpGroup;
	
	public GameObject handMaxUp;
	public GameObject handUpGrade;
    /// <summary>
    /// Holds 0 or 1. It is reloaded from saved data in Awake and Show, and set to 1 and saved once
    /// the role is seen at level 5.
    /// </summary>
    public int bHasMaxLevelRole;
    /// <summary>
    /// Role level captured in Show; it lets UpdateLevelLabel hide the upgrade hint hand once, on
    /// the step from level 1 to 2.
    /// </summary>
    private int nTmpRoleLevel;
	
	/// <summary>
	/// player1 holds the model AddRoleOnBoat created last; nowPlayer and nextPlayer keep the two
	/// shown models so the next UpdateBoats can destroy them.
	/// </summary>
	GameObject player1, nowPlayer, nextPlayer;
	GameObject skateBoard;
	GameObject player3;

    public GameObject maskGroup;

    public int roleId;
    private EnterUpgradeUIReason reason;
    private RoleAttr mRoleAttr;
    private Item mRole;
    public UpgradeUIPayArea mPayArea;

	void Awake () {
		// Registered here and removed in OnDestroy, so the panel follows upgrades for its whole
		// life.
		GameEventDispatcher.addListener ("ItemUpgradeEvent", OnRoleUpgradeEvent);
		instance = this;
        // Every asset under Resources/Boats is loaded; an asset that is not a GameObject becomes a
        // null entry through the as cast.
        Array arr = Resources.LoadAll("Boats");
        Boats = new GameObject[arr.Length]; //升级的船数据。
        for(int i = 0; i < arr.Length; i++)
        {
            Boats[i] = arr.GetValue(i) as GameObject;
        }
        bHasMaxLevelRole = MsgSaveManager.getInt(MsgSaveTag.bHasMaxLevelRole);
	}

    void OnEnable()
    {
    }

	void OnDestroy () {
		GameEventDispatcher.removeListener ("ItemUpgradeEvent", OnRoleUpgradeEvent);
	}
	
	
	public static void Show(int roleId, EnterUpgradeUIReason reason, int depth = 0){
		UIManager.instance.ShowPanel(Name,depth);
		// Normalises the id: a negative id means the current role, and ids below 100 are offset by
		// 100, so 3 becomes 103 while 105 stays.
		if (roleId < 0) {
			roleId = GameDataManager.getCurrentRoleId();
		}
		if(roleId < 100){
			roleId += 100;
		}
		// ShowPage and its Flush run before the two fields below are refreshed, so that first
		// refresh sees the values from Awake or from the previous Show.
		instance.ShowPage(roleId, reason);
		instance.bHasMaxLevelRole = MsgSaveManager.getInt(MsgSaveTag.bHasMaxLevelRole);
        instance.nTmpRoleLevel = LTUIInterface.instance.GetRoleLevel(roleId);
		// The plain upgrade hint shows only when the user opened the panel and the role is below
		// level 2.
		instance.handUpGrade.SetActive(reason == EnterUpgradeUIReason.EUR_USER_DEMAND && LTUIInterface.instance.GetRoleLevel(roleId) < 2);
        // The max-upgrade hint needs all of these: level above 1, saved nDeadTime equal to 1, no
        // role at max level yet, the server flag strUpGradeUI_MaxLevel true and isForMi false.
        instance.handMaxUp.SetActive(LTUIInterface.instance.GetRoleLevel(roleId) > 1 && MsgSaveManager.getInt(MsgSaveTag.nDeadTime) == 1 && instance.bHasMaxLevelRole == 0 && ServerData.GetBoolParam(GameSrvCtl.strUpGradeUI_MaxLevel, true) && !PetManager.SharedPetManager().isForMi);
        //升级控制
        Debug.Log("peldavio ---- reason = " + reason);
        Debug.Log("peldavio ---- roleLevel = " + instance.nTmpRoleLevel);
        Debug.Log("peldavio ---- nDeadTime = " + MsgSaveManager.getInt(MsgSaveTag.nDeadTime));
        Debug.Log("peldavio ---- nMaxLevel = " + instance.bHasMaxLevelRole);
        
	}
	
	
	// Don not call this function directly. Use Show.
	private void ShowPage(int roleId, EnterUpgradeUIReason reason) {
		this.roleId = roleId;
        this.reason = reason;
        mRoleAttr = RoleManager.instance.getRoleAttr(roleId);
        mRole = ItemManager.instance.GetItem(roleId);
        Flush();
	}

    //检测遮罩
    void checkMaskGroup()
    {
        // The mask shows only for role 100 at level 1 while rowing, and OnClose is ignored while
        // it shows.
        if (LTUIInterface.instance.IsRowing() && roleId == 100 && mRole.Level == 1)
        {
            maskGroup.SetActive(true);
        }
        else 
        {
            maskGroup.SetActive(false);
        }
    }


    //刷新
    void Flush()
    {
        UpdateAttribute();
        UpdateMaxInfoBtn();
        checkMaskGroup();
        // ResurrectPanel is told to update only if UIManager has it, and the message may go
        // unanswered.
        if (UIManager.instance.GetPanel("ResurrectPanel"))
        {
            UIManager.instance.GetPanel("ResurrectPanel").SendMessage("updateBtnEffectAndTip", 0, SendMessageOptions.DontRequireReceiver);
        }
    }

    void UpdateMaxInfoBtn()
    {
        // At max level the info, upgrade and max-upgrade buttons all hide, and so do their four
        // layouts below.
        bool isRoleMaxLevel = mRole.Level == LTUIInterface.instance.GetRoleMaxLevel();
        MaxInfoBtn.SetActive(!isRoleMaxLevel);
		UpgradeMaxBtn.SetActive(!isRoleMaxLevel);
		UpgradeBtn.SetActive(!isRoleMaxLevel);
		//联通无忧计费
		layUpLTYes.SetActive ( UpgradeBtn.active && JoymengManager.instance.joymengSDK.IsCU ());
		layUpLTNot.SetActive ( UpgradeBtn.active && !JoymengManager.instance.joymengSDK.IsCU ());
		layMaxLTYes.SetActive ( UpgradeMaxBtn.active && JoymengManager.instance.joymengSDK.IsCU ());
		layMaxLTNot.SetActive ( UpgradeMaxBtn.active && !JoymengManager.instance.joymengSDK.IsCU ());
	    
    }

    void UpdateAttribute()
	{
		UpdateBoats ();
		UpdateHearts ();
		UpdateStarts ();
		UpdateLevelLabel();
        UpdateUserAttr();
        UpdateNeedLabel();
        UpdateLevelUpTips();
	}
    private void UpdateLevelUpTips()
    {
        bool isUnlock = LTUIInterface.instance.IsRoleUnlock(roleId);
        int level = LTUIInterface.instance.GetRoleLevel(roleId);
        // The label counts the levels left to 5, so level 2 shows 3. From level 5 on, the text
        // keeps its old value but the group is hidden.
        if(level<5)
        {
            levelUpTipLabel.text = (5 - level).ToString();
        }
        
        levelUpGroup.SetActive(isUnlock && level<5&&!PetManager.SharedPetManager().isForMi);
    }

    /// <summary>
    /// Picks the attribute strings for the current and next level. Levels outside 1 to 5 give an
    /// empty string, which clears the labels, so at level 5 the next side is blank. A non-empty
    /// string needs two comma-separated fields, the first for the JB label and the second for the
    /// DJ label, or values[1] throws.
    /// </summary>
    private void UpdateUserAttr() 
    {
        //获取属性
        RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);
        string str = "";
        switch (mRole.Level)
        {
            case 1:
                str = attr.attr1;
                break;
            case 2:
                str = attr.attr2;
                break;
            case 3:
                str = attr.attr3;
                break;
            case 4:
                str = attr.attr4;
                break;
            case 5:
                str = attr.attr5;
                break;
        }
        string nextStr = "";
        switch (mRole.Level + 1)
        {
            case 1:
                nextStr = attr.attr1;
                break;
            case 2:
                nextStr = attr.attr2;
                break;
            case 3:
                nextStr = attr.attr3;
                break;
            case 4:
                nextStr = attr.attr4;
                break;
            case 5:
                nextStr = attr.attr5;
                break;
        }
        if (!str.Equals(""))
        {
            string[] values = str.Split(',');
            CurAttriTr.FindChild ("CurAttriJBLabel").GetComponent<UILabel>().text = values[0];
            CurAttriTr.FindChild ("CurAttriDJLabel").GetComponent<UILabel>().text = values[1];
        }
        else
        {
            CurAttriTr.FindChild ("CurAttriJBLabel").GetComponent<UILabel>().text = "";
            CurAttriTr.FindChild ("CurAttriDJLabel").GetComponent<UILabel>().text = "";
        }
        if (!nextStr.Equals(""))
        {
            string[] values = nextStr.Split(',');
            NextAttriTr.FindChild ("NextAttriJBLabel").GetComponent<UILabel>().text = values[0];
            NextAttriTr.FindChild ("NextAttriDJLabel").GetComponent<UILabel>().text = values[1];
        }
        else
        {
            NextAttriTr.FindChild ("NextAttriJBLabel").GetComponent<UILabel>().text = "";
            NextAttriTr.FindChild ("NextAttriDJLabel").GetComponent<UILabel>().text = "";
        }
    }

    private void UpdateLevelLabel()
    {
        int level = LTUIInterface.instance.GetRoleLevel(roleId);
		CurAttriTr.FindChild ("CurLevel").GetComponent<UILabel>().text = "LV." + level;
        // The next level is capped, so level 5 shows LV.5 on both sides.
        NextAttriTr.FindChild ("NextLevel").GetComponent<UILabel>().text = level + 1 > 5 ? "LV." + 5 : "LV." + (level + 1);

        //升级控制测试log
        if (5 == level && 0 == bHasMaxLevelRole)
        {
            // Persists the max-level flag the first time the role is seen at level 5.
            bHasMaxLevelRole = 1;
            PlayerUtils.Save("nMaxLevel", bHasMaxLevelRole);
        }
        // nTmpRoleLevel becomes 2 here, so the hint is hidden only once per Show.
        if (1 == nTmpRoleLevel && 2 == level)
        {
            Debug.Log("peldavio ---- temp role level = " + nTmpRoleLevel);
            handUpGrade.active = false;
            nTmpRoleLevel = level;
        }
    }
	
    private void UpdateNeedLabel()
    {
        // The price comes from the pay config for upgrading from the current level. The first
        // positive field wins, in the order coin, diamond, money, fragment; for example, coin 0
        // and diamond 50 shows the diamond sprite and 50.
        if (mRole.Level < LTUIInterface.instance.GetRoleMaxLevel())
        {
            mPayArea.rlContent.SetActive(true);
            RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(mRole.itemId, mRole.Level);
            PayConfigItem pci = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
            if (pci != null)
            {
                if (pci.priceInCoin > 0)
                {
                    mPayArea.spCurrency.gameObject.SetActive(true);
                    mPayArea.spCurrency.spriteName = "xr_jinbi";
                    mPayArea.labPrice.text = pci.priceInCoin.ToString();
                }
                else if (pci.priceInDiamond > 0)
                {
                    mPayArea.spCurrency.gameObject.SetActive(true);
                    mPayArea.spCurrency.spriteName = "xr_zuanshi";
                    mPayArea.labPrice.text = pci.priceInDiamond.ToString();
                }
                else if (pci.priceInMoney > 0)
                {
                    mPayArea.spCurrency.gameObject.SetActive(false);
                    mPayArea.labPrice.text = pci.priceInMoney + " 元";
                }
                else if (pci.buyInFragmentId > 0)
                {
                }
                else
                {
                    // Reached only when every price field is zero or less. The fragment branch
                    // above changes nothing, so the area keeps what the last refresh showed.
                    mPayArea.spCurrency.gameObject.SetActive(false);
                    mPayArea.labPrice.text = "免费升级";
                }
            }
            else
            {
                Debug.Log("获取等级价格配置出错");
            }
        }
        else
        {
            mPayArea.rlContent.SetActive(false);
        }
    }

	/// <summary>
	/// Sends UpdateStarts to the Starts widgets, while UpdateStarts below sends UpdateHearts to the
	/// Hearts widgets. The next side is updated only up to level 5.
	/// </summary>
	void UpdateHearts(){
        int level = LTUIInterface.instance.GetRoleLevel(roleId);
		CurAttriTr.FindChild ("Starts").SendMessage ("UpdateStarts", level, SendMessageOptions.DontRequireReceiver);
		int nextLevel = level + 1;
		if(nextLevel <= 5){
			NextAttriTr.FindChild ("Starts").SendMessage ("UpdateStarts", nextLevel, SendMessageOptions.DontRequireReceiver);
		}
	}
	void UpdateStarts(){
        int level = LTUIInterface.instance.GetRoleLevel(roleId);
		CurAttriTr.FindChild ("Hearts").SendMessage ("UpdateHearts", level, SendMessageOptions.DontRequireReceiver);
		int nextLevel = level + 1;
		if(nextLevel <= 5){
			NextAttriTr.FindChild ("Hearts").SendMessage ("UpdateHearts", nextLevel, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void UpdateBoats(){
		if (nowPlayer != null) {
			GameObject.Destroy(nowPlayer);						
		}
        int level = LTUIInterface.instance.GetRoleLevel(roleId);
		AddRoleOnBoat(CurAttriTr.FindChild("Boat").transform, level);
		nowPlayer = player1;
		
		if (nextPlayer != null) {
			GameObject.Destroy(nextPlayer);
		}
		int nextLevel = level + 1;
		// Below level 5 the next column gets its own model; at level 5 a stamp takes its place and
		// the column is hidden.
		if(nextLevel <= 5){
			stampPic.SetActive(false);
			NextAttriTr.gameObject.SetActive(true);
			AddRoleOnBoat(NextAttriTr.FindChild("Boat").transform, nextLevel);
			nextPlayer = player1;
		}else{
			stampPic.SetActive(true);
			NextAttriTr.gameObject.SetActive(false);
		}
	}

    //添加船和角色
    void AddRoleOnBoat(Transform boat, int level)
    {
        // The result goes out through player1, which callers copy right after the call.
        player1 = RoleManager.instance.getRoleModel(roleId);
        player1.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        player1.SendMessage("playShowSkateboard", SendMessageOptions.DontRequireReceiver);

        //滑板显示
        skateBoard = RoleManager.instance.GetSkateBoardModel(RiderManager.getInstance().getUsedRiderID() + 1);
        skateBoard.transform.parent = player1.transform;
        skateBoard.transform.localScale = Vector3.one;
        skateBoard.transform.localPosition = new Vector3(0.846132f, 0.357683f, -0.1817476f);
        skateBoard.transform.localEulerAngles = new Vector3(-1.010f, -122.997f, -9.265045f);
        

        AddRoleOnBoatPos(player1, boat.FindChild("pos1"));
    }

    //添加角色修改layer
    void AddRoleOnBoatPos(GameObject role, Transform pos)
    {
        // Local position, rotation and scale are reset so the model sits exactly on the anchor.
        // Every object holding a Renderer moves to the UI layer, and other objects keep their
        // layer.
        role.transform.parent = pos;
        role.transform.localPosition = Vector3.zero;
        role.transform.localRotation = Quaternion.identity;
        role.transform.localScale = Vector3.one;
        Renderer[] renderers = role.GetComponentsInChildren<Renderer>();
        foreach (var r in renderers)
        {
            r.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    //遥感上的关闭按钮
    void OnClose()
    {
        if (!this.maskGroup.active)
        {
            OnClickClose();
        }
    }
    

	void OnClickClose(){
        // Hides the panel, then has ResurrectPanel and PKBossFailUI, when present, run
        // updateLevelLeft.
        RolesUI.instance.setBtnBreathe(true);
        UIManager.instance.HidePanel(Name);

        if (UIManager.instance.GetPanel("ResurrectPanel"))
        {
            UIManager.instance.GetPanel("ResurrectPanel").SendMessage("updateLevelLeft", 1, SendMessageOptions.DontRequireReceiver);
        }
        if( null != PKBossFailUI.instance )
        PKBossFailUI.instance.updateLevelLeft();

    }
	
	void OnClickUpgrade(){
        //舰艇修改上报
        GameSrvCtl.DoSuperViseBtn(SuperVisor.EUpgardeShip);
        // The logged target level is Level + 1, while OnClickMaxUpgrade logs the current Level.
        LogSender.SaveIntentPayInfo(PayReason.PK_LEVEL_UP, mRole.itemId, mRole.Level + 1, 3, PayPos.MAINUI);

        // Role 100 at level 1 is upgraded without the pay call and closes the panel while rowing;
        // other roles below max go through the paid upgrade. No Flush follows here, only the mask
        // check.
        if (roleId == 100 && mRole.Level == 1)
        {
            LTUIInterface.instance.UpgradeRole(roleId);
            if (LTUIInterface.instance.IsRowing()) OnClickClose();
        }
        else if (mRole.Level < LTUIInterface.instance.GetRoleMaxLevel())
        {
            LTUIInterface.instance.PayUpgradeRole(roleId);
        }
        checkMaskGroup();
	}

    void OnClickMaxUpgrade()
    {
        //舰艇修改上报
        GameSrvCtl.DoSuperViseBtn(SuperVisor.ELimitUpgardeShip);
        LogSender.SaveIntentPayInfo(PayReason.PK_LEVEL_UP, mRole.itemId, mRole.Level, 3, PayPos.MAINUI);

        if (mRole.Level < LTUIInterface.instance.GetRoleMaxLevel())
        {
            LTUIInterface.instance.PayMaxLevelUpgradeRold(roleId);
            Flush();
        }
    }

	public void OnClickViewMaxInfo(){
		UpgradeMaxUI.Show(roleId, 1000);
	}


	public void OnRoleUpgradeEvent(object sender, GameEvent evt){
		// Refreshes for any upgrade event without checking the item; the cast throws if the event
		// is of another type.
		ItemUpgradeEvent rue = (ItemUpgradeEvent) evt;
		Flush ();
	}
}
