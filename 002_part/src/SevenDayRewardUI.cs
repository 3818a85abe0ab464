using UnityEngine;


public class SevenDayRewardUI : MonoBehaviour
{
    public static SevenDayRewardUI self;
    void Awake(){
        self = this;
    }
    public GameObject[] items;

    private int loginDay = 1;
    private bool isGet = true;

    /// <summary>
    /// Coins granted for day 1 through day 7, indexed by loginDay - 1.
    /// </summary>
    private int[] coinNum = new int[]{100,200,400,600,800,1000,2000};

    void OnEnable()
    {
        Show();
    }

    public void Show(){
        getLoginDay();
        if(isGet){
        }else{
            // loginDay is 1-based and items is indexed from 0, so items needs at least seven
            // entries.
            items[loginDay - 1].transform.FindChild("arrow").gameObject.SetActive(true);
            items[loginDay - 1].transform.FindChild("ribbon").GetComponent<UISprite>().spriteName = "dl_lvsetiao";
        }
    }

    private void OnSure()
    {
        // Clamped again so coinNum[loginDay-1] stays inside the seven-entry table.
        if(loginDay >= 7 )loginDay = 7;
        // Writing flag 1 with today's date makes Show treat today as already claimed until the date
        // changes.
        PlayerPrefs.SetString("loginDay",MD5Code.Encode(System.DateTime.Now.ToString("yyyyMMdd") + "_" + loginDay + "_1"));
        PlayerPrefs.Save();
        UIManager.instance.HidePanel("SevenDayReward",false);
        ItemManager.instance.AddItem(ItemID.Coin,coinNum[loginDay-1]);
        UIManager.instance.showAlertTip("获得" + coinNum[loginDay-1] + "金币");

        // The card-turn panel opens from the second day on; on day one only the day of year is
        // stored for later use.
        if (loginDay > 1)
        {
            UIManager.instance.ShowPanel("TurnCardPanel", 0);
            TurnCard.instance.ShowTurnCardPanel(ShowTurnCardType.Login, null, 0);
        }
        else if (1 == loginDay)
        {
            MsgSaveManager.save(MsgSaveTag.bShowTurnCardUI, 1);
            MsgSaveManager.save(MsgSaveTag.nDayOfYear, System.DateTime.Now.DayOfYear);
        }
    }

    private void getLoginDay()
    {
        // The stored record is "date_loginDay_flag" where date is yyyyMMdd, loginDay is 1..7
        // and flag 1 means today's coins were taken; with nothing stored the default "-1_0_0"
        // never matches today, so a first run gives loginDay 1 and claimable.
        string localString = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));
        string[] days = localString.Split(new char[]{'_'});
        loginDay = int.Parse(days[1]);
        // Only the date is compared, so a new calendar day always advances the streak by one,
        // however many days were skipped.
        if( days[0] != System.DateTime.Now.ToString("yyyyMMdd"))
        {
            isGet = false;
            loginDay++;
        }else{
            if(int.Parse(days[2]) == 0)isGet = false;
        }
        // The streak stops at day 7, so every later day keeps paying the last coin amount.
        if(loginDay >= 7)loginDay = 7;
    }

    public void onGotNextModel(string id,GameObject obj)
	{
		Destroy(obj);
    }

 
}
