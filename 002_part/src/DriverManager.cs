/*
 * Scene singleton, set in Awake, that holds every driver's attributes. It accepts driver ids
 * either as offsets 0..2 or as item ids 930..932 and normalises them by adding 930. Ownership and
 * level live in ItemManager, so this class only routes calls to it.
 */
using UnityEngine;

//领航员管理类
public class DriverManager : MonoBehaviour
{
	//领航员属性数组，全局可访问
	public DriverAttribute[] m_driverAttributeArr;

	//单例
	private static DriverManager instance;

	void Awake()
	{
		instance = this;
	}
	//取得共享单例
	public static DriverManager ShareDriverManager()
	{
		return instance;
	}
	//取得领航员数量
	public int GetDriverCount()
	{
		return m_driverAttributeArr.Length;
	}
	//取得指定id的领航员属性
	public DriverAttribute GetDriverAttribute(int driverId)
	{
		// For example, 1 becomes 931; the search then returns null when no attribute has that item
		// id.
		if(driverId <930)
		{
			driverId += 930;
		}
		foreach(var item in m_driverAttributeArr)
		{
			if(item.m_itemId == driverId)
			{
				return item;
			}
		}
		Debug.LogError ("driverId is out of range ");
		return null;
	}
	//领航员升级
	public void LevelUp(int driverId , int level = 1)
	{
		var driver = GetDriverAttribute (driverId);
		// The level setter handles overflow, so a sum above the maximum becomes the maximum level.
		driver.m_level = driver.m_level + level;
	}
	//购买领航员
	public void BuyDriver(int driverId)
	{
		var driver = GetDriverAttribute (driverId);
		// An already owned driver is only logged; one more item is still added.
		if(ItemManager.instance.GetItem(driver.m_itemId).Count > 0 )
		{
			Debug.LogError("Driver  "+ driverId +"  .count > 0");
		}

		ItemManager.instance.AddItem (driver.m_itemId ,1);
	}
	//获取指定id的领航员物品
	public Item GetDriverItem(int driverId)
	{
        if (driverId < 930)
        {
            driverId += 930;
        }
		// After normalisation, only item ids 930..932 are accepted.
		if(driverId < 930 || driverId > 932)
		{
			Debug.LogError("driverid is out of range");
			return null;
		}
		return ItemManager.instance.GetItem(driverId);
	}
	private int selectedDriverId;

	//记录选择的领航员id
	public int SelectedDriverID
	{

		get{
			return selectedDriverId;
		}

		set
		{
			// An out-of-range value is logged but still stored.
			if(value > 932 || value < 930)
			{
				Debug.Log("selectId is out of range");
			}
			selectedDriverId = value;
		}
	}
}
