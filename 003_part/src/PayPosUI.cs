/*
 * Numbers the UI screens a payment can start from, valued 30 to 39.
 */
using UnityEngine;

public enum PayPosUI
{
    Beg = 30,       //这个位置已经使用，弃用
    GameOverUI = 31,
    AdventureResurrectUI = 32,
    CommonResurrectUI = 33,
    PetBuyFoodUI = 34,
    PetFeedUI = 35,
    OpenEggUI = 36,
    PetBuyNetUI = 38,
    End = 39
}
