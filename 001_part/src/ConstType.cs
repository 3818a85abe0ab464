/*
 * Holds shared UI names and numbers: star, result and VIP-label sprite or text names, a stamina
 * caption, and stamina purchase prices. The two VIP properties are evaluated on every read, so
 * they follow the SDK's current channel id.
 */
using Bundles;
using JoymentSDK;
using UnityEngine;

public class ConstType
{
    public static string VIP_LINGQU_NAME
    {
        get
        {
            // Only this one channel id picks the lingqu text names; every other channel, including
            // an unset one, gets the huoqu names.
            if(JoymengManager.instance.joymengSDK.chanelId == "0002160")
            {
                return "gq_viplingqutext";
            }
            else
            {
                return "gq_viphuoqutext";
            }
        }
    }
    public static string VIP_YILINGQU_NAME
    {
        get
        {
            if (JoymengManager.instance.joymengSDK.chanelId == "0002160")
            {
                return "gq_vipyilingqutext";
            }
            else
            {
                return "gq_vipyihuoqutext";
            }
        }

    }

    //关卡星星显示
    public static string LIANG_STAR = "gq_liangxingxing";
    public static string AN_STAR = "gq_anxingxing";
    public static string HEI_STAR = "gq_heixingxing";

    //永久体力
    public static string PERMANENT_PHYSICAL = "永久体力";

    //结算界面
	public static string WIN_SPRTENAME = "gq_shengli";
	public static string LOSE_SPRITENAME = "gq_shibai";

    //体力购买
    public static int physical_coin_price = 2500;
    public static int physical_coin_number = 10;
    public static int physical_diamond_price = 70; 

}
