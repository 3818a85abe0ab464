/*
 * Tracks stamina, stored as the JSX_item_physical item count in ItemManager, regenerating one
 * point every 300 seconds up to a limit of 100. The lazy singleton reads saved state on first
 * access, and each read or spend first calls changeThePhysicalMessage to credit time elapsed since
 * Last_Change_Time. The recovery countdown, last change time and permanent flag are kept through
 * PlayerUtils. With permanent stamina, spending always succeeds and nothing is spent, bought or
 * recovered.
 */
using UnityEngine;
using System;

public class PhysicalSystem
{
    /// <summary>
    /// 通过ModeLevelManager中获取public EnterGameResult enterGame()捕获体力系统调用。
    /// 调用costPhysicalPoint(value) 来消耗值。
    /// </summary>
    private const int Recover_Interval = 300;
    private const int Physical_Limit = 100;

    private const string Save_Remain = "Physical_RemainTime";
    private const string Save_LastChange = "Physical_LastChangeTime";
    private const string Permanent_Physical = "Physucal_isPermanent";

    private bool isPermanentPhysical = false;
    private Item physicalPoint;
    private int remainTime;
    private DateTime Last_Change_Time;

    private static PhysicalSystem _instance;
    private PhysicalSystem()
    {
    }

    /// <summary>
    /// 消耗体力。
    /// </summary>
    /// <param name="value"></param>
    /// <returns>判断值</returns>
    public bool costPhysicalPoint(int value)
    {
        if (isPermanentPhysical) return true;
        // Refreshes first so recovered points count; on a shortage nothing is spent.
        changeThePhysicalMessage();
        if (physicalPoint.Count >= value)
        {
            ItemManager.instance.UseItem(ItemID.JSX_item_physical, value);
            Save();
            return true;
        }
        else
        {
            return false;
        }

    }

    public void returnPhysicalForFailed(int value)
    {
        if (!isPermanentPhysical)
        {
            addPhysicalNumber(value);
        }
    }

    public bool buyPhysicalByPoint(int value)
    {
        if (isPermanentPhysical) return false;
        // The refresh in addPhysicalNumber trims a total above the limit back to it.
        addPhysicalNumber(value);
        return true;
    }

    public int getPhysicalPoint()
    {
        changeThePhysicalMessage();
        return physicalPoint.Count;
    }

    public int getPhysicalRecoverRemainTime()
    {
        changeThePhysicalMessage();
        return remainTime;
    }

    public int getPhysicalLimit()
    {
        return Physical_Limit + getPhysicalLimitUpdate();
    }

    public bool isPermanent()
    {
        return isPermanentPhysical;
    }

    public bool buyPermanent()
    {
        if (isPermanentPhysical) return false;
        isPermanentPhysical = true;
        physicalFull();
        Save();
        return true;
    }


    private void addPhysicalNumber(int value)
    {
        ItemManager.instance.AddItem(ItemID.JSX_item_physical, value);
        changeThePhysicalMessage();
    }

    private void changeThePhysicalMessage()
    {
        if (isPermanent()) return;
        DateTime now = ModelLevelUtil.GetNowTime();
        int changedTime = (int)(now - Last_Change_Time).TotalSeconds;
        // A count at or above the limit is set exactly to it and the countdown restarted.
        if (physicalPoint.Count >= getPhysicalLimit())
        {
            ItemManager.instance.AddItem(ItemID.JSX_item_physical, getPhysicalLimit() - physicalPoint.Count);
            remainTime = Recover_Interval;
        }

        // A negative gap credits nothing but still moves Last_Change_Time to now.
        if (changedTime >= 0)
        {
            // Worked case: remainTime 120 and 700 s elapsed leave 580 after the first point, so
            // 580 / 300 + 1 = 2 points are added and remainTime becomes 300 - 280 = 20.
            if (changedTime >= remainTime)
            {
                changedTime -= remainTime;
                ItemManager.instance.AddItem(ItemID.JSX_item_physical, changedTime / Recover_Interval + 1);
                remainTime = Recover_Interval - changedTime % Recover_Interval;
                if (physicalPoint.Count >= getPhysicalLimit())
                {
                    ItemManager.instance.AddItem(ItemID.JSX_item_physical, getPhysicalLimit() - physicalPoint.Count);
                    remainTime = Recover_Interval;
                }
            }
            else
            {
                // Less than a full countdown has elapsed, so only the countdown shrinks.
                remainTime -= changedTime;

            }
        }
        Last_Change_Time = now;
    }

    private void physicalFull()
    {
        // Tops stamina up to the limit and restarts a full countdown from now.
        ItemManager.instance.AddItem(ItemID.JSX_item_physical, getPhysicalLimit() - physicalPoint.Count);
        remainTime = Recover_Interval;
        Last_Change_Time = ModelLevelUtil.GetNowTime();
    }

    public void Save()
    {
        PlayerUtils.Save(Save_Remain, remainTime);
        // Stored as tick text and read back with long.Parse in Read.
        PlayerUtils.Save(Save_LastChange, Last_Change_Time.Ticks.ToString());
        PlayerUtils.Save(Permanent_Physical, isPermanentPhysical ? 1 : 0);


    }

    private void Read()
    {
        physicalPoint = ItemManager.instance.GetItem(ItemID.JSX_item_physical);
        if (PlayerUtils.HasKey(Permanent_Physical))
        {
            int value = PlayerUtils.GetInt(Permanent_Physical);
            // Permanent stamina returns early, so the countdown and last change time are not
            // loaded.
            if (value == 1) { isPermanentPhysical = true; return; }
            else
                isPermanentPhysical = false;
        }
        else
        {
            isPermanentPhysical = false;
        }
        if (PlayerUtils.HasKey(Save_LastChange))
        {
            remainTime = PlayerUtils.GetInt(Save_Remain);
            string temp;

            temp = PlayerUtils.GetString(Save_LastChange);
            Last_Change_Time = new DateTime(long.Parse(temp));
        }
        else
        {
            // First run with no saved time: start full and save at once.
            physicalFull();
            Save();
        }
        changeThePhysicalMessage();
    }

    private int getPhysicalLimitUpdate()
    {
        // No limit bonus, so the limit is always 100.
        return 0;
    }

    public static PhysicalSystem instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PhysicalSystem();
                _instance.Read();
            }
            return _instance;
        }
    }
}
