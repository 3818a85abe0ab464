/*
 * Runs the panel shown after a lost boss challenge, which offers paid resurrection, an upgrade,
 * helper items or a return to the menu. Show resets the scale tween and the return-click state,
 * then sets its layers from saved counters and the role's level gap. Going back takes two clicks,
 * and the second one counts only after onFinishBreathe has armed a loss warning.
 */
using UnityEngine;

public class PKBossFailUI : MonoBehaviour 
{
    public const string Name = "PKBossFailedPanel";
    public static PKBossFailUI instance;
	
	public GameObject upgradeMask;
	
	public GameObject layerFreeNot;
    public GameObject layerFreeYes;

    public GameObject labelRemainPKBkg;
    public UILabel labelRemainPK;
	
	public GameObject layerChaseRunTip;


    public GameObject upgradeNumObj;
    public UILabel upgradeNum;
	
    int nRemainPK;
    /// <summary>
    /// Return-click state: 0 before any click, 1 after the first click until onFinishBreathe runs,
    /// and 2 once the loss warning is shown. Show resets it to 0.
    /// </summary>
    int nClickBtnBackCnt=0;
    
    void Awake()
    {
		Debug.Log("------PK Boss Fail Awake");
        instance = this;
    }
	
    public void Show(int remainPKTime = 0, int _1_From_ChaseRun = 0)
    {
		AldeniaManager.instance.logSender.sendPlayLog(false);
		Debug.Log("------PK Boss Fail Show");
		
		// Undoes the 0.8 start scale that OnClickReturn may have left from an earlier showing.
		this.GetComponent<TweenScale>().from = new Vector3(1f,1f,1f);
        nClickBtnBackCnt=0;
        nRemainPK = remainPKTime;
		
		
		layerChaseRunTip.gameObject.SetActive( 1 == _1_From_ChaseRun );
		
        // A non-zero remainPKTime sets the failure text, while zero leaves the label with whatever
        // text it last held.
        if( !(0 == nRemainPK) )
            labelRemainPK.text = "挑战失败，\n请再接再厉！";
		
		updateLevelLeft();/// show levelup Btn
		
        layerFreeYes.gameObject.SetActive( MsgSaveManager.getInt(MsgSaveTag.nResurectTime) < 1 );
        // This reads layerFreeYes after it has been set, so it must stay below that line.
        layerFreeNot.gameObject.SetActive( !layerFreeYes.active );
		
		
		// The upgrade mask appears only when the saved death count is exactly 1.
		upgradeMask.gameObject.SetActive( 1 == MsgSaveManager.getInt(MsgSaveTag.nDeadTime) );
    }
	
	
    public void updateLevelLeft()
    {
        // For example, max level 30 and role level 25 show "5". The badge hides at 0 or below, or
        // when isForMi is set.
        int nLost = LTUIInterface.instance.GetRoleMaxLevel() - LTUIInterface.instance.GetRoleLevel( GameDataManager.getCurrentRoleId() );
        upgradeNumObj.SetActive(nLost > 0 && !PetManager.SharedPetManager().isForMi);
        upgradeNum.text = nLost+"";
    }
	
	
    public void onFinishBreathe()
    {
        if (1 == nClickBtnBackCnt)////the user had clicked the "back" button once ,and then the fish is breathing
        {
            this.GetComponent<TweenScale>().from = new Vector3(1f,1f,1f);	
            labelRemainPK.text = "将失去本局所有奖励，\n确定返回？";
				
            nClickBtnBackCnt = 2;
        }
    }
	
	
	
    public void OnClickReturn()
    {
        // A first click only plays the tween. A click in state 1, before onFinishBreathe runs,
        // falls through both branches and does nothing.
        if (0 == nClickBtnBackCnt)///first click the button
        {
            nClickBtnBackCnt = 1;////the user had clicked the "back" button once


            ///reset the scale of "remain Pk" table
            this.GetComponent<TweenScale>().from = new Vector3(0.8f,0.8f,0.8f);
            this.GetComponent<TweenScale>().ResetToBeginning();
            this.GetComponent<TweenScale>().Play();
        }
        else if(2 == nClickBtnBackCnt)//the second ckick the button
        {
            // On a confirmed return, this restores the previous game model and saves it, hides
            // this panel and the run panel, and marks gaming over. It then loads the menu with
            // OnMenuLoaded as the callback.
            LTUIInterface.instance.gameModel = LTUIInterface.instance.gamePrevModel;
            GameDataManager.setVal(G_DataType.BackMenuGameModel, (int)LTUIInterface.instance.gameModel );
            
            UIManager.instance.HidePanel(Name);
            UIManager.instance.HidePanel("GameRunPanel");
            GameDataManager.CurrentGaming = false;
            
            LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
        }
    }
	
	
	void OnMenuLoaded()
	{
		  GameObject.Find("Start").SendMessage("BackZoomIn");
	}


    /// <summary>
    /// Owning at least one hongweiba only shows a tip. Otherwise the button press is recorded and
    /// the exchange prompt for that item opens, and OnClickXiaoKaLa does the same for xiaokala.
    /// </summary>
    public void OnClickHongWeiBa()
    {
        if (ItemManager.instance.GetItem((int)ItemID.hongweiba).Count>0)
        {
            UIManager.instance.showAlertTip("已拥有红尾巴，带上它赢得比赛吧！");
        }
        else
        {
            GameSrvCtl.DoSuperViseBtn(SuperVisor.RedLureExchangeBtn);
            LevelModelResultTipUI.Show(true,1,1,(int)ItemID.hongweiba,"大头儿子好喜欢红尾巴！");
        }
        
    }
    public void OnClickXiaoKaLa()
    {
        if (ItemManager.instance.GetItem((int)ItemID.xiaokala).Count>0)
        {
            UIManager.instance.showAlertTip("已拥有小卡拉，带上它赢得比赛吧！");
        }
        else
        {
            GameSrvCtl.DoSuperViseBtn(SuperVisor.SmallCasrExchangeBtn);
            LevelModelResultTipUI.Show(true, 1, 1, (int)ItemID.xiaokala, "大头儿子好喜欢小卡拉！");
        }
    }
	
	
	public void OnClickAgain()
	{
		LogSender.SaveIntentPayInfo(PayReason.PayResurrection,800,GameDataManager.getCurrentRoleId(),8,PayPos.BossFailedPayResurrect);
		LTUIInterface.instance.PayPlayerResurrection(false);
	}
	
    public void OnClickUpgrade()
    {
		upgradeMask.gameObject.SetActive(false);
        UpgradeUI.Show(GameDataManager.getCurrentRoleId(), EnterUpgradeUIReason.Resurrect, 0);
    }
}
