/// <summary>
/// Gathers a finished level's results: the star count, the best star count, target descriptions and
/// rewards taken from the level message. A VIP level of 0 is raised to 1 before it is stored and
/// used for the reward lookup. The VIP reward list is empty when no stars were earned, and
/// showLevelName is set to the fixed text "ERROR".
/// </summary>
public class GameOverMessage
{
	public int starNumber;

	public int vipLevel;

	public int bestStarNum;

	public string[] starTarget;

	public System.Collections.Generic.List<Item> rewardItems;

	public System.Collections.Generic.List<Item>[] Star_Reward;

	public System.Collections.Generic.List<Item> VIP_Reward;

	public string showLevelName;

	public ModelLevelMessage Full_Message;

	public GameOverMessage(ModelLevelMessage message, int starNum, int vipLevel, int bestStarNum)
	{
		if (vipLevel == 0)
		{
			vipLevel++;
		}
		this.starNumber = starNum;
		this.vipLevel = vipLevel;
		this.bestStarNum = bestStarNum;
		this.starTarget = message.getTargetsDescription();
		this.rewardItems = message.getLevelCompleteReward();
		this.Star_Reward = message.getStarReward();
		this.VIP_Reward = ((starNum > 0) ? message.getVIPRewardByVIPLevel(vipLevel) : new System.Collections.Generic.List<Item>());
		this.Full_Message = message;
		this.showLevelName = "ERROR";
	}
}
