/*
 * Declares the event raised for a pet pickup, which is tagged with a fixed string and carries the
 * pet id, and the table of payment request codes.
 */
using UnityEngine;

public class PickUpPetEvent : GameEvent
{
	public const string Evt_Tag = "PickUpPetEvent";
	
	public int petId;
	
	public PickUpPetEvent(int petId) : base(Evt_Tag)
	{
		this.petId = petId;
	}
}

/// <summary>
/// Codes come in groups whose base constant equals the group's first code. For example,
/// PAY_BUY_PROP and PAY_BUY_PROP_SHARK are both 40, so a base value can also match a specific
/// request.
/// </summary>
public class PayCodes{
	public const int PAY_UNLOCK_ROLE = 1;

	//角色解锁计费点
	public const int PAY_UNLOCK_ROLE1 = 1;
	public const int PAY_UNLOCK_ROLE2 = 2;
	public const int PAY_UNLOCK_ROLE3 = 3;
	public const int PAY_UNLOCK_ROLE4 = 4;
	
	public const int PAY_UPGRADE_ROLE=10;
	
	public const int PAY_UPGRADE_ROLE1_2 = 10;
	public const int PAY_UPGRADE_ROLE2_3 = 11;
	public const int PAY_UPGRADE_ROLE3_4 = 12;
	public const int PAY_UPGRADE_ROLE4_5 = 13;
	
	public const int PAY_QUICK_UPGRADE_ROLE=20;
	
	//复活计费点
	public const int PAY_RESURRECT=30;
	
	public const int PAY_RESURRECT_20=31;
	public const int PAY_RESURRECT_70=32;
	public const int PAY_RESURRECT_180=33;
	public const int PAY_RESURRECT_DIAMOND = 34;
	
	public const int PAY_BUY_PROP=40;
	public const int PAY_BUY_PROP_SHARK=40;
	public const int PAY_BUY_PROP_MAGNET = 41;
	public const int PAY_BUY_PROP_SHIELD = 42;
	public const int PAY_BUY_PROP_SHARK_STORE=43;
	public const int PAY_BUY_PROP_MAGNET_STORE = 44;
	public const int PAY_BUY_PROP_SHIELD_STORE = 45;
	public const int PAY_BUY_PROP_DOUBLE_COIN = 46;
	
	
	public const int PAY_GIFT_BOX=50;
	
	public const int PAY_SHOP=100;
	public const int PAY_SHOP_DOUBLE_COIN = 101;
	
	public const int PAY_LOTTERY=130;
	
	//召唤宠物计费点
	public const int PAY_PET=140;
	public const int PAY_CALL_PET = 140;
	public const int PAY_PET_GIFT = 141;
	
	public const int PAY_SKILL=150;
	//宠物计费点
	public const int PAY_PET_MODULES=170;
	public const int PAY_BUY_EGG_NORMAL=170;
	
	public const int PAY_BUY_FOOD1=171;
	public const int PAY_BUY_FOOD2=172;
	public const int PAY_BUY_PET_NET=173;
	//进化宠物
	public const int PAY_EVOLUE_PET = 174;
	public const int PAY_EVOLUE_PET_SUPER = 175;
	//粉钻购买宠物蛋
	public const int PAY_BUY_EGG_Super = 176;
	/// <summary>
	/// Together with PAY_PET_MODULES, this bounds the pet codes from 170 to 220.
	/// PAY_GAME_LEVEL_MODULES_END below bounds 230 to 250, the range that
	/// LevelModelInterface.OnPayResult accepts.
	/// </summary>
	public const int PAY_PET_MODULES_END=220;
	
	public const int PAY_GAME_LEVEL_MODULES=230;
	
	/// <summary>
	/// Stamina bought with coins (230) or with diamonds (231). LevelModelInterface picks one by the
	/// paying item.
	/// </summary>
	public const int PAY_GAME_LEVEL_PHYSIC_COIN=230;  //购买体力 coin
	public const int PAY_GAME_LEVEL_PHYSIC_DIAMOND=231;	//购买体力 diamond
	
	public const int PAY_GAME_LEVEL_MODULES_END=250;
}
