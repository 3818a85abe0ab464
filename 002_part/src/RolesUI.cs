/*
 * Drives the role-selection panel: it shows one 100-based role id at a time, with its model, level
 * hearts, skill text, purchase prices and upgrade buttons, and lets the player cycle roles by
 * button, the A/D keys or a horizontal swipe. Each selection goes through SetChoiceRole, which
 * loads the role's Item and RoleAttr and then calls UpdateRoleModel to redraw every part of the
 * page from those two objects. The static Show entry advances a persisted hand-hint guide counter,
 * starts the reward-pack countdown and may pop up a randomly chosen gift pack. The start, boss and
 * chase buttons copy the chosen role, its level and the on-boat pet into GameDataManager before
 * leaving for the matching scene. Item and mail events keep the page current while it stays open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RolesUI : MonoBehaviour
{
	public const string Name = "RolesPanel";
	
	// Singleton instance.
	public static RolesUI instance = null;

	/// <summary>
	/// Read once in Awake from PlayerPrefs; a missing key counts as 1, so true unless something has
	/// stored a different value.
	/// </summary>
	private bool isTutorial;
	/// <summary>
	/// Counts calls to Show, capped at 5; TryToOpenGifUI treats the value 1 as the player's first
	/// visit to this panel.
	/// </summary>
	private int enterUITime;
	/// <summary>
	/// 增加礼包的动画
	/// </summary>
	public float fGifUIDelay;
	
	//角色总数
	private int RolesNum;
	
	//人物模型列表
	public GameObject[] roles;
	
	//金币和钻石总数
	public UILabel CommCoinNum_Label;
	public UILabel commDiamondNum_Label;
	
	//生命显示
	public UISprite[] commLifeSprite;
	
	//购买、出海、升级、升到满级
	public UIButton btnStart;
	public UIButton btnBuyRole;
	public UIButton btnAlterRide;
	public UIButton btnChoosePet;
	public UIButton btnUpgrade;
	public UIButton btnUpgradeMax;
	public GameObject layMaxLTYes;
	public GameObject layMaxLTNot;
	public UILabel upgradeMaxPrice;
	public GameObject upgradeNumObj;
	public UILabel upgradeNumLabel;
	
	//技能属性显示
	public UILabel attrSkill_Label;
	public UISprite attrRoleName1;
	public UISprite attrRoleName2;
	public UILabel attrRoleDesc;
	public UILabel attrRoleLevel;
	public UISprite[] attrRoleIndex;
	
	//人物购买相关
	public GameObject roleBuyArea;
	public GameObject roleBuyUseMoney;
	public GameObject roleBuyUseFragment;
	public UILabel roleBuyPriceUseMoney;
	public UILabel roleBuyPriceUseFragment;
	public UISprite roleBuyIconUseMoney;
	public UISprite roleBuyIconUseFragment;
	public UILabel roleBuyFramgentOr;
	
	public StartSceneCtrl sceneCtrl;
	
	public UILabel propLabel;
	public UILabel jinbiLabel;
	
	// 当前的试炼免费角色数
    public int curFreeRoleId;

	// 选中显示的角色ID
	public int curRoleId;
	
	/// <summary>
	/// Item for curRoleId, reloaded by SetChoiceRole; Count &gt; 0 means the role is owned and
	/// Level drives the hearts, attribute text and upgrade buttons.
	/// </summary>
	private Item mRole;
	private RoleAttr roleAttr;
	
	/// <summary>
	/// A missing "roleId" key keeps the default 100, and an unparsable value becomes 0 through
	/// TryParse, which ShowPage then raises to 100, so both cases open the first role.
	/// </summary>
	public void RefreshPage(Dictionary<string,string> param)
	{
		Debug.Log("ssssssss  " + param.Count);
		int roleId = 100;
		if (param.ContainsKey("roleId"))
		{
			int.TryParse (param["roleId"],out roleId);
		}
		ShowPage(roleId);
	}
	
	/// <summary>
	/// Passing a negative id falls back to the role already selected in LTUIInterface; ids under
	/// 100 are treated as zero-based indexes, so 2 becomes 102.
	/// </summary>
	private void ShowPage(int roleId)
	{
		curRoleId = (roleId < 0 ? LTUIInterface.instance.GetSelectedRoleId() : roleId);
		Debug.Log("RolesUI--ShowPage:" + roleId);
		if (curRoleId < 100) {
			curRoleId += 100;
		}
		
		// Locates the scene controller on the "Start" object the first time it is needed, so later
		// model updates have a target.
		if (null == sceneCtrl) {
			sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
		}
		
		RefreshMessage();
		RefreshCurrency();
		SetChoiceRole (curRoleId);
	}
	
	//生命周期
	void Awake(){

		// Listeners are added here and removed in OnDestroy, so they stay active while the panel
		// is hidden but not destroyed.
		instance = this;
		
		enterUITime = 0;
		curFreeRoleId = 100;
		// RolesNum bounds role cycling: with 5 roles the valid ids run from 100 to 104.
		RolesNum = LTUIInterface.instance.GetRolesNum();
		isTutorial = PlayerPrefs.GetInt("IsTutorial", 1) == 1;
		
		GameEventDispatcher.addListener ("ItemUpgradeEvent", new OnGameEvent (OnRoleUpgradeEvent));
		GameEventDispatcher.addListener ("ItemCountChangeEvent", new OnGameEvent (OnRoleUnlockEvent));
		GameEventDispatcher.addListener ("OnMailCountChangeEvent",new OnGameEvent(OnMessageCountChange));
		UpdateRoleModelOnly();
	}

	/// <summary>
	/// Written by every SetChoiceRole call, so it holds the last role shown on this panel, owned or
	/// not; Show reopens it only when isForMi is set.
	/// </summary>
	private static int __nLastUsableRoleID = -1;
	public static void Show(int roleId = -1, int depth = 0, int srcUIType = 0)
	{
		UIManager.instance.ShowPanel(Name, depth);
		// Stops counting at 5, so the value never wraps, and the first-visit check stays reliable
		// for the life of the instance.
		if (instance.enterUITime < 5) instance.enterUITime ++;
		if (-1 != __nLastUsableRoleID && PetManager.SharedPetManager().isForMi)
		{
			instance.ShowPage(__nLastUsableRoleID);
		}
		else
		{
			instance.ShowPage(roleId);
		}

        // The guide step is a persisted counter shared with the click handlers: opening the panel
        // moves 0 to 1, 2 to 3 and 4 to 5, and Start, Upgrade and Pet then move 1 to 2, 3 to 4 and
        // 5 to 6, with Adventure moving 6 to 7.
        int nStep = MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep);
		if (0==nStep) MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep,1);
		else if (2==nStep) MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep,3);
		else if (4==nStep) MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep,5);

		// Must run after the step is saved above, because setBtnBreathe picks which hand hint to
		// show from the stored step.
		instance.setBtnBreathe();

		Debug.Log("----------------RoleUI_Pet Bool-Mark = " + (ServerData.GetBoolParam(GameSrvCtl.strRoleUI_Pet, false)?"true":"false"));

		// Cleared first so ShowGifBoxBtnAndCDTime decides visibility again from the saved purchase
		// flag.
		instance.bShowLibao = false;			
		instance.ShowGifBoxBtnAndCDTime();

		// Unity's integer Random.Range(1,100) returns 1 to 99, so the default rate of 100 always
		// passes, and a rate of 50 passes 49 rolls out of 99.
		int RateOfShowLibao = ServerData.GetIntParam(GameSrvCtl.strRoleUI_LiBaoRate,100);
		if (Random.Range(1,100) < RateOfShowLibao 
			&& MsgSaveManager.getInt(MsgSaveTag.nPlayerGameCount) > 5
			&& !PetManager.SharedPetManager().isForMi)
		{
			instance.TryToOpenGifUI(srcUIType);
		}

	}

	/// <summary>
	/// Only source types 1 and 2 can open a pack, and type 2 only once the game has been entered
	/// more than once; the delay is dropped on the first visit so the pack appears at once.
	/// </summary>
	private void TryToOpenGifUI(int srcUIType)
	{
		float delay_show_gif = fGifUIDelay;	//增加动画之前的延迟
		if (1 == enterUITime) 
		{
			delay_show_gif = 0f;	// 第1次进入角色界面不延迟了，为了挽留！！！
		}

		if (1== srcUIType
			|| 2==srcUIType && 1 < MsgSaveManager.getInt(MsgSaveTag.nEnterGameTime))
		{
			int mOneOfThree  = 0;
			int mOneOfTwo  = 0;

			// Both flags come from saved counters: the first holds while fewer than 5 pets are
			// owned, the second while the bHasRole3 value is 0.
			bool bAllGifNeedShow = MsgSaveManager.getInt(MsgSaveTag.nPetOwnNum) < 5;
			bool bHasRole3Gif = MsgSaveManager.getInt(MsgSaveTag.bHasRole3) == 0;
			bool bNotHasBoughtMotherGifAndAll3Role = MsgSaveManager.getInt(MsgSaveTag.bHasBoughtMumLibao) == 0;
			// Once the mum pack has been bought it leaves the pool, and the choice falls to the
			// pet and dad packs.
			if(!bNotHasBoughtMotherGifAndAll3Role)
			{
				LibaoType[] mLitboType = { LibaoType.petLibao,	//宠物礼包
												LibaoType.dadLibao			//爸爸礼包
			};
				if(bAllGifNeedShow && bHasRole3Gif)
				{
					// Random.Range(500,1000) gives 500 to 999, so the remainder of 2 picks index 0
					// or 1 at random.
					mOneOfThree = Random.Range(500,1000)%2;
					UIManager.instance.ShowPanel("GifPanel", 0);
					GifUI.instance.showByType(mLitboType[mOneOfThree], null, 0, 0, 0, delay_show_gif,1);
				}
				else if (bAllGifNeedShow)
				{
					UIManager.instance.ShowPanel("GifPanel", 0);
					GifUI.instance.showByType(mLitboType[0], null, 0, 0, 0 ,delay_show_gif,1);
				}
				else if (bHasRole3Gif)
				{
					UIManager.instance.ShowPanel("GifPanel", 0);
					GifUI.instance.showByType(mLitboType[1], null, 0, 0, 0 ,delay_show_gif,1);
				}
			}
			else
			{
				if(bAllGifNeedShow && bHasRole3Gif)
				{
					// A remainder of 3 picks one of the three packs; a roll of 731 gives 2, which
					// is the dad pack.
					mOneOfThree = Random.Range(500,1000)%3;
					LibaoType[] mLitboType = { LibaoType.mumLibao,		//妈妈礼包
										LibaoType.petLibao,		//宠物礼包
										LibaoType.dadLibao			//爸爸礼包
				};
					UIManager.instance.ShowPanel("GifPanel", 0);
					GifUI.instance.showByType(mLitboType[mOneOfThree], null, 0, 0, 0, delay_show_gif,1);
				}
				else if(bAllGifNeedShow)
				{
					mOneOfTwo = Random.Range(500,1000)%2;
					LibaoType[] mLitboType = { LibaoType.mumLibao,		//妈妈礼包
										LibaoType.petLibao		//宠物礼包
				};
					UIManager.instance.ShowPanel("GifPanel", 0);
					GifUI.instance.showByType(mLitboType[mOneOfTwo], null, 0, 0, 0 ,delay_show_gif,1);
				}
				else if(bHasRole3Gif)
				{
					mOneOfTwo = Random.Range(500,1000)%2;
					LibaoType[] mLitboType = { LibaoType.mumLibao,			//妈妈礼包
										LibaoType.dadLibao		//爸爸礼包
				};
					UIManager.instance.ShowPanel("GifPanel", 0);
					GifUI.instance.showByType(mLitboType[mOneOfTwo], null, 0, 0, 0 ,delay_show_gif,1);
				}
				else
				{
					// With both flags off and the mum pack not yet bought, the mum pack is the
					// only one offered.
					UIManager.instance.ShowPanel("GifPanel", 0);
					GifUI.instance.showByType(LibaoType.mumLibao, null, 0, 0, 0 ,delay_show_gif,1);
				}
			}
		}
	}
	
	/// <summary>
	/// Sets up the reward-pack button and its countdown, measuring time in whole seconds.
	/// </summary>
	private void ShowGifBoxBtnAndCDTime()
	{
		string strTime = MsgSaveManager.getString(MsgSaveTag.sDateOfEnterGameFirst);
		// DateTime ticks are 100-nanosecond units, so dividing by 10, then 1000, then 1000 gives
		// seconds.
		curSeconds =  System.DateTime.Now.Ticks / 10 /  1000 / 1000;
		// On the first run the deadline is set to now plus 172800 seconds, two days, and saved as
		// text; later runs parse that saved value back into aimSeconds.
		if(""== strTime)
		{
			aimSeconds = curSeconds + 2*24*3600;
			MsgSaveManager.save(MsgSaveTag.sDateOfEnterGameFirst, aimSeconds+"");
		}
		else
		{
			aimSeconds = long.Parse(strTime);
		}
		
		bShowLibao = MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao) == 0;
		BtnRwdLibao.gameObject.SetActive(bShowLibao);
		
		// The countdown only runs while the pack is unbought and the deadline has not passed;
		// otherwise the timer label stays hidden.
		if(bShowLibao && curSeconds < aimSeconds)
		{
			LabelTimeCount.gameObject.SetActive(true);
			StartCoroutine("ShowCountdown");
		}
		else
		{
			LabelTimeCount.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides the reward-pack button; the countdown loop keeps running but stops updating the label
	/// once bShowLibao is false.
	/// </summary>
	public void ClearGifBtnAndCDTime()
	{
		bShowLibao = false;
		BtnRwdLibao.gameObject.SetActive(false);
	}
	/// <summary>
	/// Loops for as long as the component is active, updating every half second; when the deadline
	/// passes it hides the label and clears bShowLibao.
	/// </summary>
	IEnumerator ShowCountdown() {
		while (true) {
			if(bShowLibao) {
				curSeconds =  System.DateTime.Now.Ticks / 10 /  1000 / 1000;
				if(curSeconds < aimSeconds)
				{
					string strCountdown = "";
					// Formats the remaining seconds as zero-padded hh:mm:ss; 3725 seconds gives
					// 05, then 62 minutes leaves 02, then 1 hour, for "01:02:05". Hours are not
					// capped, so 50 hours shows as "50:00:00".
					long aim = aimSeconds - curSeconds;
					if(aim%60 < 10) {
						strCountdown = "0" + aim%60;
					} else {
						strCountdown = "" + aim%60;
					}
					aim = aim / 60;
					if(aim%60 < 10) {
						strCountdown = "0" + aim%60 + ":" + strCountdown;
					} else {
						strCountdown = "" + aim%60 + ":" + strCountdown;
					}
					aim = aim / 60;
					if(aim < 10) {
						strCountdown = "0" + aim + ":" + strCountdown;
					} else {
						strCountdown = "" + aim + ":" + strCountdown;
					}
					LabelTimeCount.text = strCountdown;
				}
				else
				{
					LabelTimeCount.gameObject.SetActive(false);
					bShowLibao = false;
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Shows only the hand hint that matches the stored guide step: 1 for start, 3 for upgrade, 5
	/// for pet and 6 for adventure. Passing false hides all of them and stops the start button's
	/// scale tween.
	/// </summary>
	public void setBtnBreathe(bool state=true)
	{
        int nStep = MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep);
		if(null!=handBtnStart) handBtnStart.SetActive(state&&1==nStep);
		if(null!=handBtnUpGrade) handBtnUpGrade.SetActive(state&&3==nStep);
		if(null!=handBtnPet) handBtnPet.SetActive(state&&5==nStep);
		if(null!=handBtnMaoXian) handBtnMaoXian.SetActive(state&&6==nStep);
		if(null!=btnStartGame) btnStartGame.GetComponent<TweenScale>().enabled = state;
	}
	
	public static void Hide(bool destroy = false)
	{
		UIManager.instance.HidePanel(Name, destroy);
	}
	
	void OnDestroy ()
	{
		GameEventDispatcher.removeListener ("ItemUpgradeEvent", new OnGameEvent (OnRoleUpgradeEvent));
		GameEventDispatcher.removeListener ("ItemCountChangeEvent", new OnGameEvent (OnRoleUnlockEvent));
		GameEventDispatcher.removeListener ("OnMailCountChangeEvent",new OnGameEvent(OnMessageCountChange));
	}
	
	/// <summary>
	/// Input is read only while this panel is the top panel, so keys and swipes do not change roles
	/// under another panel.
	/// </summary>
	void Update()
	{
		if (this.gameObject != UIManager.instance.GetTopPanel()) return;
		if (Input.GetKeyDown (KeyCode.A))
		{
			OnClickPrevRole();
		}
		else if (Input.GetKeyDown (KeyCode.D))
		{
			OnClickNextRole();
		}
		int fingerCount = Input.touchCount;
		
		// Lifting every finger re-arms swipe detection and clears the recorded start point.
		if(fingerCount == 0)   
		{   
			mouse = Vector2.zero;   
			active = true;   
			startTouch = false;   
		}
		
		if(fingerCount == 1 && active)   
		{   
			Touch touch = Input.GetTouch(0);
			// A swipe must begin with a Began phase while armed; a finger that was already down
			// when the panel took input is ignored.
			if(!startTouch)
			{
				if(touch.phase == TouchPhase.Began)
				{
					startTouch = true;
				}
				else
				{
					startTouch = false;
					return;
				}
			}
			if(mouse != Vector2.zero)   
			{   
				Vector2 mouseCurr = touch.position;   
				// The dot product with the up vector is the cosine of the angle from vertical;
				// keeping it between -0.6 and 0.6 accepts only moves more than about 53 degrees
				// off vertical, which are mostly horizontal.
				float dot = Vector2.Dot(mouseUp, (mouseCurr-mouse).normalized);   
				
				if(dot > -angleValue && dot < angleValue)   
				{   
					// A leftward move of at least 20 pixels from the start point selects the next
					// role, and a rightward one selects the previous role. Clearing active limits
					// each touch to one role change.
					if(mouse.x-mouseCurr.x >= length)   
					{   
						Debug.Log("left!!!!!" + (mouse.x-mouseCurr.x));   
						OnClickNextRole();
						active = false;
						return;   
					}   

					if(mouseCurr.x-mouse.x >= length)   
					{   
						Debug.Log("right!!!!!" + (mouseCurr.x-mouse.x));   
						OnClickPrevRole();
						active = false;
						return;
					}   
				}   
			}   
			else   
			{   
				mouse = touch.position;   
			}   
		}

	}
	
	/// <summary>
	/// Start point of the current swipe; Vector2.zero means no start point has been recorded yet.
	/// </summary>
	private Vector2 mouse = Vector2.zero;   
	
	private Vector2 mouseUp = Vector2.up; 
	
	private float angleValue = 0.6f;

	private float length = 20;   
	
	private bool active = true;   

	private bool startTouch = false;
	
	//btn event
	private void UpdateBtnStatus()
	{
		bool isOpen = mRole.Count > 0;
		int nLevel = mRole.Level;

		btnBuyRole.gameObject.SetActive(!isOpen);
		btnUpgrade.gameObject.SetActive(isOpen);
		btnUpgradeMax.gameObject.SetActive(isOpen && nLevel < 5);
		// Exactly one of the two max-level layouts is shown, chosen by the SDK's IsCU result, and
		// only when the max-upgrade button is active.
		layMaxLTYes.SetActive(btnUpgradeMax.active && AldeniaManager.instance.aldeniaSDK.IsCU());
		layMaxLTNot.SetActive(btnUpgradeMax.active && !AldeniaManager.instance.aldeniaSDK.IsCU());
		upgradeMaxPrice.gameObject.SetActive(GameSrvCtl.is_1_5_open() && btnUpgradeMax.active);

		upgradeNumLabel.gameObject.SetActive(isOpen&&nLevel<5);

		upgradeNumObj.SetActive(nLevel < 5 && !PetManager.SharedPetManager().isForMi);
		upgradeNumLabel.text = (5 - nLevel) + "";
	}

	private void Flush()
	{
		RefreshMessage();
	}
	
	/// <summary>
	/// Builds the purchase area for an unowned role from its pay config, showing a fragment option
	/// and one money price.
	/// </summary>
	private void UpdateRoleBuyInfo()
	{
		if (null != mRole && mRole.Count <= 0)
		{
			roleBuyArea.SetActive(true);
		}
		else
		{
			roleBuyArea.SetActive(false);
		}
		
		// The money price follows a fixed priority: coin first, then diamond, then real money.
		// With none set, a fragment-only role hides the money side and a role with no fragment
		// option reads as free.
		if (null != mRole && mRole.Count <= 0)//购买角色
		{
			RoleAttr roleAttr = RoleManager.instance.getRoleAttr(mRole.itemId);
			PayConfigItem payConfig = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
			
			if(null != payConfig)
			{
				roleBuyUseMoney.SetActive(true);
				
				roleBuyFramgentOr.gameObject.SetActive(true); 
				
				roleBuyUseFragment.SetActive(payConfig.buyInFragmentId > 0);
				if(payConfig.buyInFragmentId > 0)
				{ 
					Item itemTmp = ItemManager.instance.GetItem(payConfig.buyInFragmentId);
					roleBuyIconUseFragment.spriteName = itemTmp.spriteName;
					// Shows fragments held over fragments needed, for example "3/10".
					roleBuyPriceUseFragment.text = itemTmp.Count + "/" + payConfig.priceInFragment;
				}
				{
					if(payConfig.priceInCoin > 0)
					{
						roleBuyIconUseMoney.gameObject.SetActive(true);
						roleBuyIconUseMoney.spriteName = "xr_jinbi";
						roleBuyPriceUseMoney.text = payConfig.priceInCoin + "";
					}
					else
					if(payConfig.priceInDiamond > 0)
					{
						roleBuyIconUseMoney.gameObject.SetActive(true);
						roleBuyIconUseMoney.spriteName = "xr_zuanshi";
						roleBuyPriceUseMoney.text = payConfig.priceInDiamond + "";
					}
					else 
					if(payConfig.priceInMoney > 0)
					{
						roleBuyIconUseMoney.gameObject.SetActive(false);
						roleBuyPriceUseMoney.text = payConfig.priceInMoney + " 元" ;
					}
					else
					{
						if(payConfig.buyInFragmentId > 0)
						{
							roleBuyFramgentOr.gameObject.SetActive(false);
							roleBuyUseMoney.SetActive(false); 
						}
						else
						{
							roleBuyIconUseMoney.gameObject.SetActive(false);
							roleBuyPriceUseMoney.text ="免费购买";
						}
					}
				}
				
			}else{
				Debug.Log("获取等级价格配置出错");
			}
		}
	}
	
	/// <summary>
	/// Sets the name sprites by hard-coded id for roles 100 to 104, then fills the skill, level and
	/// per-level attribute text.
	/// </summary>
	void UpdateRoleInfo()
	{
		jinbiLabel.gameObject.SetActive(true);
		propLabel.gameObject.SetActive(true);
		
		switch (curRoleId)
		{
		case 100:
			attrRoleName1.spriteName = "xr_wenzi_erzi";
			attrRoleName2.spriteName = "";
			break;
		case 101:
			attrRoleName1.spriteName = "xr_wenzi_dongzhuang";
			attrRoleName2.spriteName = "";
			break;
		case 102:
			attrRoleName1.spriteName = "";
			attrRoleName2.spriteName = "xr_wenzi_xinnianzhuang";
			break;
		case 103:
			attrRoleName1.spriteName = "";
			attrRoleName2.spriteName = "xr_wenzi_feixingyuan";
			break;
		case 104:
			attrRoleName1.spriteName = "";
			attrRoleName2.spriteName = "xr_wenzi_yuhangyuan";
			break;
		}
		
		attrSkill_Label.text = roleAttr.skill;
		attrRoleLevel.text = "LV." + mRole.Level;
		
		// The role description stays visible for unowned roles and for level 1; owned roles above
		// level 1 hide it.
		if (mRole.Count > 0 && mRole.Level > 1)
		{
			attrRoleDesc.gameObject.SetActive(false);
		}
		else
		{
			attrRoleDesc.gameObject.SetActive(true);
			attrRoleDesc.text = mRole.description;
		}
		
		string str = "";
		switch (mRole.Level)
		{
		case 1:
			str = roleAttr.attr1;
			break;
		case 2:
			str = roleAttr.attr2;
			break;
		case 3:
			str = roleAttr.attr3;
			break;
		case 4:
			str = roleAttr.attr4;
			break;
		case 5:
			str = roleAttr.attr5;
			break;
		}
		
		// Each level's attribute string is a comma-separated pair. An empty second part shows the
		// first part in the description label; otherwise the two parts fill the coin and prop
		// labels. An empty string hides both labels.
		if (!str.Equals(""))
		{
			string[] roleAttrArr = str.Split(',');
			if(roleAttrArr[1].Length == 0)
			{
				attrRoleDesc.gameObject.SetActive(true);
				jinbiLabel.gameObject.SetActive(false);
				propLabel.gameObject.SetActive(false);
				attrRoleDesc.text = roleAttrArr[0];
			}
			else
			{
				attrRoleDesc.gameObject.SetActive(false);
				jinbiLabel.gameObject.SetActive(true);
				propLabel.gameObject.SetActive(true);
				
				jinbiLabel.text = roleAttrArr[0];
				propLabel.text = roleAttrArr[1];
			}
		}
		else
		{
			attrRoleDesc.gameObject.SetActive(true);
			jinbiLabel.gameObject.SetActive(false);
			propLabel.gameObject.SetActive(false);
			
			jinbiLabel.text = "";
			propLabel.text = "";
		}
	}

	/// <summary>
	/// 仅更新模型的显示，用于外界直接调用
	/// </summary>
	void UpdateRoleModelOnly()
	{
		// The scene controller takes a zero-based index, so role 102 shows model 2.
		if (null != sceneCtrl)
		{
			sceneCtrl.UpdateBoatAndRoles(curRoleId - 100);
		}
	}

	public void SetPetValid(bool state)
	{
		if(null!=sceneCtrl)
		{
			sceneCtrl.SetPetValid(state);
		}
	}
	
	/// <summary>
	/// Redraws the whole page from mRole and roleAttr, so SetChoiceRole must load both before
	/// calling this.
	/// </summary>
	void UpdateRoleModel()
	{
		if (null != sceneCtrl)
		{
			sceneCtrl.UpdateBoatAndRoles(curRoleId - 100);
		}
		
		UpdateBtnStatus();
		UpdateLifeNum();
		UpdateRoleInfo();
		UpdateRoleIndex();
		UpdateRoleBuyInfo();
	}

	//更新生命显示
	void UpdateLifeNum()
	{
		// One heart per level: at level 3, hearts 0 to 2 are full and the rest are empty.
		int level = mRole.Level;
		for (int i=0; i<commLifeSprite.Length; i++)
		{
			commLifeSprite[i].spriteName = i < level ? "xr_manxin" : "xr_kongxin";
            commLifeSprite[i].MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Marks dot i for role 100+i: green for the role on screen, yellow for other owned roles and
	/// grey for unowned ones.
	/// </summary>
	void UpdateRoleIndex()
	{
		for (int i=0; i<attrRoleIndex.Length; i++)
		{
			if (i == mRole.itemId - 100)
			{
				attrRoleIndex[i].spriteName = "xr_lvdian";
			}
			else if (ItemManager.instance.GetItem((ItemID)(i + 100)).Count > 0)
			{
				attrRoleIndex[i].spriteName = "xr_huangdian";
			}
			else
			{
				attrRoleIndex[i].spriteName = "xr_huidian";
			}
		}
	}
	
	#region Button Event
	
	/// <summary>
	/// True while the boss taunt dialog chain runs; showDialogBoss leads to ShowDialogBigHead, and
	/// the chain's final callback clears the flag.
	/// </summary>
	private bool isPKBossGuideStatus = false;
	private void showDialogBoss()
	{
		UIManager.instance.ShowPanel("DialogBoxPanel", 0);
		DialogBox.instance.ShowDialogBoxPanel("哈哈哈，我是不会被打败的！", EnterDirection.downleft,4.5f,2f, Speakers.Boss, ShowDialogBigHead);
	}

	private void ShowDialogBigHead()
	{
		UIManager.instance.ShowPanel("DialogBoxPanel", 0);
		DialogBox.instance.ShowDialogBoxPanel("别得意太早啦！", EnterDirection.downRight,0.2f,2f, Speakers.BigHead, ShowDialogBigHeadFinish);
	}
	private void ShowDialogBigHeadFinish()
	{
		isPKBossGuideStatus = false;
	}
	
	/*追逐挑战*/
	public void StartChaseGame()
	{
		LTUIInterface.instance.gamePrevModel = LTUIInterface.instance.gameModel;
		LTUIInterface.instance.gameModel = GameModel.ChaseModel;
		GameDataManager.setVal(G_DataType.GameModel, (int)LTUIInterface.instance.gameModel);
		Debug.Log("Prev GameModel = "+ LTUIInterface.instance.gamePrevModel);
		Debug.Log("Curr GameModel = "+ LTUIInterface.instance.gameModel);
		OnClickStartGame();
		
		//剩余次数
		int chaseNum = MsgSaveManager.getInt(MsgSaveTag.nChaseRunRemain);
		chaseNum = chaseNum - 1;
		MsgSaveManager.save(MsgSaveTag.nChaseRunRemain, chaseNum);
		
		if(chaseNum > 0)
		{
			string strShowTips = "今日有奖追逐次数还剩\n" + chaseNum + "次";
			TipTextUI.Show(strShowTips, 1.5f, 1, 0.5f,null, true);
		}
	}
	
	public bool isPKBossGuiding()
	{
		return isPKBossGuideStatus;
	}
	
	/*pk BOSS*/ 
	public void StartBossGame()
	{
		LTUIInterface.instance.gamePrevModel = LTUIInterface.instance.gameModel;
		LTUIInterface.instance.gameModel = GameModel.BossModel;
		GameDataManager.setVal(G_DataType.GameModel, (int)LTUIInterface.instance.gameModel);
		Debug.Log("Prev GameModel = "+ LTUIInterface.instance.gamePrevModel);
		Debug.Log("Curr GameModel = "+ LTUIInterface.instance.gameModel);
		OnClickStartGame();
		
		//剩余次数
		int pkbossNum = MsgSaveManager.getInt(MsgSaveTag.nPKBossJackRemain);
		pkbossNum = pkbossNum - 1;
		MsgSaveManager.save(MsgSaveTag.nPKBossJackRemain, pkbossNum);
		
		if(pkbossNum > 0)
		{
			string strShowTips = "今日有奖挑战次数还剩\n" + pkbossNum + "次";
			if (isTutorial)
				TipTextUI.Show(strShowTips, 1.5f, 1, 0.5f, null, true);
			else
			{
				isPKBossGuideStatus = true;
				TipTextUI.Show(strShowTips, 1.5f, 1, 0.5f, showDialogBoss, true);
			}
		}
		else if(!isTutorial)
		{
			isPKBossGuideStatus = true;
			UIManager.instance.ShowPanel("DialogBoxPanel", 0);
			DialogBox.instance.ShowDialogBoxPanel("哈哈哈，我是不会被打败的！", EnterDirection.downleft,8f,2f, Speakers.Boss, ShowDialogBigHead);

		}
	}

	/// <summary>
	/// Steps backward through roles until an owned one is selected, then writes the same launch
	/// data as OnClickStartGame, except the rider index, without leaving the panel.
	/// </summary>
	public void ActionBeforeJmpToPKBossUI()
	{
		while(!(mRole.Count > 0))
		{
			OnClickPrevRole();
		}
		
		if (mRole.Count > 0)
		{
			MusicManager.instance.PauseBGM();
			LTUIInterface.instance.IsTestPet = false;
			LTUIInterface.instance.DisCheck = 1;
			LTUIInterface.instance.IsPre1000 = true;
			int petId = PetManager.SharedPetManager().m_OnBoatPetId;
			Debug.Log("onBoatPet" + petId);
			if(-1 != petId 
				&& null ==PetModelManager.SharedPetModelManager().m_PetModels[petId>100?petId-100:petId])
			{
				PetManager.SharedPetManager().m_OnBoatPetId = -1;
				UIManager.instance.showAlertTip("宠物未下载，请重新召唤");
			}
			
			GameDataManager.setVal(G_DataType.Model, mRole.itemId);
			GameDataManager.setVal(G_DataType.nOnBoatPetId, PetManager.SharedPetManager().m_OnBoatPetId);
			GameDataManager.setVal((G_DataType)103, mRole.Level);
			GameDataManager.setVal((G_DataType)104, mRole.Level);
			Debug.Log("setpetid  " + GameDataManager.getVali(G_DataType.nOnBoatPetId, false));
			LTUIInterface.instance.SelectRole(mRole.itemId);
			LTUIInterface.instance.IsTestPet = false;
		}
	}
	
	public void BackFromeRide()
	{
		// Restores the camera from the ride view through a message to the "Start" object, then
		// swaps the ride panel back for this one.
		GameObject.Find("Start").SendMessage("LookXiaoxinFromRide");
		UIManager.instance.HidePanel("RideChoosePanel", false);
		UIManager.instance.ShowPanel(Name);
	}
	
	public void BackFromPet()
	{
		Debug.Log("BackFromPet");
		GameObject.Find("Start").SendMessage("LookXiaoxinFromPet");
	}

	public void OnClickGoldStore()
	{
		instance.setBtnBreathe(false);
		UIManager.instance.ShowPanel("StorePanel");
	}
	
	void OnClose(){
		OnClickReturn();
	}

	/// <summary>
	/// Saves the role on screen as the selected role before hiding the panel, even if that role is
	/// not owned.
	/// </summary>
	void OnClickReturn()
	{
		LTUIInterface.instance.SelectRole(mRole.itemId);

		MusicManager.instance.PauseBGM();
		MusicManager.instance.PlayMenuBGM();
		UIManager.instance.HidePanel(Name, false);
		sceneCtrl.SendMessage("ZoomOut");
	}
	
	/// <summary>
	/// Moves the guide from step 3 to 4 and hides the hints before opening the upgrade panel for
	/// the current role.
	/// </summary>
	void OnClickUpgrade()
	{
		GameSrvCtl.DoSuperViseBtn((SuperVisor)5);
		if(null != instance)
		{
			if(3 == MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
			{
				MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep,4);
			}
			instance.handBtnUpGrade.SetActive(false);
			instance.setBtnBreathe(false);

		}
		UpgradeUI.Show(mRole.itemId,EnterUpgradeUIReason.Normal,500);
	}
	
	public void OnClickUpgradeMax()
	{
		GameSrvCtl.DoSuperViseBtn((SuperVisor)6);
		// Logs the payment intent before asking LTUIInterface to buy the max-level upgrade for the
		// current role.
		LogSender.SaveIntentPayInfo(PayReason.PRUpgradeMax, mRole.itemId, mRole.Level, 3, PayPos.PPRolesUI);
		LTUIInterface.instance.PayMaxLevelUpgradeRold(curRoleId);
	}
	
	public void OnClickVIP()
	{
		GameSrvCtl.DoSuperViseBtn((SuperVisor)9);
		UIManager.instance.ShowPanel("VIPShowPanel");
		UI_VIPShowPanel.instance.message = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel());
		UI_VIPShowPanel.instance.Flush(VipManager.instance.getVipLevel());
	}
	
	public void OnClickRwdLibao()
	{
		GameSrvCtl.DoSuperViseBtn((SuperVisor)10);
		UIManager.instance.ShowPanel("GifPanel", 0);
		GifUI.instance.showByType(LibaoType.rwdLibao, null, 0, (int)GifUISDKType.GUST_USE_PRICE, 1, 0, 0);
	}
	
	/// <summary>
	/// Turns off the pet and hides this panel, then opens the ride chooser for the current role.
	/// </summary>
	public void OnClickChangeRide()
	{
		GameSrvCtl.DoSuperViseBtn((SuperVisor)8);
		
		SetPetValid(false);
		
		UIManager.instance.HidePanel(Name, false);
		RideChooseUI.Show(curRoleId);
	}
	
	/// <summary>
	/// Selects the current role and moves the camera to the pet before switching to the pet
	/// chooser; guide step 5 moves to 6.
	/// </summary>
	public void OnClickChoosePet()
	{
		GameSrvCtl.DoSuperViseBtn((SuperVisor)7);
		GameObject.Find("Start").SendMessage("LookOnPet");
		LTUIInterface.instance.SelectRole(curRoleId);
		
		RolesUI.Hide();
		PetChooseUI.Show();
		UIManager.instance.HidePanel(RolesUI.Name, false);
		if(5 == MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
		{
			MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep,6);
		}
		handBtnPet.SetActive(false);
	}

	/// <summary>
	/// Wraps around: with 5 roles, Next from 104 returns to 100 and Prev from 100 goes to 104.
	/// </summary>
	public void OnClickNextRole()
	{
		if (curRoleId < RolesNum - 1 + 100)
		{
			SetChoiceRole(curRoleId + 1);
		}
		else{
			SetChoiceRole(100);
		}
	}
	
	public void OnClickPrevRole()
	{
		if (curRoleId > 100)
		{
			SetChoiceRole(curRoleId - 1);
		}
		else{
			SetChoiceRole(RolesNum - 1 + 100);
		}
	}
	
	/// <summary>
	/// Clearing startTouch means a touch still down must begin again before it can trigger a swipe.
	/// </summary>
	public void OnClickBuyRole()
	{
        startTouch = false;
		LogSender.SaveIntentPayInfo(PayReason.PRRoleBuy, mRole.itemId,1 , 1, PayPos.PPRolesUI);
		LTUIInterface.instance.PayUnlockRole(mRole.itemId);
	}
	
	/// <summary>
	/// 奖励
	/// </summary>
	public void OnClickRewards(){
		GameSrvCtl.DoSuperViseBtn((SuperVisor)4);
		UIManager.instance.ShowPanel("RewardPanel");
	}
	
	public UILabel messageNum;
	public int curMessageCount;
	/// <summary>
	/// Holds the last mail event received; it is stored but not read in this class.
	/// </summary>
	private OnMailCountChangeEvent maiEvent;
	public void OnClickMessage()
	{

		AldeniaManager.instance.aldeniaSDK.showMailDialogT("normal");
		Debug.Log("message has clicked");
	}
	
	//冒险

	public UILabel LabelTimeCount;
	//添加新手指引
	public GameObject btnUpGrade;
	public GameObject btnStartGame;
	public GameObject handBtnStart;
	public GameObject handBtnPet;
	public GameObject handBtnUpGrade;
	public GameObject handBtnMaoXian;

	public GameObject BtnRwdLibao;
	/// <summary>
	/// Whether the reward-pack button and countdown are live; ShowCountdown reads it on every tick.
	/// </summary>
	private bool bShowLibao = false;
	private long aimSeconds;
	private long curSeconds;
	
	/// <summary>
	/// Reloads mRole for the current id, then offers the unlock view for an unowned role, or moves
	/// the guide from 6 to 7 and opens the boss challenge page.
	/// </summary>
	public void OnClickAdventure()
	{
		GameSrvCtl.DoSuperViseBtn((SuperVisor)3);

		mRole = ItemManager.instance.GetItem(curRoleId);
		if (!((mRole.Count > 0)))
		{
			LockRoleViewUI.Show(mRole.itemId,0,GameModel.BossModel);
		}
		else
		{
			if(6 == MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
			{
				MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep,7);
			}
			instance.setBtnBreathe(false);
			UIManager.instance.ShowPanel("PKBossPanel");
			PKBossUI.instance.Show(AdventurePageType.Challege);
		}
	}

	///<summary>
	///开始游戏
	///</summary>
	public void OnClickStartGame()
	{
		if(1==MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
		{
			MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep,2);
		}
		if (mRole.Count > 0)
		{
			MusicManager.instance.PauseBGM();
			LTUIInterface.instance.IsTestPet = false;
			LTUIInterface.instance.DisCheck = 1;
			LTUIInterface.instance.IsPre1000 = true;
			int petId = PetManager.SharedPetManager().m_OnBoatPetId;
			Debug.Log("onBoatPet" + petId);
			if(-1 != petId 
				&& null ==PetModelManager.SharedPetModelManager().m_PetModels[petId>100?petId-100:petId])
			{
				PetManager.SharedPetManager().m_OnBoatPetId = -1;
				UIManager.instance.showAlertTip("宠物未下载，请重新召唤");
			}
			
			GameDataManager.setVal(G_DataType.Model, mRole.itemId);
			GameDataManager.setVal(G_DataType.nOnBoatPetId, PetManager.SharedPetManager().m_OnBoatPetId);
			GameDataManager.setVal((G_DataType)103, mRole.Level);
			GameDataManager.setVal((G_DataType)104, mRole.Level);
			GameDataManager.setVal(G_DataType.RiderIndex, RiderManager.getInstance().getUsedRiderID());
			Debug.Log("setpetid  " + GameDataManager.getVali(G_DataType.nOnBoatPetId, false));
			LTUIInterface.instance.SelectRole(mRole.itemId);
			LTUIInterface.instance.IsTestPet = false;
			if (LTUIInterface.instance.gameModel == GameModel.NormalType)
			{
				GameSrvCtl.DoSuperViseBtn((SuperVisor)2);
				Debug.Log("---------NormalType Start Game");
				UIManager.instance.HidePanel(Name, true);
				if (null != UIManager.instance.GetPanel(PetAtlasUI.Name))
				{
					UIManager.instance.HidePanel(PetAtlasUI.Name, true);
				}
				if (null != UIManager.instance.GetPanel("PetChoosePanel"))
				{
					UIManager.instance.HidePanel("PetChoosePanel", true);
				}
				LTUIInterface.instance.GotoGameScene();
			}
			else if (LTUIInterface.instance.gameModel == GameModel.LevelModel)
			{
				Debug.Log("---------LevelModel Start Game");
				UIManager.instance.HidePanel(Name, true);
				UIManager.instance.ShowPanel("ModelLevelListPanel");
			}
			else if (LTUIInterface.instance.gameModel == GameModel.BossModel)
			{
				Debug.Log("---------BossModel Start Game");
				UIManager.instance.HidePanel(Name, true);
				if (null != UIManager.instance.GetPanel("PKBossPanel"))
				{
					UIManager.instance.HidePanel("PKBossPanel", true);
				}
				LTUIInterface.instance.GotoBossOnlySceneScene();
			}
			else if (LTUIInterface.instance.gameModel == GameModel.ChaseModel)
			{
				Debug.Log("---------ChaseModel Start Game");
				UIManager.instance.HidePanel(Name, true);
				if (null != UIManager.instance.GetPanel("PKBossPanel"))
				{
					UIManager.instance.HidePanel("PKBossPanel", true);
				}
				LTUIInterface.instance.GotoChaseOnlySceneScene();
			}
		}
		else
		{
			LockRoleViewUI.Show(mRole.itemId, 0, GameModel.LevelModel);
		}
	}
	#endregion
	
	#region Events
	
	/// <summary>
	/// Only an upgrade of the role on screen triggers a full redraw; events for other items are
	/// ignored.
	/// </summary>
	public void OnRoleUpgradeEvent (object sender, GameEvent evt){
		ItemUpgradeEvent itemEvent = (ItemUpgradeEvent)evt;
		int itemId = (int)itemEvent.itemId;
		
		if (null == mRole) return;
		
		if (itemId == mRole.itemId)
		{
			UpdateRoleModel();
		}
	}
	
	/// <summary>
	/// Checks run in order: the role on screen is redrawn and its lock alert closed, a gold or
	/// diamond change refreshes only the currency labels, and a change in any fragment-tagged item
	/// refreshes the purchase area.
	/// </summary>
	public void OnRoleUnlockEvent (object sender, GameEvent evt){
		ItemCountChangeEvent itemEvent = (ItemCountChangeEvent)evt;
		ItemID itemId = itemEvent.itemId;
		Item item = ItemManager.instance.GetItem(itemId);
		
		if (null == mRole) return;
		
		if ((int)itemId == mRole.itemId)
		{
			UpdateRoleModel();
			UIManager.instance.HidePanel("LockRoleAlertView", false);
		}
		else
		if(ItemID.DIAMOND == itemId
			|| ItemID.GOLD == itemId)
		{
			RefreshCurrency();
		}
		else 
		if("fragment" == item.tag)
		{
			UpdateRoleBuyInfo();
		}
	}
	
	void RefreshCurrency()
	{
		CommCoinNum_Label.text = (ItemManager.instance.GetItem(ItemID.GOLD).Count) + "";
		commDiamondNum_Label.text = (ItemManager.instance.GetItem(ItemID.DIAMOND).Count) + "";
	}
	
	//冒险消息数量刷新
	public void OnMessageCountChange (object sender, GameEvent evt){
		// The badge shows the SDK's unread mail count and hides at 0.
		maiEvent = (OnMailCountChangeEvent)evt;
		curMessageCount = AldeniaManager.instance.aldeniaSDK.getUnReadMailNum();
		
		if (curMessageCount == 0)
		{
			messageNum.gameObject.SetActive(false);
		}
		else
		{
			messageNum.gameObject.SetActive(true);
			messageNum.text = "" + curMessageCount;
		}
		Debug.Log("message change  now is  " + curMessageCount);
	}
	
	/// <summary>
	/// Only logs the cached count; the badge itself is updated by OnMessageCountChange.
	/// </summary>
	void RefreshMessage()
	{
		Debug.Log("RefreshMessage - Cur-Mail-Count:" + curMessageCount);
	}
	
	#endregion

	#region Play step
	
	public void PlayRoleMusic()
	{
		MusicManager.instance.PlayerRoleSound(curRoleId);
	}
    #endregion
	
	#region 基本操作
	
	/// <summary>
	/// Central selection step used by every way of changing roles. curFreeRoleId follows only owned
	/// roles, while __nLastUsableRoleID follows every role shown.
	/// </summary>
	void SetChoiceRole(int roleId)
	{
		// 设置当前角色
		curRoleId = roleId;
		mRole = ItemManager.instance.GetItem(roleId);
		roleAttr = RoleManager.instance.getRoleAttr(roleId);
		if ( null!= mRole && mRole.Count > 0) 
		{
			curFreeRoleId = roleId;
		}

		__nLastUsableRoleID = roleId;
		UpdateRoleModel();
	}
	#endregion
}
