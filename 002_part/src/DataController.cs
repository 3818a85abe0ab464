/*
 * Sets up the game's managers and static config tables at startup and keeps its object alive
 * across scene loads. Awake stores the version code. Start then initializes game data, payment,
 * pets, roles, pay config, XML config and model levels in order, and loads the lottery, turn-card
 * and card-rate lists into static fields. It ends by initializing VIP and driver models and
 * registering itself with AldeniaManager as the UI interface, whose methods just pass panel
 * requests to UIManager.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Xml;
using System.Xml.Serialization;


public class TestItem
{
    public int index;
    public string name;
    public int itemId;
}


//data file xml import
public class DataController : MonoBehaviour, UIInf
{
    /// <summary>
    /// These lists are static so any code can read them without this component. loadConfig fills
    /// each one by ref from the named config.
    /// </summary>
    public static  List<LotteryItem> lotteryItems = new List<LotteryItem>();
    public static List<CardItem> lucyCards = new List<CardItem>();
    public static List<PickUpToyCardRateVO> VecToycardRateVO = new List<PickUpToyCardRateVO>();

    //local version code, check 
    public const int CurVerCode = 2;

    void Awake()
    {
        Debug.Log("DataController Awake");
        DontDestroyOnLoad(gameObject);
        int localVer = MsgSaveManager.getInt(MsgSaveTag.nCurVersion);
        // The saved version is overwritten only when it differs from CurVerCode; nothing else here
        // reacts to the mismatch.
        if (localVer != CurVerCode)
        {
            MsgSaveManager.save(MsgSaveTag.nCurVersion, CurVerCode);
        }
    }

    // Use this for initialization
    void Start()
    {
        

        GameDataManager.Initialize();

        //init payment manager
        PaymentManager.instance.RegisterCallBack(new OnPaymentCallBackImpl());

        //init pet manager
        PetManager.SharedPetManager().Initialize(new PetInfImpl());

        RoleManager.instance.Initialize();

        PayConfigManager.Initialize();
        //Old the Xml config Loading ,
        XmlCreater.instance.Initialize();
        
        ModelLevelManager.instance.Initialize();
        ModelLevelUIController.ModelLevelImpl = new LevelModelInterface();



        //************status initialization ********************************************************************
        
        //loading Lottery ring in entranceGame 
        FileUtil.loadConfig<List<LotteryItem>>("lottery",ref lotteryItems);

        //loading card sunshine surprise 
        FileUtil.loadConfig<List<CardItem>>("turnCard", ref lucyCards);

        NormalTask.initTaskVOList();

        //载入采摘卡牌概率 
        FileUtil.loadConfig<List<PickUpToyCardRateVO>>("PickUpToyCardRateVO", ref VecToycardRateVO); 


		VipManager.instance.Initialize();

		// Registered last, after every manager above has been initialized.
		AldeniaManager.instance.RegisterUIInf(this);

        DriverModelManager.ShareDriverModelManager().Initialize();
    }


    public void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data)
    {
        // Every note request opens the same no-network alert, whatever the source, reason or data.
        UIManager.instance.ShowPanel("NoNetworkAlertView");
    }

    public void ShowAlertTip(string message)
    {
        UIManager.instance.showAlertTip("输入不正确");
    }

    public void ShowPanel(string panelName, int depth)
    {
        UIManager.instance.ShowPanel(panelName, depth);
    }

    public GameObject getPanel(string panelName)
    {
        return UIManager.instance.GetPanel(panelName);
    }

}
