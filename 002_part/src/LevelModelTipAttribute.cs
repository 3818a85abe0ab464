using UnityEngine;

/// <summary>
/// Per-level reward and punishment settings; the number codes are listed next to each field.
/// </summary>
public class LevelModelTipAttribute{
	// 关卡Id
	public int m_LevelId;
	// 是否是随机（0:不是随机）
	public int IsRandom = 0;
	//成功奖励模型（1，扔小礼盒，2,宠物蛋，3游戏币）
	public int m_SuccessTipModel;
	//失败惩罚模型（1，扔脏东西，2,扔5%的游戏币）
	public int m_FailTipModel;
	//宠物ID（1,2,3）
	public int m_PetId;
	//角色ID（1,2,3,4）
	public int m_RoleId;
	//成功扔奖励的时候，显示的文字
	public string m_SuccessTipInfo;
	//扔惩罚的时候显示的文字
	public string m_FailTipInfo;
	//扔的物品ID
	public int m_ItemId;
	//机会给角色扔垃圾的概率
	public float m_sendRoleRate;
}
