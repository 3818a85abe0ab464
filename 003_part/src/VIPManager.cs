/*
 * VipManager holds the VIP state as a single shared instance. The level is the level of the
 * VipLevelLib1 item, and it counts as 0 when that item's count is 0. The VIP start date and
 * per-day claim flags are kept through PlayerUtils. Initialize must run first: Load reads the
 * start date, then LoadConfig parses and sorts the level rows and drops an expired timed level.
 * After that, level n maps to list index n-1. VIPPanelShowMessage packs one row for the show
 * panel, sharing that row's reward and text lists rather than copying them.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPPanelShowMessage
{
    public int levelID;
    public string levelName;
	public List<Item> dailyRewards;
	public List<string> showMessages;
    public string time;
    public string iconName;
    public string vipNameSpriteName;
    public string adPriceSpriteName;

    public VIPPanelShowMessage(VipLevelMessage message)
    {
        levelID = message.level;
        levelName = message.name;
        dailyRewards = message.getVipProps();
        showMessages = message.getVipShowAttrs();
        // A positive time is shown in days, so 30 becomes "30天"; zero or less shows the lifelong
        // text.
        time = message.time > 0 ? message.time + "天" : "终身";
        iconName = message.IconName;
        vipNameSpriteName = message.vipNameSpriteName;
        adPriceSpriteName = message.adPriceSpriteName;
    }
}
public class VipManager : MonoBehaviour
{

    private const string VIP_MESSAGE_FILE_NAME = "VipLevelMessage";
    private const string CREATE_VIP_TIME = "Create_Vip_Time";
    private const string VIP_MESSAGE_PREFIX = "VIP_Prefix";

    private System.DateTime create_vip;

    private List<VipLevelMessage> vipLevelMessages;
    private string[] levelNames;

    private static VipManager _instance;

    public string getVIPNameByLevel(int level)
    {
        return vipLevelMessages[level - 1].name;
    }
    public int getVIPLevelNumber()
    {
        return vipLevelMessages.Count;
    }

    public VIPPanelShowMessage getVIPShowMessage(int level)
    {
        // Level 0, which means no VIP, is answered with level 1's row.
        if (level == 0)
        {
            level++;
        }
        return new VIPPanelShowMessage(vipLevelMessages[level - 1]);
    }

    public string getLevelIconName(int levelID)
    {
        return vipLevelMessages[levelID - 1].IconName;
    }

    public string getBuffCoinAdd()
    {
        // Without VIP every bonus is "0"; otherwise the owned level's parsed bonus string is
        // returned, which can be null if its row has none.
        if (getVipLevel() <= 0)
        {
            return "0";
        }
        return vipLevelMessages[getVipLevel() - 1].getCoinAdd();
    }

    public string getBuffScoreAdd()
    {
        if (getVipLevel() <= 0)
        {
            return "0";
        }
        return vipLevelMessages[getVipLevel() - 1].getScoreAdd();
    }

    public string getBuffPropTimeAdd()
    {
        if (getVipLevel() <= 0)
        {
            return "0";
        }
        return vipLevelMessages[getVipLevel() - 1].getPropTimeAdd();
    }

    public bool levelUp()
    {
        Item item = ItemManager.instance.GetItem(ItemID.VipLevelLib1);
        // The item's level is raised by one. The start date is reset to today and today's claim
        // flag is cleared, so the new level's reward can be claimed the same day.
        ItemManager.instance.UpgradeItem(ItemID.VipLevelLib1, 1);
        create_vip = VipHelp.getToday();
        PlayerUtils.Save(VIP_MESSAGE_PREFIX + create_vip.Ticks.ToString(), 0);
        Save();
        return true;
    }


    public int getVipRemainTime()
    {
        if (getVipLevel() > 0)
        {
            System.DateTime now = VipHelp.getToday();
            // The days since purchase are subtracted from the level's duration. For example, a
            // 30-day level bought 10 days ago gives 20, and the result never drops below 0.
            int temp = (int)(now - create_vip).TotalDays;
            temp = vipLevelMessages[getVipLevel() - 1].time - temp;
            return temp >= 0 ? temp : 0;
        }
        else
        {
            return 0;
        }
    }

    public int getVipLevel()
    {
        Item item = ItemManager.instance.GetItem(ItemID.VipLevelLib1);
        if (item.Count > 0)
        {
            return item.Level;
        }
        else
        {
            // A count of 0 forces the stored level back to 0 and saves it, so a used-up VIP item
            // reads as no VIP.
            item.Level = 0;
            item.Save();
            return 0;
        }
    }

    private void  modifyVipLevel()
    {
        int vipLevel = getVipLevel();
        // Only timed levels expire, because time 0 means lifelong. Expiry uses up one VipLevelLib1
        // item.
        if (vipLevel > 0 && vipLevelMessages[vipLevel - 1].time > 0 && getVipRemainTime() <= 0)
        {
            ItemManager.instance.UseItem(ItemID.VipLevelLib1, 1);
        }
    }
	
    public bool hasNextLevel()
    {
        if (getVipLevel() == vipLevelMessages.Count)
            return false;
        else
            return true;
    }

    private void Save()
    {
        PlayerUtils.Save(CREATE_VIP_TIME, create_vip.Ticks.ToString());
    }

    private void Load()
    {
        // When nothing is saved, a fixed default date is used as the start.
        create_vip = new System.DateTime(long.Parse(PlayerUtils.GetString(CREATE_VIP_TIME, new System.DateTime(2014, 1, 1).Ticks.ToString())));
    }

    public bool isTodayCanGetDailyReward()
    {
        // A flag of 0 or no saved flag means today's reward is unclaimed; getDailyReward writes 1.
        int flag = PlayerUtils.GetInt(VIP_MESSAGE_PREFIX + VipHelp.getToday().Ticks.ToString(), 0);
        return flag == 0;
    }

    public List<Item> getDailyReward()
    {
        // The owned level must be at least 1 here, since level 0 would index -1.
        List<Item> items = vipLevelMessages[getVipLevel() - 1].getVipProps();
        foreach (Item item in items)
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
        }
        PlayerUtils.Save(VIP_MESSAGE_PREFIX + VipHelp.getToday().Ticks.ToString(), 1);
        Save();
        return items;
    }

    public void Initialize()
    {
        vipLevelMessages = new List<VipLevelMessage>();
        levelNames = new string[3];
        // Load must come before LoadConfig, because modifyVipLevel reads the start date to decide
        // expiry.
        Load();
        LoadConfig();
    }

    public void LoadConfig()
    {
        List<VipLevelMessage> vipLevelMessagesTemp = new List<VipLevelMessage>();
        bool result = FileUtil.loadConfig<List<VipLevelMessage>>(VIP_MESSAGE_FILE_NAME, ref vipLevelMessagesTemp);
        foreach (VipLevelMessage message in vipLevelMessagesTemp)
        {
            message.analyzeData();
            vipLevelMessages.Add(message);
        }
        // Sorting by level makes index level-1 valid whatever order the config file lists the rows
        // in.
        vipLevelMessages.Sort();
        modifyVipLevel();
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private VipManager()
    {
    }

    public static VipManager instance
    {
        get
        {
            return _instance;
        }
    }
}
