/*
 * Loads two config lists through FileUtil into the tables they feed: level-mode tips go into
 * LTUIInterface, and driver entries, wrapped as DriverAttribute, go into DriverManager. Initialize
 * runs both loads, so those tables hold data only after it is called. The instance property
 * creates a GameObject to host the component the first time it is read. Two context-menu commands
 * write config files back: the current tips with m_sendRoleRate of the first entry set to 5, and
 * three default driver entries.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;



/// <summary>
/// 工具类，用于创建XML文件
/// 可以创建以下文件:
/// 1.提示配置
/// </summary>
public class XmlCreater : MonoBehaviour {

    private const string tipConfigName = "LevelModelTipConfig";//模式提示
    private const string driverConfigName = "DriverConfigList";//坐骑配置

    public static XmlCreater _instance;

    public void Initialize()
    {
        InitTipData();
        InitDriverData();
    }

    /*初始化模式提示*/
    private void InitTipData() {
        List<LevelModelTipAttribute> config = new List<LevelModelTipAttribute>();
        FileUtil.loadConfig<List<LevelModelTipAttribute>>(tipConfigName, ref config);
        // The count is read after loading, so the array matches whatever list loadConfig leaves
        // behind.
        int count = config.Count;
        LevelModelTipAttribute[] attr = new LevelModelTipAttribute[count];
        for (int i = 0; i < count; ++i)
        {
            attr[i] = config[i];
        }
        LTUIInterface.instance.levelModelTips = attr;
    }

    /*初始化坐骑数据*/
    public void InitDriverData()
    {
        //读XML
        List<DriverConfig> config = new List<DriverConfig>();
        FileUtil.loadConfig<List<DriverConfig>>(driverConfigName, ref config);
        int count = config.Count;
        DriverAttribute[] attr = new DriverAttribute[count];
        for (int i = 0; i < count; ++i)
        {
            attr[i] = new DriverAttribute(config[i]);
        }
        DriverManager.ShareDriverManager().m_driverAttributeArr = attr;
        // Logs the first driver's name when the config has a driver with id 930.
        DriverAttribute firstDriver = DriverManager.ShareDriverManager().GetDriverAttribute(930);
        if (firstDriver != null)
            Debug.Log(firstDriver.m_driverName);
    }

    public static XmlCreater instance
    {
        get
        {
            if (XmlCreater._instance == null)
            {
                // A component can't be made with new; it is added to a GameObject of its own.
                XmlCreater._instance = new GameObject("XmlCreater").AddComponent<XmlCreater>();
            }
            return XmlCreater._instance;
        }
    }




    [ContextMenu("生成默认引导配置文件")]
    public void CreateDefaultTip()
    {
        LevelModelTipAttribute[] levelModelTips = LTUIInterface.instance.levelModelTips;

        // Only entry 0 changes. The array is the one LTUIInterface holds, so the live data changes
        // too, and an empty array is written unchanged.
        for (int i = 0, length = levelModelTips.Length; i < length; i++)
        {
            if (i == 0)
            {
                levelModelTips[i].m_sendRoleRate = 5;
            }
        }
        FileUtil.writeConfigToFile<LevelModelTipAttribute[]>(tipConfigName, levelModelTips);
    }

    [ContextMenu("生成默认坐骑配置文件")]
    public void CreateDefaultDriverConfig()
    {
         
        DriverConfig[] list = new DriverConfig[3];
        for (int i = 0; i < list.Length; ++i)
        {
            // Entry i gets name i, item id 930 + i, and skill id and skill init 6 + i, so entry 1
            // is 931 with skill 7. The other fields are the same for all three entries.
            list[i] = new DriverConfig();
            list[i].m_driverName = "" + i;
            list[i].m_itemId = 930 + i;
            list[i].m_skillId = 6 + i;
            list[i].m_skillInit = 6 + i;
            list[i].m_maxLevel = 5;
            list[i].m_payConfigId = 23;
            list[i].m_maxLevelPriceId = 2;
            list[i].m_levelupPrice = "1_1_1_1";
            list[i].m_driverDescription = "坐骑描述部分";
            list[i].m_skillDescription = "坐骑技能描述部分";
            list[i].m_skillBuff = 1.5f;
            list[i].m_modelVersion = 1;
        }
        FileUtil.writeConfigToFile<DriverConfig[]>(driverConfigName, list);
    }
}
