// Stand-in for the publisher's pay-intent analytics (LogSender): each intended purchase is one log line.
public enum PayReason { PAYREASON_NONE, Store, reason_shop_propTotal, USE, PayResurrection, game_prop, Quit, PK_LEVEL_UP, Upgrade, PRUpgradeMax, PRRoleBuy, Buy, BUY, UP, GETITEM, ONEKEYUPGRADE, ITEM_CONSUME, unlockrole, PayReason_Unlock }
public enum PayReasonEx { Store }
public enum PayPos
{
    PayPos_64, store, func_buyDiamondPanel, func_resurrectPanel, gameover_panel_part_shop, LotteryUI, PayResurrect, BossFailedPayResurrect,
    NOME_PROP_CALL, GIF_PANEL, UpgradeRide, MAINUI, RIDER, RIDERUI, PPRolesUI, VIP, Click_Pos_VIPUnlock, PetList, OneKeyUpgrade,
    SHOP_TURN_CARD, PlayerChoseUI, model_level_result, LEVEL_FAIL
}

public static class LogSender
{
    public static void SaveIntentPayInfo(PayReason reason, ItemID item, int num, int type, PayPos pos, string note = "") { SaveIntentPayInfo(reason, (int)item, num, type, pos, note); }
    public static void SaveIntentPayInfo(PayReason reason, int item, int num, int type, PayPos pos, string note = "")
    {
        SdkLog.Log("LogSender.SaveIntentPayInfo " + reason + " item=" + (ItemID)item + " num=" + num + " type=" + type + " " + pos + " " + note);
    }
}
