/*
 * Holds one task row and answers questions about it according to nTaskType. Type 1 drives the
 * in-run task, while types 2 and 3 are checked against saved lifetime totals, and type 3 also
 * against owned role and pet counts. Each getter takes the first positive target field in a fixed
 * order (coin, duck, distance, role, max-level role, pet, max-level pet), so when a row sets
 * several targets, only the first in that order counts.
 */
using UnityEngine;

[System.Serializable]
public class TaskVO {
	public int nIndex;
	public int nTaskType;
	public int nRewardID;
	public int nRewardNum;
	public int nTargetCoinNum;
	public int nTargetDuckNum;
	public int nTargetKmNum;
	public int nTargetRoleNum;		// 目标大头娃娃数量
	public int nTargetMaxRoleNum;	// 目标满级大头娃娃数量
	public int nTargetPetNum;		// 目标宠物数量
	public int nTargetPetMaxNum;	// 目标满级宠物数量

	public TaskVO() {

	}

	/// <summary>
	/// Copies every field one by one; a field added to the class must be added here too, or copies
	/// such as NormalTask's current task lose it.
	/// </summary>
	public TaskVO(TaskVO task) {
		nIndex = task.nIndex;
		nTaskType = task.nTaskType;
		nRewardID = task.nRewardID;
		nRewardNum = task.nRewardNum;
		nTargetCoinNum = task.nTargetCoinNum;
		nTargetDuckNum = task.nTargetDuckNum;
		nTargetKmNum = task.nTargetKmNum;
		nTargetRoleNum = task.nTargetRoleNum;
		nTargetMaxRoleNum = task.nTargetMaxRoleNum;
		nTargetPetNum = task.nTargetPetNum;
		nTargetPetMaxNum = task.nTargetPetMaxNum;
	}

	// 主线任务的目标类型
	public ECommonTaskType getCommonType() {
		// Only type 1 maps to a HUD type, and only for coin, duck and distance; a type 1 row with
		// just a role or pet target returns None.
		if(nTaskType == 1){
			if(this.nTargetCoinNum > 0)
				return ECommonTaskType.Coin;
			else if(this.nTargetDuckNum > 0)
				return ECommonTaskType.Duck;
			else if(this.nTargetKmNum > 0)
				return ECommonTaskType.Distance;
		}
		return ECommonTaskType.None;
	}

	public float getTargetValue() {
		// Checks fields in the same order as getCommonType, so the value always matches the chosen
		// type; coin 0 and duck 30 give Duck and 30.
		if(1 == nTaskType) {
			if(this.nTargetCoinNum > 0)
				return (float)this.nTargetCoinNum;
			else if(this.nTargetDuckNum > 0)
				return (float)this.nTargetDuckNum;
			else if(this.nTargetKmNum > 0)
				return (float)this.nTargetKmNum;
			else if(this.nTargetRoleNum > 0)
				return (float)this.nTargetRoleNum;
			else if(this.nTargetMaxRoleNum > 0)
				return (float)this.nTargetMaxRoleNum;
			else if(this.nTargetPetNum > 0)
				return (float)this.nTargetPetNum;
			else if(this.nTargetPetMaxNum > 0)
				return (float)this.nTargetPetMaxNum;
		}
		return 0.0f;
	}

