/*
 * Numbers the VIP bonus types in a level's attribute string: 0, 1 and 2.
 */
using UnityEngine;

public enum VipBuff
{
    Coin_Add,
    Classic_Model_Score_Add,
    Prop_Time_Add
}
