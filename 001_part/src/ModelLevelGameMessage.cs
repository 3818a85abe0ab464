/// <summary>
/// Copies a level's in-game display data from its message: icon, target, unit, UI mode and tween
/// icon sprite. It also builds one target description per star condition, so both arrays take the
/// length of getStarCondition() and share indices.
/// </summary>
public class ModelLevelGameMessage
{
	public string iconSpriteName;

	public string[] targetDescriptions;

	public int targetID;

	public UIModeType type;

	public string unit;

	public string gameRewardTweenIconSpriteName;

	public int[] starConditions;

	public ModelLevelGameMessage(ModelLevelMessage message)
	{
		this.targetDescriptions = new string[message.getStarCondition().Length];
		this.starConditions = new int[message.getStarCondition().Length];
		this.iconSpriteName = message.iconSpriteName;
		for (int i = 0; i < this.targetDescriptions.Length; i++)
		{
			this.targetDescriptions[i] = message.getTargetDescription(i);
			this.starConditions[i] = message.getStarCondition()[i];
		}
		this.targetID = message.levelTargetID;
		this.type = (UIModeType)message.UILevelType;
		this.unit = message.Unit;
		this.gameRewardTweenIconSpriteName = message.gameTweenIconSprite;
	}
}
