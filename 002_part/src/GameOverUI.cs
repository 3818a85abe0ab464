/*
 * Fills the game-over panel each time it is enabled. It reports the run score to RankManager,
 * picks which retry and continue buttons show, sets the card, task and gold labels, and asks
 * ItemDropMgr for up to two treasure-box rewards. The first game over also plays a box-opening
 * animation and then opens the gift panel, unless isForMi, the is3Special check or an earlier
 * reward purchase prevents it. Later game overs show the score with its record animation. Box
 * rewards, the run's gold and card counts are banked only when the player leaves through
 * OnClickAgain, which then loads the menu.
 */
using UnityEngine;
using System.Collections;

public class GameOverUI : MonoBehaviour, IOpenTresureBox
{
    public GameObject BtnGetScoreRwd;

    /// <summary>
    /// Box rewards filled by OpenTreasureBoxNew; a null slot means no reward. OnClickAgain adds the
    /// non-null slots to the inventory and clears them.
    /// </summary>
    public Item[] vecBoxRwd = new Item[2];

    public UI_SpriteLabel ScoreCurNumLabel;
    public UI_SpriteLabel ScoreAddNumLabel;
    public GameObject LayerHistory;

    public GameObject labelText1;
    public GameObject labelText2;
    public GameObject labelText3;
    public GameObject labelText4;
    public TweenPosition scaleMoveTxt1;
    public TweenPosition scaleMoveTxt2;
    public TweenPosition scaleMoveTxt3;
    public TweenPosition scaleMoveTxt4;
    public TweenScale scaleMoveBttn;

    public UILabel CardNumLabel;
    public GameObject BtnExcCard;

    public UILabel TaskStateLabel;
    public UILabel TaskRwdBtnText;
    public GameObject BtnGetTaskRwd;
  
    //gold num & add
    public UILabel GoldNumLabel;
    public UILabel GoldAddLabel;

    public UILabel BoxGoldNumLabel;
    public UILabel BoxPropNumLabel;
    public UISprite BoxRwd1Img;
    public UISprite BoxRwd2Img;
    public GameObject NoneRwdTip;
    public GameObject BtnExcProp;

    /// <summary>
    /// Instance of baoxiangPrefab, created by playBoxOpenAnim and destroyed by waitForBoxClose.
    /// </summary>
    private GameObject boxAnim = null;
    public GameObject baoxiangPrefab;

    public GameObject baoxiangSprite = null;

    public GameObject baoxiangCntr;

    public AnimationClip baoxiangAnim = null;
    
    /// <summary>
    /// Screen-space point used as the star effect's origin. It is set on the first game over,
    /// before playStarParticle reads it.
    /// </summary>
    public Vector3 playerPositionInScreen;

    public GameObject BtnContinue;

    public GameObject BtnAgainL;
    public GameObject BtnAgainM;

    public GameObject ObjFreeNot;
    public GameObject ObjFreeYes;

    bool IsPlayAnim = false;

    /// <summary>
    /// Limits the 50-coin reward in OnClickGetScoreMaxRwd to once per showing; OnEnable resets it.
    /// </summary>
    private bool bHasClickMaxScoreRwdBtn = false;


    void OnEnable()
    {
        IsPlayAnim = false;
        bHasClickMaxScoreRwdBtn = false;
        // Holding 30 or more converted cards swaps the continue and left retry buttons for the
        // middle retry button.
        bool isHadCard = (GameDataManager.getVali(G_DataType.CnverCardNum, false) >= 30);
        // A saved resurrection count of 0 shows the free marker; any other value shows the paid
        // one.
        bool isFreeTimes = (0 == MsgSaveManager.getInt(MsgSaveTag.nResurectTime));
        BtnContinue.SetActive(!isHadCard);
        BtnAgainL.SetActive(!isHadCard);
        BtnAgainM.SetActive(isHadCard);
        ObjFreeNot.active = !isFreeTimes;
        ObjFreeYes.active = isFreeTimes;
      
        RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());


    
        CardNumLabel.text =  "总计:"+ GameRunUI.instance.getCardNumAll();

