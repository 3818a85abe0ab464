//配置类
public class DriverConfig
{
	public string m_driverName;
	public int m_itemId;
	public bool m_isSelected;
	public int m_skillId;
	public int m_skillInit;
	/// <summary>
	/// Upper bound for the driver level; item levels are clamped to 1..this.
	/// </summary>
	public int m_maxLevel;
	public int m_payConfigId;
	public int m_maxLevelPriceId;
	/// <summary>
	/// Underscore-separated pay config ids that DriverAttribute splits into its level-up price
	/// array.
	/// </summary>
	public string m_levelupPrice;
	public string m_driverDescription;
	public string m_skillDescription;
	public float m_skillBuff;
	public int m_modelVersion;
}
