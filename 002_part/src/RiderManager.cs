/*
 * Keeps the rider roster. RiderVO holds one rider's owned count, common level, evolve level and
 * experience. RiderManager, a lazily built singleton, loads all riders and a per-level value
 * table, then buys, equips, upgrades and evolves riders, saving them through PlayerUtils as a
 * ';'-separated list of comma-joined fields. Common level rises by spending gold for experience
 * and is capped by evolve level: levels 5, 10, 15 and 20 each need a diamond-paid evolve before
 * the next band opens. An index of -1 means the focused rider.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RiderVO{
	
	private int nIndex;
	
	private int nCount;
	
	private int nEvolveLevel;
	
	private int nCommonLevel;
	
	private int nExpNum;
	
	private int nPrice;
	
	private string sName;
	
	private string sDesc;
	
	/// <summary>
	/// Fills price, name and description for ids 0 to 4. Any other id leaves them unchanged.
	/// </summary>
	private void setMsgByID(){
		switch(nIndex){
			case 0:
				nPrice = 0;
				sName = "普通滑板";
				sDesc = "款式简单的滑板，大头的生日礼物。";
			break;
			case 1:
				nPrice = 60;
				sName = "闪电";
				sDesc = "形如闪电，助你飞驰。";
			break;
			case 2:
				nPrice = 70;
				sName = "黄蜂";
				sDesc = "流线形设计，阻力更小，样式更炫。";
			break;
			case 3:
				nPrice = 80;
				sName = "星空";
				sDesc = "外形凌厉，气势逼人。";
			break;
			case 4:
				nPrice = 80;
				sName = "火焰";
				sDesc = "加入火箭助推器，滑行更轻松。";
			break;
		}
	}
	
	public RiderVO(){
		nIndex = 0;
		nCount = 0;
		nEvolveLevel = 0;
		nCommonLevel = 1;
		nExpNum = 0;
	}
	
	public void init(int RiderID){
		nIndex = RiderID;
		// Rider 0 starts owned, with count 1; the others start unowned.
		nCount = RiderID == 0 ? 1 : 0;
		nEvolveLevel = 0;
		nCommonLevel = 1;
		nExpNum = 0;
		setMsgByID();
	}
	
	/// <summary>
	/// Parses the five fields that getString writes, in the same order. An empty string resets to
	/// defaults without setting name or price.
	/// </summary>
	public void init(string info = ""){
		if("" == info){
			nIndex = 0;
			nCount = 0;
			nEvolveLevel = 0;
			nCommonLevel = 1;
			nExpNum = 0;
		}
		else{
			string[] aInfos = info.Split(',');
			
			nIndex = int.Parse(aInfos[0]);
			nCount = int.Parse(aInfos[1]);
			nEvolveLevel = int.Parse(aInfos[2]);
			nCommonLevel = int.Parse(aInfos[3]);
			nExpNum = int.Parse(aInfos[4]);
			
			setMsgByID();
		}
	}
	
	public int getRiderID(){
		return nIndex;
	}
	
	public int getBuyPrice(){
		return nPrice;
	}
	
	public string getName(){
		return sName;
	}
	
	public string getDesc(){
		return sDesc;
	}
	
	public int getCount(){
		return nCount;
	}
	
	public int getEvolveLevel(){
		return nEvolveLevel;
	}
	
	public int getCommonLevel(){
		return nCommonLevel;
	}
	
	public bool isMaxCommonLevel()
	{
		return nCommonLevel == 25;		
	}
	
	public int getExpNum(){
		return nExpNum;
	}
	
	public void setExpNum(int num){
		nExpNum = num;
	}
	
	/// <summary>
	/// For example, rider 2, owned, at evolve 1, level 7 with 300 exp, gives "2,1,1,7,300".
	/// </summary>
	public string getString(){
		return nIndex + "," + nCount + "," + nEvolveLevel + "," 
				+ nCommonLevel + "," + nExpNum;
	}
	
	public void SetRiderBought()
	{
		// Grants the matching item, whose id is the index plus 930, e.g. 932 for rider 2.
		ItemManager.instance.AddItem((ItemID)(nIndex + 930), 1);
		nCount = 1;
	}
	
	public void EvolveLevelUp()
	{
		if(nEvolveLevel < 5)
			nEvolveLevel++;
	}
	
	public void CommonLevelUp()
	{
		if(nCommonLevel < 25)
		{
			nCommonLevel ++;
			// The matching item is raised to the new level too. Nothing happens at level 25.
			ItemManager.instance.UpgradeItemTo((ItemID)(nIndex + 930), nCommonLevel);
		}
	}
}

public class RiderConfig
{
	public int nLevel;
	
	public int nPrice;
}

public class RiderManager
{
	private static RiderManager instance = null;
	
	private Dictionary<int, RiderVO> DicRiderVO = new Dictionary<int, RiderVO>();
	
	private int nFocusRiderIndex;
	
	private int nUsingRiderIndex;
	
	/// <summary>
	/// Maps common level to its value from RiderConfig. DoUpGradeRider uses that value as the
	/// experience needed to leave the level.
	/// </summary>
	private Dictionary<int, int> DicRiderConfig = new Dictionary<int, int>();
	
	private const int UPGRADE_EXP = 500;
	
	private const int UPGRADE_GOLD = 2000;
	
	private const int EVOLVE_COST = 20;
	
	private const int RIDER_MAX = 5;
	
	/// <summary>
	/// Runs only while the dictionary is empty, so only on the first load. Saved entries are keyed
	/// by their position in the saved list.
	/// </summary>
	private void Init(){
		if(0 == DicRiderVO.Count){
			nFocusRiderIndex = 0;
			nUsingRiderIndex = PlayerUtils.GetInt("player_rider_using", 0);
			
			List<RiderConfig> data = new List<RiderConfig>();
			FileUtil.loadConfig<List<RiderConfig>>("RiderConfig", ref data);
			
			for(int i = 0; i < data.Count; i++)
				DicRiderConfig.Add(data[i].nLevel, data[i].nPrice);
			
			string infos =  PlayerUtils.GetString("player_rider_detail", "");
			if("" == infos){
				for(int i = 0; i < RIDER_MAX; i++){
					RiderVO riderVO = new RiderVO();
					riderVO.init(i);
					
					DicRiderVO.Add(i, riderVO);
							
					infos += riderVO.getString();
					if(0 != i && RIDER_MAX - 1 != i)
						infos += ";";
				}
			}
			else{
				string[] aInfos = infos.Split(';');
				for(int i = 0; i < aInfos.Length; i++){
					RiderVO riderVO = new RiderVO();
					riderVO.init(aInfos[i]);
					DicRiderVO.Add(i, riderVO);
				}
			}
		}
	}
	
	public static RiderManager getInstance(){
		if(null == instance){
			instance = new RiderManager();
			instance.Init();			
		}
		return instance;
	}
	
	public void MakeSureInitAtBegging()
	{
	}
	
	public RiderVO getRiderVO(int nIndex = -1){
		int index = nIndex;
		if(-1 == index)
			index = nFocusRiderIndex;
		
		// A missing index throws KeyNotFoundException.
		return DicRiderVO[index];
	}
	
	public string getRiderLevelDesc(int nIndex = -1){
		int expNum = 0;
		int expMax = 0;
		int index = nIndex;
		if(-1 == index)
			index = nFocusRiderIndex;
		
		RiderVO riderVO = DicRiderVO[index];
		if(null == riderVO)
			return "";
		
		expNum = riderVO.getExpNum();
		expMax = DicRiderConfig[riderVO.getCommonLevel()];
		
		// For example, 300 exp with a level value of 1000 gives "300 / 1000".
		return expNum + " / " + expMax;
	}
	
	/// <summary>
	/// Changes the equipped rider in memory only; DoUseRider also saves it.
	/// </summary>
	public void setUsedRiderID(int nIndex){
		nUsingRiderIndex = nIndex;
	}
	
	public int getUsedRiderID(){
		return nUsingRiderIndex;
	}
	
	public void SetFocusRiderID(int nIndex)
	{
		nFocusRiderIndex = nIndex;
	}
	
	public int GetFocusRiderID()
	{
		return nFocusRiderIndex;
	}
	
	// 返回的是点击彩石对应的功能，5%， 10% ，15%， 20%， 25%
	public int GetFuncValue()
	{
		// Reads the focused rider. Evolve levels 0 to 4 give 5 to 25 in steps of 5, and any other
		// level gives 0.
		RiderVO riderVO = getRiderVO();
		
		if(0 == riderVO.getEvolveLevel())
			return 5;
		else if(1 == riderVO.getEvolveLevel())
			return 10;
		else if(2 == riderVO.getEvolveLevel())
			return 15;
		else if(3 == riderVO.getEvolveLevel())
			return 20;
		else if(4 == riderVO.getEvolveLevel())
			return 25;
		return 0;
	}
	
	/// <summary>
	/// Focus wraps around: stepping back from 0 goes to 4, and NextSetRiderID steps from 4 to 0.
	/// </summary>
	public void PrevSetRiderID(){
		if(0 == nFocusRiderIndex)
			nFocusRiderIndex = RIDER_MAX - 1;
		else
			nFocusRiderIndex--;
	}
	
	public void NextSetRiderID(){
		if(RIDER_MAX - 1 == nFocusRiderIndex)
			nFocusRiderIndex = 0;
		else
			nFocusRiderIndex++;
	}
	
	/// <summary>
	/// Clamps the level to 1–25 before the lookup, so 0 reads level 1 and 30 reads level 25.
	/// </summary>
	public int getRiderUpgradeCostByLevel(int nLevel){
		int level = nLevel;
		if(level < 1)
			level = 1;
		if(level > 25)
			level = 25;
		
		return DicRiderConfig[level];
	}
	
	public RiderResult DoBuyRider(int nIndex = -1)
	{
		int index = nIndex;
		if(-1 == index)
			index = nFocusRiderIndex;
		
		// Checks run in order: ownership, then diamond balance, then the spend. The rider is
		// marked bought and saved only if UseItem succeeds.
		RiderVO riderVO = DicRiderVO[index];
		if(null == riderVO){
			return RiderResult.Error;
		}
		else if(riderVO.getCount() > 0){
			return RiderResult.AlreadyExist;
		}
		else if(ItemManager.instance.GetItem(ItemID.diamond).Count < riderVO.getBuyPrice()){
			return RiderResult.LackDiamond;
		}
		else if(ItemManager.instance.UseItem(ItemID.diamond, riderVO.getBuyPrice())){
			riderVO.SetRiderBought();
			SaveRiderInfo();
			return RiderResult.Success;
		}
		else{
			return RiderResult.Error;
		}
	}
	
	public RiderResult DoUseRider(int nIndex = -1)
	{
		int index = nIndex;
		if(-1 == index)
			index = nFocusRiderIndex;
		
		RiderVO riderVO = DicRiderVO[index];
		if(null == riderVO)
			return RiderResult.Error;
		else if(0 == riderVO.getCount()){
			return RiderResult.Error;
		}
			
		// Only owned riders can be equipped, and the choice is saved under player_rider_using.
		nUsingRiderIndex = riderVO.getRiderID();
		PlayerUtils.Save("player_rider_using", nUsingRiderIndex);
		return RiderResult.Success;
	}
	
	/// <summary>
	/// Experience granted per gold upgrade: 500 below level 5, then 1000, 2000, 3000 and 4000 for
	/// each later band of five levels, and 0 at level 25.
	/// </summary>
	private int GetExpNumByLevel(int level)
	{
		if(level < 5)
			return 500;
		else if(level < 10)
			return 1000;
		else if(level < 15)
			return 2000;
		else if(level < 20)
			return 3000;
		else if(level < 25)
			return 4000;
		else
			return 0;
	}
	
	public RiderResult DoUpGradeRider(int nIndex = -1)
	{
		int index = nIndex;
		if(-1 == index)
			index = nFocusRiderIndex;
		
		if(IsUpGradable(index)){
			RiderVO riderVO = DicRiderVO[index];
			
			int expMax = DicRiderConfig[riderVO.getCommonLevel()];
			// Worked case: at level 7 with 800 exp and a table value of 1500, 1000 exp is added.
			// 1800 >= 1500, so exp becomes 300 and the level becomes 8.
			int expNum = GetExpNumByLevel(riderVO.getCommonLevel());
			
			int newLevel = riderVO.getCommonLevel();
			if(riderVO.getExpNum() + expNum >= expMax)
			{
				newLevel++;
			}

			// The intent is logged with the predicted level before the gold check, so it is logged
			// even when gold runs short.
			LogSender.SaveIntentPayInfo(PayReason.Upgrade, (index + 930), newLevel, 1, PayPos.RIDER, "");
			Debug.Log("riderID : " + index + "__" + newLevel);
			
			// Each upgrade costs UPGRADE_GOLD (2000 gold).
			if(ItemManager.instance.GetItem(ItemID.gold).Count < UPGRADE_GOLD){
				return RiderResult.LackGold;
			}
			else if(ItemManager.instance.UseItem(ItemID.gold, UPGRADE_GOLD)){
				if(riderVO.getExpNum() + expNum < expMax)
				{
					riderVO.setExpNum(riderVO.getExpNum() + expNum);
				}
				else
				{
					riderVO.setExpNum(riderVO.getExpNum() + expNum - expMax);
					riderVO.CommonLevelUp();
				}

				SaveRiderInfo();
				return RiderResult.Success;
			}
			else{
				return RiderResult.Error;
			}
		}
		else
			return RiderResult.LackLevel;
	}
	
	public RiderResult DoEvolveRider(int nIndex = -1)
	{
		int index = nIndex;
		if(-1 == index)
			index = nFocusRiderIndex;		
		
		if(IsEvolvable(index)){
			RiderVO riderVO = DicRiderVO[index];

			LogSender.SaveIntentPayInfo(PayReason.Upgrade, (index + 930), riderVO.getCommonLevel(), 2, PayPos.RIDER, "");
			Debug.Log("----common level = " + riderVO.getCommonLevel());

			
			// Each evolve costs EVOLVE_COST (20 diamonds) and raises the evolve level by one.
			if(ItemManager.instance.GetItem(ItemID.diamond).Count < EVOLVE_COST){
				return RiderResult.LackDiamond;
			}
			else if(ItemManager.instance.UseItem(ItemID.diamond, EVOLVE_COST)){
				riderVO.EvolveLevelUp();
				SaveRiderInfo();
				return RiderResult.Success;
			}
			else{
				return RiderResult.Error;
			}
		}
		else
			return RiderResult.LackLevel;
	}
	
	public bool IsEvolvable(int nIndex = -1){
		int index = nIndex;
		if(-1 == index)
			index = nFocusRiderIndex;
		
		RiderVO riderVO = DicRiderVO[index];
		if(null == riderVO){
			return false;
		}
		else if(riderVO.getCount() > 0)
		{
			// Evolving is allowed only at the top of a band: level 5 with evolve 0, level 10 with
			// evolve 1, level 15 with evolve 2, or level 20 with evolve 3. Unowned riders never
			// evolve.
			if(5 == riderVO.getCommonLevel() && 0 == riderVO.getEvolveLevel()){
				return true;
			}
			else if(10 == riderVO.getCommonLevel() && 1 == riderVO.getEvolveLevel()){
				return true;
			}
			else if(15 == riderVO.getCommonLevel() && 2 == riderVO.getEvolveLevel()){
				return true;
			}
			else if(20 == riderVO.getCommonLevel() && 3 == riderVO.getEvolveLevel()){
				return true;
			}
		}

		return false;
	}
	
	public bool IsUpGradable(int nIndex = -1)
	{
		int index = nIndex;
		if(-1 == index)
			index = nFocusRiderIndex;
		
		RiderVO riderVO = DicRiderVO[index];
		if(null == riderVO){
			return false;
		}

		else if(riderVO.getCount() > 0)
		{
			// The level cap is 5 × (evolve level + 1); for example, evolve 1 allows upgrades while
			// the level is below 10. Unowned riders never upgrade.
			if(riderVO.getEvolveLevel() == 0 && riderVO.getCommonLevel() < 5)
				return true;
			else if(1 == riderVO.getEvolveLevel() && riderVO.getCommonLevel() < 10)
				return true;
			else if(2 == riderVO.getEvolveLevel() && riderVO.getCommonLevel() < 15)
				return true;
			else if(3 == riderVO.getEvolveLevel() && riderVO.getCommonLevel() < 20)
				return true;
			else if(4 == riderVO.getEvolveLevel() && riderVO.getCommonLevel() < 25)
				return true;
		}

		return false;
	}
	
	private void SaveRiderInfo()
	{
		string sSaveInfo = "";
		// Entries are written in dictionary enumeration order and joined by ';'. The trailing
		// separator is cut off, so Init's split yields one entry per rider.
		foreach (KeyValuePair<int, RiderVO> item in DicRiderVO)
		{
			sSaveInfo += item.Value.getString() + ";";
		}
		
		if(sSaveInfo.Length > 0)
			sSaveInfo = sSaveInfo.Remove(sSaveInfo.Length - 1);
		
		PlayerUtils.Save("player_rider_detail", sSaveInfo);
	}

}
