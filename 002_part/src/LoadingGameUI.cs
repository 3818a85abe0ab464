using UnityEngine;
using System;
using System.Collections;

public class LoadingGameUI : MonoBehaviour
{
    public UISprite progressBar;
    public Transform particle;
    public UIPanel panel;
    public float delay = 1;

    private AsyncOperation async;
    private float uptime;

    void Awake()
    {
        Debug.Log("LoadingGameUI Awake");
    }
    void Start()
    {
        uptime = 0;
        Debug.Log("dev--LoadingGameUI   start");
        DevieceLogManager.instance.SendEnterGameStep();
        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        // Waits one frame before logging the loading start and waiting for the delay.
        yield return 0;
        DevieceLogManager.instance.SendLoadingStart();
        yield return new WaitForSeconds(delay);
        async = Application.LoadLevelAsync(GameConfig.MainSceneName);
        yield return async;
        OnGameLoaded();
        // The object is destroyed only after the new level has loaded and OnGameLoaded has run.
        Destroy(this.gameObject);
    }

    bool ShowLoginDay()
    {
        // The saved value is encoded "date_streak_claimed", the date as yyyyMMdd. The default
        // "-1_0_0" never matches a date, so a first run always counts as a new day.
        string evd = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));
        string[] evda = evd.Split(new char[] { '_' });
        // The whole date is compared, so the same day number in a later month is a new day.
        if (evda[0] != DateTime.Now.ToString("yyyyMMdd"))
        {
            return true;
        }
        if (int.Parse(evda[2]) == 0)
            return true;
        return false;
    }
    static int loginDay = 1;
    static void showEverydayRwd()
    {
        string evd = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));
        string[] evda = evd.Split(new char[] { '_' });
        int[] awardCoin = new int[] { 100, 200, 400, 600, 800, 1000, 2000 };
        // The reward shows on a new day, or on the same day while the claimed flag is still 0.
        if (evda[0] != DateTime.Now.ToString("yyyyMMdd") || (evda[0] == DateTime.Now.ToString("yyyyMMdd") && int.Parse(evda[2]) == 0))
        {
            loginDay = int.Parse(evda[1]);
            UIManager.instance.ShowPanel("GifPanel");
            // Shows awardCoin[loginDay], what getLoginRwd credits after incrementing loginDay,
            // i.e. awardCoin[old loginDay]; from the 7th day on, awardCoin[6].
            GifUI.instance.showByType(LibaoType.dayLibao, null, awardCoin[Mathf.Min(loginDay, 6)]);
        }
    }
    public static void getLoginRwd()
    {
        int[] awardCoin = new int[] { 100, 200, 400, 600, 800, 1000, 2000 };
        // The streak is capped at 7, so 2000 coins (index 6) is the largest amount this method can
        // credit. For a stored streak of 2, loginDay becomes 3 and 400 coins are credited.
        loginDay++;
        if (loginDay > 7)
            loginDay = 7;
        // Saves today's date with claimed = 1, so ShowLoginDay and showEverydayRwd skip the reward
        // until the date changes.
        PlayerPrefs.SetString("loginDay", MD5Code.Encode(DateTime.Now.ToString("yyyyMMdd") + "_" + loginDay + "_1"));
        PlayerPrefs.Save();
        ItemManager.instance.AddItem(ItemID.Coin, awardCoin[loginDay - 1]);
        UIManager.instance.showAlertTip("获得" + awardCoin[loginDay - 1] + "金币");
       
    }

    void OnGameLoaded()
    {
        DevieceLogManager.instance.SendLoadingFinish();
        UIManager.instance.ShowPanel(PanelNames.MainPanel);
        Debug.Log("dev--showInitAd   over");
        MusicManager.instance.PlaySlogen();
        showEverydayRwd();
        
    }

    void Update()
    {
        if (async == null)
            return;
        uptime += Time.deltaTime * 0.1f;
        SetProgress(async.progress);
    }
    public void SetProgress(float p)
    {
        progressBar.fillAmount = p;
    }
}
