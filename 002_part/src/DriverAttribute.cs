/*
 * Runtime driver record built from a DriverConfig. The level is not stored here but in ItemManager
 * under m_itemId. Reads clamp it to 1..m_maxLevel, and out-of-range writes set it to the maximum.
 */
using UnityEngine;
//领航员属性类
[System.Serializable]
public class DriverAttribute
{
	public string m_driverName;
	public int m_itemId;
	public bool m_isSelected;
	public int m_skillId;
	public int m_skillInit;
	public int m_maxLevel;
	public int m_payConfigId;
	public int m_maxLevelPriceId;
	public int[] m_levelUpPrice;
	public string m_description;
	public float m_skillBuff;
	public int m_modelVersion;

	public int m_level
	{
		get
		{
			// An item level of 0 reads as 1, so indexing by m_level - 1 stays non-negative.
			return Mathf.Clamp(ItemManager.instance.GetItem (m_itemId).Level, 1, m_maxLevel);
		}
		set
		{
			// Zero, negative or too-high values all end up writing m_maxLevel.
			if(value <= m_maxLevel && value >0)
			{
				Debug.Log("level up to value");
				ItemManager.instance.UpgradeItemTo(m_itemId, value);
			}else
			{
				Debug.LogError("driver level is out og range");
				ItemManager.instance.UpgradeItemTo(m_itemId, m_maxLevel);
			}
		}
	}

	public DriverAttribute(DriverConfig dc)
	{
		m_driverName = dc.m_driverName;
		m_itemId = dc.m_itemId;
		m_skillId = dc.m_skillId;
		m_skillInit = dc.m_skillInit;
		m_maxLevel = dc.m_maxLevel;
		m_payConfigId = dc.m_payConfigId;
		m_maxLevelPriceId = dc.m_maxLevelPriceId;
		// For example, "11_12_13" gives {11, 12, 13}; a non-integer part makes int.Parse throw.
		var arr = dc.m_levelupPrice.Split ('_');
		m_levelUpPrice = new int[arr.Length];
		for (int i = 0; i<arr.Length; i++) {
			m_levelUpPrice[i] = int.Parse(arr[i]);
		}
		m_description = dc.m_driverDescription;
		m_skillBuff = dc.m_skillBuff;
		m_modelVersion = dc.m_modelVersion;
	}
	//获取指定等级的技能持续时间
	public int GetSkillTime(int level)
	{
		if(level <= this.m_maxLevel)
		{
			// For example, init 5 at level 3 gives 8; levels above the maximum are treated as the
			// maximum.
			return (this.m_skillInit + level);
		}
		else
		{
			Debug.LogError("driver level is out of range and  id is "+m_itemId);
			return m_skillInit + m_maxLevel;
		}

	}
	public PayConfigItem GetUpgradrPrice()
	{
		if(m_level < m_maxLevel)
		{
			// The price of going from level L to L + 1 sits at index L - 1. At the maximum level
			// the method returns null.
			var priceId = m_levelUpPrice[m_level - 1];
			return PayConfigManager.getPayConfig(priceId);
		}else
		{
			return null;
		}
	}
	public PayConfigItem GetUpgradeMaxPrice()
	{
		return PayConfigManager.getPayConfig(m_maxLevelPriceId);
	}

}