        bool isComplete = (NormalTask.instance.getTaskDoneRate() >= 100);
        TaskStateLabel.text = isComplete ? "已完成" : "未完成";
        TaskRwdBtnText.text = "领取奖励";
        BtnGetTaskRwd.SetActive(isComplete);

        int goldAdd = LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(ItemID.Currency_Normal);
        // Base gold excludes the bonus. For example, a with-bonus total of 120 with a 20 bonus
        // shows 100 and +20.
        int goldNum = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.Currency_Normal) - LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(ItemID.Currency_Normal);
        GoldNumLabel.text = "" + goldNum;
        GoldAddLabel.active = (goldAdd>0);
        GoldAddLabel.text = goldAdd > 0 ? "+" + goldAdd : "";

        // Both slots are cleared first, so a slot the drop manager leaves untouched reads as no
        // reward.
        vecBoxRwd[0] = null;
        vecBoxRwd[1] = null;
        ItemDropMgr.instance.OpenTreasureBoxNew(ref vecBoxRwd);

        if (null == vecBoxRwd[0])
        {
            NoneRwdTip.gameObject.SetActive(true);
            BoxGoldNumLabel.gameObject.SetActive(false);
            BoxPropNumLabel.gameObject.SetActive(false);
            BoxRwd1Img.gameObject.SetActive(false);
            BoxRwd2Img.gameObject.SetActive(false);
            BtnExcProp.gameObject.SetActive(false);
        }
        else
        {
            NoneRwdTip.gameObject.SetActive(false);
            // Only Iceman and Passerby debris get a second icon. Any other second reward has its
            // count and icon hidden while BtnExcProp stays shown.
            bool isTwoRwd = vecBoxRwd.Length > 1 && (null != vecBoxRwd[1]);
            BoxGoldNumLabel.text = "" + vecBoxRwd[0].Count;
            BoxGoldNumLabel.gameObject.SetActive(true); 
            BoxPropNumLabel.gameObject.SetActive(isTwoRwd);
            BoxRwd1Img.gameObject.SetActive(true);
            BoxRwd2Img.gameObject.SetActive(isTwoRwd);
            BtnExcProp.gameObject.SetActive(isTwoRwd);
            if (isTwoRwd)
            {
                BoxPropNumLabel.text = "" + vecBoxRwd[1].Count;
                if (vecBoxRwd[1].itemId == (int)ItemID.Debris_Iceman)
                {
                    BoxRwd2Img.spriteName = "sp_1";
                }
                else if (vecBoxRwd[1].itemId == (int)ItemID.Debris_Passerby)
                {
                    BoxRwd2Img.spriteName = "sp_2";
                }
                else
                {
                    BoxPropNumLabel.gameObject.SetActive(false);
                    BoxRwd2Img.gameObject.SetActive(false);
                }
            }
        }



        // Moves the role UI guide from step 2 to step 3 when the game-over screen is reached;
        // other steps are left as they are.
        if(2 == MsgSaveManager.getInt(MsgSaveTag.nRoleUIGuideStep))
        {
            MsgSaveManager.save(MsgSaveTag.nRoleUIGuideStep, 3);
        }

        // The flag is saved before anything plays, so the box sequence happens once at most, even
        // when the return below skips it.
        if (0 == MsgSaveManager.getInt(MsgSaveTag.bHasPlayGameOverBox))
        {
            showMaxScore(false);
            MsgSaveManager.save(MsgSaveTag.bHasPlayGameOverBox, 1);
            // The star origin sits at the horizontal centre and two-fifths of the screen height,
            // e.g. (540, 768) on a 1080x1920 screen.
            playerPositionInScreen = new Vector3(Screen.width / 2f, Screen.height * 2f / 5f, 0);
            if (!PetManager.SharedPetManager().isForMi)
            {
                if (GameSrvCtl.is3Special() || 0 != MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao))
                {
                    // Returning here skips the box animation and gift panel, but the score is
                    // already shown by showMaxScore(false) without the record animation.
                    return;
                }
                playBoxOpenAnim();
                playStarParticle();
                StartCoroutine("waitForBoxClose");
            }
        }
        else
        {
            showMaxScore(true);
        }
    }

    public void setBtnGetMaxScoreRwdInValid()
    {
        BtnGetScoreRwd.gameObject.SetActive(false);
    }

    public void updateTaskStatus()
    {
        string completedTasks = MsgSaveManager.getString(MsgSaveTag.sCompleteTaskNumers);
        if (completedTasks.Length == 0)
        {
            TaskRwdBtnText.text = "已领取";
        }

    }
    public void setBtnScoreRewardInValid()
    {
        BtnGetScoreRwd.SetActive(false);
    }

    public void showMaxScore(bool bAnim)
    {
        int score = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
        // rescore strips the bonus from the score, and that base value is what the history record
        // compares and stores.
        int rescore = score - LTUIInterface.instance.GetPlayerRunScoreAdd();
        int scoreMax = MsgSaveManager.getInt(MsgSaveTag.nScoreHistoryMax);
        int scorAdd = LTUIInterface.instance.GetPlayerRunScoreAdd();
        ScoreAddNumLabel.active = (scorAdd>0);
        
        ScoreCurNumLabel.ShowContent("" + rescore);
        if (scorAdd > 0) ScoreAddNumLabel.ShowContent("+" + scorAdd);

        LayerHistory.active = true;
        // The record banner shows only when the base score beats the saved maximum, which is then
        // replaced; an equal score does not count.
        LayerHistory.active = (rescore > scoreMax);
        if (rescore > scoreMax)
        {
            MsgSaveManager.save(MsgSaveTag.nScoreHistoryMax, rescore);
        }
        // The score reward button stays hidden once bHasBoughtRwdLibao is nonzero.
        BtnGetScoreRwd.gameObject.SetActive(0 == MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao));

        // For the record animation, the four labels are moved to x = -500 and the button shrunk to
        // zero, then only the fourth text tween is started here.
        if (rescore > scoreMax && bAnim)
        {
            labelText1.transform.localPosition = new Vector3(-500, labelText1.transform.localPosition.y, labelText1.transform.localPosition.z);
            labelText2.transform.localPosition = new Vector3(-500, labelText2.transform.localPosition.y, labelText2.transform.localPosition.z);
            labelText3.transform.localPosition = new Vector3(-500, labelText3.transform.localPosition.y, labelText3.transform.localPosition.z);
            labelText4.transform.localPosition = new Vector3(-500, labelText4.transform.localPosition.y, labelText4.transform.localPosition.z);
            BtnGetScoreRwd.transform.localScale = Vector3.zero;
            playAnimText4();
        }
    }


    public void playAnimText1()
    {
        scaleMoveTxt1.ResetToBeginning();
        scaleMoveTxt1.PlayForward();
    }

    public void playAnimText2()
    {
        scaleMoveTxt2.ResetToBeginning();
        scaleMoveTxt2.PlayForward();
    }

    public void playAnimText3()
    {
        scaleMoveTxt3.ResetToBeginning();
        scaleMoveTxt3.PlayForward();
    }

    public void playAnimText4()
    {
        scaleMoveTxt4.ResetToBeginning();
        scaleMoveTxt4.PlayForward();
    }

    public void playAnimBttn()
    {

        // hasLibao is true when the saved bought flag is 0, and only then is the button shown and
        // its scale tween played.
        bool hasLibao = (0 == MsgSaveManager.getInt(MsgSaveTag.bHasBoughtRwdLibao));
        if (hasLibao)
        {
            BtnGetScoreRwd.gameObject.SetActive(true);
            scaleMoveBttn.ResetToBeginning();
            scaleMoveBttn.PlayForward();
        }
        else
        {
            BtnGetScoreRwd.gameObject.SetActive(false);
        }
    }

    public void GetItems(Item[] itemArr)
    {

    }

    public void SendCardToServer()
    {

    }

    /// <summary>
    /// Plays the box clip, waits half a second, destroys the box and, unless isForMi is set, opens
    /// the gift panel. It needs playBoxOpenAnim to have set boxAnim first.
    /// </summary>
    IEnumerator waitForBoxClose()
    {
        boxAnim.animation.Play(baoxiangAnim.name);
        yield return new WaitForSeconds(0.5f);
        Destroy(boxAnim);

        //wait for gif to play

        if (!PetManager.SharedPetManager().isForMi)
        {
            UIManager.instance.ShowPanel("GifPanel");
            GifUI.instance.showByType(LibaoType.rwdLibao, null, 0, 10, 1, 0.0f, 0);
        }
        yield break;
    }

    private void playBoxOpenAnim()
    {
        // Any earlier box is destroyed so only one exists. Its renderers are then moved to the UI
        // layer.
        if (boxAnim) Destroy(boxAnim);
        boxAnim = Instantiate(baoxiangPrefab) as GameObject;
        boxAnim.transform.parent = baoxiangCntr.transform;
        boxAnim.transform.localPosition = Vector3.zero;
        boxAnim.transform.localRotation = Quaternion.identity;
        boxAnim.transform.localScale = Vector3.one;
        TweenScale.Begin(boxAnim, 0.5f, Vector3.one * 1.5f);
        Renderer[] rens = boxAnim.GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in rens)
        {
            ren.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    public void playStarParticle()
    {
        Vector3 starPosition = playerPositionInScreen;
        // Converts the screen point to panel-local coordinates by subtracting half the screen
        // size, then raises it by 200. The 1080x1920 example becomes (0, 768 - 960 + 200 = 8).
        starPosition = new Vector3(starPosition.x - Screen.width * 0.5f, starPosition.y - Screen.height * 0.5f + 200, 0);
        GameObject go = null;
        go = Instantiate(baoxiangSprite) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = starPosition;
        go.transform.localScale = Vector3.one * 2;
    }

    public void OnClickGetScoreMaxRwd()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.GameOverGetLibaoBtn);

        // Only the first click per showing grants 50 coins; every click still opens the gift
        // panel.
        if (!bHasClickMaxScoreRwdBtn)
        {
            bHasClickMaxScoreRwdBtn = true;
            ItemManager.instance.AddItem(ItemID.Currency_Normal, 50);
            UIManager.instance.showAlertTip("领到了50金币奖励！");
        }


        UIManager.instance.ShowPanel("GifPanel");
        GifUI.instance.showByType(LibaoType.rwdLibao, null, 0, 10, 1, 0.0f, 0);
    }

    public void OnClickExchangeToyCard()
    {
        ToyExchangeUI.show(false);
    }

    public void OnClickGetTaskRwd()
    {
        UIManager.instance.ShowPanel("RewardPanel");
    }

    public void OnClickExchangeProp()
    {
        ExchangePanelUI.show(false, 2000);
    }

    private void OnClose()
    {
        OnClickAgain();
    }

    /// <summary>
    /// Leaving banks the box rewards, then the run's gold with bonus, then the card counts. Only
    /// after that does it mark the game stopped, send the play log and load the menu.
    /// </summary>
    public void OnClickAgain()
    {
        for (int i = 0; i < vecBoxRwd.Length; i++)
        {
            if (null != vecBoxRwd[i])
            {
                ItemManager.instance.AddItem(vecBoxRwd[i].itemId, vecBoxRwd[i].Count);
                vecBoxRwd[i] = null;
            }
        }

        //wait for fruit system back ,then we can recalculate amount of gold
        ItemManager.instance.AddItem((int)ItemID.Currency_Normal, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.Currency_Normal));
        GameRunUI.instance.saveCardNum();

        GameDataManager.CurrentGaming = false;
        //Set the Log Data
        AldeniaManager.instance.logSender.sendPlayLog(false);
        Debug.Log("RIDER LEVEL "+ItemManager.instance.GetItem(GameDataManager.getCurrentRiderId()).Level);
        
        LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
        
    }

    private void OnMenuLoaded()
    {
		
        Debug.Log ("GameOverUI : OnMenuLoaded");
        
        // The panel is hidden only after the menu scene finishes loading, and then the Start
        // object is zoomed in.
        UIManager.instance.HidePanel("GameOverPanel");
    
        GameObject.Find("Start").SendMessage("ZoomIn");
    }

    public void OnClickContinue()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.GameOverReliveBtn);
        // Logs the pay intent before resurrection is passed to LTUIInterface with false.
        LogSender.SaveIntentPayInfo(PayReason.reason_shop_propTotal, 800, GameDataManager.getCurrentRoleId(), 8, PayPos.gameover_panel_part_shop, "");
        LTUIInterface.instance.PayPlayerResurrection(false);
    }
}