	public string getRationText() {
		// Type 3 only: current over target as text, so 120 saved coins on a 500 target gives
		// "120/500"; unlike getRationValue, it is not capped.
		if(3 == nTaskType) {
			if(nTargetCoinNum > 0) {
				return "" + MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) + "/" + nTargetCoinNum;
			} else if(nTargetDuckNum > 0) {
				return "" + MsgSaveManager.getInt(MsgSaveTag.nTotalDucks) + "/" + nTargetDuckNum;
			} else if(nTargetKmNum > 0) {
				return "" + MsgSaveManager.getInt(MsgSaveTag.nTotalDistance) + "/" + nTargetKmNum;
			} else if(nTargetRoleNum > 0) {
				return "" + LTUIInterface.instance.GetOwnRoleNum(false) + "/" + nTargetRoleNum;
			} else if(nTargetMaxRoleNum > 0) {
				return "" + LTUIInterface.instance.GetOwnRoleNum(true) + "/" + nTargetMaxRoleNum;
			} else if(nTargetPetNum > 0) {
				return "" + LTUIInterface.instance.GetOwnPetNum(false) + "/" + nTargetPetNum;
			} else if(nTargetPetMaxNum > 0) {
				return "" + LTUIInterface.instance.GetOwnPetNum(true) + "/" + nTargetPetMaxNum;
			}
		}
		return "";
	}

	public float getRationValue() {
		float value = 0.0f;
		if(3 == nTaskType) {
			if(nTargetCoinNum > 0) {
				// Each division runs only when its divisor is above zero, so no branch divides by
				// zero.
				value = (float)MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) / (float)nTargetCoinNum;
			} else if(nTargetDuckNum > 0) {
				value = (float)MsgSaveManager.getInt(MsgSaveTag.nTotalDucks) / (float)nTargetDuckNum;
			} else if(nTargetKmNum > 0) {
				value = (float)MsgSaveManager.getInt(MsgSaveTag.nTotalDistance) / (float)nTargetKmNum;
			} else if(nTargetRoleNum > 0) {
				value = (float)LTUIInterface.instance.GetOwnRoleNum(false) / (float)nTargetRoleNum;
			} else if(nTargetMaxRoleNum > 0) {
				value = (float)LTUIInterface.instance.GetOwnRoleNum(true) / (float)nTargetMaxRoleNum;
			} else if(nTargetPetNum > 0) {
				value = (float)LTUIInterface.instance.GetOwnPetNum(false) / (float)nTargetPetNum;
			} else if(nTargetPetMaxNum > 0) {
				value = (float)LTUIInterface.instance.GetOwnPetNum(true) / (float)nTargetPetMaxNum;
			}
		}
		// Capped at 1: 750 of a 500 target gives 1.5, which is returned as 1.
		if(value > 1)	value = 1;
		return value;
	}

	public string getTargetDesc() {
		// Types 1 and 2 describe only coin, duck and distance; types 2 and 3 share the cumulative
		// wording, and type 3 adds role and pet ownership.
		if(1 == nTaskType) {
			if(nTargetCoinNum > 0) {
				return "拾取 " + nTargetCoinNum + "个金币。";
			} else if(nTargetDuckNum > 0) {
				return "撞击 " + nTargetDuckNum + "只小黄鸭。";
			} else if(nTargetKmNum > 0) {
				return "滑行达到 " + nTargetKmNum + "米。";
			}
		} else if(2 == nTaskType) {
			if(nTargetCoinNum > 0) {
				return "累计拾取 " + nTargetCoinNum + "个金币。";
			} else if(nTargetDuckNum > 0) {
				return "累计撞击 " + nTargetDuckNum + "只小黄鸭。";
			} else if(nTargetKmNum > 0) {
				return "累计滑行达到 " + nTargetKmNum + "米。";
			}
		} else if(3 == nTaskType) {
			if(nTargetCoinNum > 0) {
				return "累计拾取 " + nTargetCoinNum + "个金币。";
			} else if(nTargetDuckNum > 0) {
				return "累计撞击 " + nTargetDuckNum + "只小黄鸭。";
			} else if(nTargetKmNum > 0) {
				return "累计滑行达到 " + nTargetKmNum + "米。";
			} else if(nTargetRoleNum > 0) {
				return "拥有 " + nTargetRoleNum + "个大头角色。";
			} else if(nTargetMaxRoleNum > 0) {
				return "拥有 " + nTargetMaxRoleNum + "个满级大头角色。";
			} else if(nTargetPetNum > 0) {
				return "拥有 " + nTargetPetNum + "只宠物。";
			} else if(nTargetPetMaxNum > 0) {
				return "拥有 " + nTargetPetMaxNum + "只满级宠物。";
			}
		}
		return "";
	}

	public string getTargetSpriteName() {
		// Ignores nTaskType; role and pet targets get an empty sprite name.
		if(nTargetCoinNum > 0) {
			return "gq_jinbiicon";
		} else if(nTargetDuckNum > 0) {
			return "gq_xiaohuangyaicon";
		} else if(nTargetKmNum > 0) {
			return "gq_lichengicon";
		}
		return "";
	}

	public bool IsTargetDone() {
		if(1 == nTaskType) {
			// Type 1 reports done without checking any counter.
			return true;
		}
		else if(2 == nTaskType) {
			// Type 2 compares saved lifetime totals using >=, so reaching the target exactly
			// counts; a row with no positive field, or of any other type, falls through to false.
			if(nTargetCoinNum > 0) {
				return MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) >= nTargetCoinNum;
			} else if(nTargetDuckNum > 0) {
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDucks) >= nTargetDuckNum;
			} else if(nTargetKmNum > 0) {
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDistance) >= nTargetKmNum;
			}
		}
		else if(3 == nTaskType) {
			if(nTargetCoinNum > 0) {
				return MsgSaveManager.getInt(MsgSaveTag.nTotalCollectCoins) >= nTargetCoinNum;
			} else if(nTargetDuckNum > 0) {
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDucks) >= nTargetDuckNum;
			} else if(nTargetKmNum > 0) {
				return MsgSaveManager.getInt(MsgSaveTag.nTotalDistance) >= nTargetKmNum;
			} else if(nTargetRoleNum > 0) {
				return LTUIInterface.instance.GetOwnRoleNum(false) >= nTargetRoleNum;
			} else if(nTargetMaxRoleNum > 0) {
				return LTUIInterface.instance.GetOwnRoleNum(true) >= nTargetMaxRoleNum;
			} else if(nTargetPetNum > 0) {
				return LTUIInterface.instance.GetOwnPetNum(false) >= nTargetPetNum;
			} else if(nTargetPetMaxNum > 0) {
				return LTUIInterface.instance.GetOwnPetNum(true) >= nTargetPetMaxNum;
			}
		}
		return false;
	}
}
