/*
 * Runs the resurrection prompt shown during a run. OnEnable resets the button scales and sets the
 * upgrade mask, the free or paid layers, the level gap badge and the distance to the next card
 * from saved counters, and it may open a gift panel. Close is ignored while the mask is up.
 * Upgrade opens UpgradeUI and lifts the mask, and resurrection records a button press by game
 * model and requests a paid resurrection.
 */
using UnityEngine;


public class ResurrectUI : MonoBehaviour
{
    public GameObject BtnUpgrade;
    public GameObject BtnResurrent;
	public GameObject BtnClose;
	
	public GameObject upgradeMask;
	
	public GameObject upgradeNumObj;
    public UILabel   upgradeNum;
    
    public UI_SpriteLabel nDistance;

    public GameObject LayerHasDistance;
    public GameObject LayerNotDistance;
    
    public GameObject layerFreeNot;
    public GameObject layerFreeYes;
    
    public GameObject handBtnContinue;
    
    public int  nDeadTime;

    void Awake()
    {
        handBtnContinue.active = false;
    }

    void OnEnable()
    {
        BtnResurrent.transform.localScale = Vector3.one;
        BtnUpgrade.transform.localScale = Vector3.one;
        
        
        // The mask shows only when the saved death count is exactly 1.
        upgradeMask.active = 1 == MsgSaveManager.getInt(MsgSaveTag.nDeadTime);
        
        if (MsgSaveManager.getInt(MsgSaveTag.nResurectTime) < 1)
        {
            handBtnContinue.active = false;
            
            layerFreeNot.active = false;
            layerFreeYes.active = true;
        }
        else
        {
            // The count is 1 or more here, so this evaluates false: the paid layer shows and the
            // hand hint stays hidden.
            bool bFree = 0 == MsgSaveManager.getInt(MsgSaveTag.nResurectTime);
            handBtnContinue.active = bFree;
            
            layerFreeNot.active = !bFree;
            layerFreeYes.active = bFree;
        }
		
        updateLevelLeft();/// show levelup Btn
        updateDistance();
		
		//首次死亡红包
		if (!GameSrvCtl.is3Special() && !PetManager.SharedPetManager().isForMi)
		{
            // The counter is raised before the panel shows. A count of 0 shows and saves 1, a
            // count of 1 shows and saves 2, and a count of 2 is skipped.
            if (1 == MsgSaveManager.getInt(MsgSaveTag.bHasPlayGameOverBox) &&
                MsgSaveManager.getInt(MsgSaveTag.nShowRwdNumEveryday) < 2 && 
                0 == MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao) )
			{
				MsgSaveManager.save(MsgSaveTag.nShowRwdNumEveryday, MsgSaveManager.getInt(MsgSaveTag.nShowRwdNumEveryday) + 1);
				UIManager.instance.ShowPanel("GifPanel");
				GifUI.instance.showByType(LibaoType.rwdLibao,null,0,10,1);
			}
		}
    }

    public void updateDistance()
    {
        // A threshold of 0 or below falls back to 10 cards.
        int cardNeedDis = GameDataManager.getVali(G_DataType.Random_Card_Num, false);
        if (cardNeedDis <= 0)
            cardNeedDis = 10;

        if (LTUIInterface.instance.GetItemTotalCount() >= cardNeedDis)
        {
            Debug.Log(".Random_Card_Num" + GameDataManager.getVali(G_DataType.Random_Card_Num, false));
            Debug.Log("card total num:"+LTUIInterface.instance.GetItemTotalCount());
            
            LayerNotDistance.active = true;
            LayerHasDistance.active = false;
        }
        else
        {
            int runDis = (int)DynamicData.RunDistance;
            // Moves the card target ahead when the run has passed it. With run 350, target 300 and
            // a next gap of 200, the target becomes 550 and "200" is shown.
            if (LTUIInterface.instance.AcquriedToyCardDistance < runDis)
            {
                LTUIInterface.instance.AcquriedToyCardDistance = runDis + LTUIInterface.instance.GetNextCardDistance();
            }

            nDistance.ShowContent((LTUIInterface.instance.AcquriedToyCardDistance - runDis) + "");

            LayerNotDistance.active = false;
            LayerHasDistance.active = true;
        }
    }

    public void updateLevelLeft()
    {
        int nLost = LTUIInterface.instance.GetRoleMaxLevel() - LTUIInterface.instance.GetRoleLevel( GameDataManager.getCurrentRoleId() );
        upgradeNumObj.SetActive(nLost > 0 && !PetManager.SharedPetManager().isForMi);
        upgradeNum.text = nLost+"";
    }

    void OnClose()
    {
		// While the mask is up, closing does nothing; otherwise the run panel gives way to the
		// game over panel.
		if(!upgradeMask.active)
		{
			UIManager.instance.HidePanel("ResurrectPanel");
			
			UIManager.instance.HidePanel("GameRunPanel");
			UIManager.instance.ShowPanel("GameOverPanel");
		}
    }

    void OnUpgrade()
    {
        // Layers are recomputed after the upgrade call, and a count of 0 here also shows the hand
        // hint, unlike in OnEnable.
        UpgradeUI.Show(GameDataManager.getCurrentRoleId(), EnterUpgradeUIReason.Resurrect, 500);

        bool bFree = 0 == MsgSaveManager.getInt(MsgSaveTag.nResurectTime);
        handBtnContinue.active = bFree;
        layerFreeNot.active = !bFree;
        layerFreeYes.active = bFree;
		
		upgradeMask.active = false;
    }

    void OnResurrection()
    {
        // Boss and chase modes record their own buttons, and any other mode uses ResurrectBtn.
        if (LTUIInterface.instance.gameModel == GameModel.BossModel)
        {
            GameSrvCtl.DoSuperViseBtn(SuperVisor.PkBossResurrectBtn);
        }
        else if (LTUIInterface.instance.gameModel == GameModel.ChaseModel)
        {
            GameSrvCtl.DoSuperViseBtn(SuperVisor.RunnerResurrectBtn);
        }
        else
        {
            GameSrvCtl.DoSuperViseBtn(SuperVisor.ResurrectBtn);
        }
        
        LogSender.SaveIntentPayInfo(PayReason.PayResurrection,800,GameDataManager.getCurrentRoleId(),8,PayPos.PayResurrect);
        LTUIInterface.instance.PayPlayerResurrection(false);
    }
}
