/*
 * Builds a display copy of one level from a ModelLevelMessage, taking its id, target texts,
 * rewards and stamina cost, and keeping the source message in Full_Message.
 */
using System.Collections.Generic;

public class ModelLevelShowMessage{
	public int id;//关卡号
	public string[] starTargets;//所有关卡目标描述（用于星级描述）
	public int starNumber;//可以多获得的星级
	public string target;//星级描述
	public List<string> probablyRewardSpriteName;//奖励物品图标名
	public List<Item>[] Star_Reward;//星级奖励
	public int levelTargetId;//关卡目标ID
	public List<Item> vipReward;//VIP奖励
	public string showVIPLevel;//显示VIP等级
	public int physicalPoint;//消耗体力
	public ModelLevelMessage Full_Message;//原完整数据

	public ModelLevelShowMessage(ModelLevelMessage message, int starNum, int vipLevel)
	{
		id = message.levelID;
		starTargets = message.getTargetsDescription ();
		starNumber = starNum;
		// The target text is chosen by the star count passed in, not read from the message.
		target = message.getTargetDescription(starNum);
		probablyRewardSpriteName = message.getLevelRewardSpriteNames ();
		Star_Reward = message.getStarReward ();
		levelTargetId = message.levelTargetID;
		// Looks up the rewards one level above vipLevel, so passing 2 fetches the level-3 VIP
		// rewards.
		vipReward = message.getVIPRewardByVIPLevel (vipLevel + 1);
		physicalPoint = message.physicalConsumption;
		Full_Message = message;
	}
}
