/*
 * Drives the board-selection panel: it shows the focused board's 3D model, name, level, experience
 * bar, evolve stars and action buttons, and turns clicks, A/D keys and horizontal swipes into buy,
 * use, upgrade, evolve and browse calls on RiderManager. After any model change the panel re-reads
 * state through updateRider, updateAttribute and updateExpAndRation. A successful upgrade runs a
 * coroutine that fills the experience bar, wrapping past full once per level gained. While it
 * runs, isPlayExpChange blocks use, upgrade and evolve. Closing, opening the store or browsing
 * finishes the animation early through StopPlayRiderExpChange, so its end effects and reward still
 * happen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class RideChooseUI : MonoBehaviour
{
    public const string Name = "RideChoosePanel";
    /// <summary>
    /// Set in Awake and used by the static Show, so the panel's Awake must have run before Show
    /// reads it; Show calls ShowPanel before its first use.
    /// </summary>
    public static RideChooseUI instance;
    public bool isUIExist;

    private GameObject skateBoard;
    public GameObject RiderPos;
    
    public UILabel RiderName;
    public UILabel RiderLevel;
    public UILabel RiderExpNumb;
    public UISprite RiderExpRate;
    public UISprite[] RiderIndexNode;
    
    public GameObject BtnUse;
    public GameObject BtnBuy;
    public GameObject BtnUpGrade;
    public GameObject BtnEvolve;
    
    public UILabel BuyPrice;
    public GameObject LayerBuyPrice;
    
    public GameObject LayerNotBuy;
    public GameObject LayerYetBuy;
    
    public GameObject AreaBeforeLvl20;
    public GameObject AreaBeforeLvl25;
    public GameObject AreaAfterLvel25;
    
    public UILabel RiderDesc;
    public UISprite[] StarsLeft;
    public UISprite[] StarsRight;

    public UILabel AttributeDescLeft;
    public UILabel AttributeDescRight;

    public UILabel NameTextL, NameTextR;
    public UISprite NameBkgL, NameBkgR;

    private int nRolesID;

    /// <summary>
    /// Fill value the coroutine climbs toward; it can exceed 1.0 and drops by one each time the bar
    /// wraps.
    /// </summary>
    private float fTargetRate = 0f;
    private bool isPlayExpChange;

    public GameObject levelUpParticle;

    /// <summary>
    /// Indexed by evolve level, so its five entries cover evolve levels 0 through 4; the right-hand
    /// name background clamps at index 4.
    /// </summary>
    private string[] ArrNameSprite = new string[] { "cw_jinhuabaidi", "cw_jinhualandi", "cw_jinhualvdi", "cw_jinhuazidi", "cw_jinhuachengdi" };
    private int nCurLevelForUpGrade;
    private float fCurFillRation;
    private int nCurExpNum;
    /// <summary>
    /// Per-frame fill increment, recomputed in PlayRiderExpChange from the distance to cover.
    /// </summary>
    private float fStep = 0.01f;

    void Awake()
    {
        instance = this;
        isUIExist = false;
    }

    public static void Show(int _nRoleID)
    {
        // The panel is shown first; the refresh calls after it write into the panel's widgets.
        UIManager.instance.ShowPanel(Name);

        RiderVO vo = RiderManager.getInstance().getRiderVO(0);

        instance.updateRider();
        instance.updateAttribute();
        instance.updateExpAndRation();
        instance.nRolesID = _nRoleID;
        instance.isPlayExpChange = false;
        instance.isUIExist = true;

    }

    public void updateRider()
    {
        RiderVO vo = RiderManager.getInstance().getRiderVO(-1);
        nCurLevelForUpGrade = vo.getCommonLevel();
        nCurExpNum = vo.getExpNum();
        // Caches level, exp and fill for the bar animation; nCurLevelForUpGrade is bumped by the
        // coroutine each time the bar wraps.
        fCurFillRation = (float)nCurExpNum / (float)RiderManager.getInstance().getRiderUpgradeCostByLevel(nCurLevelForUpGrade);

        // Old models are removed before spawning so browsing never stacks boards under RiderPos.
        Extensions.DeleteAllChild(RiderPos.transform);
        // The model lookup takes the focus id plus one, the same one-based numbering the index
        // dots use in updateAttribute.
        skateBoard = RoleManager.instance.GetSkateBoardModel(RiderManager.getInstance().GetFocusRiderID() + 1);
        skateBoard.transform.parent = RiderPos.transform;
        skateBoard.transform.localScale = new Vector3(450f, 400f, 400f);
        skateBoard.transform.localPosition = new Vector3(-258.8f, 1011.8f, -89.8f);
        skateBoard.transform.localEulerAngles = new Vector3(-2.7f, 56.8f, -28.1f);
        // Every renderer under RiderPos, not only the new model's, is put on the layer named UI.
        Renderer[] renderers = RiderPos.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            r.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    public void updateExpAndRation()
    {
        RiderVO vo = RiderManager.getInstance().getRiderVO(-1);
        RiderLevel.text = "Lv." + vo.getCommonLevel();
        int nNeedExp = RiderManager.getInstance().getRiderUpgradeCostByLevel(vo.getCommonLevel());
        RiderExpNumb.text = vo.getExpNum() + " / " + nNeedExp;
        // The count label hides from level 25, and the bar is then pinned full instead of divided
        // by a cost. Example: 30 exp of a 120 cost gives a fill of 0.25.
        RiderExpNumb.gameObject.SetActive(vo.getCommonLevel() < 25);
        if (vo.getCommonLevel() < 25)
            RiderExpRate.fillAmount = (float)vo.getExpNum() / (float)nNeedExp;
        else
            RiderExpRate.fillAmount = 1.0f;
    }

    public void updateAttribute()
    {
        RiderVO vo = RiderManager.getInstance().getRiderVO(-1);
        RiderName.text = vo.getName();
        BuyPrice.text = string.Format("{0}", vo.getBuyPrice());

        // Use is offered only for an owned board (count 1) that is not already the one in use; Buy
        // only for an unowned board (count 0).
        BtnUse.gameObject.SetActive(1 == vo.getCount() && RiderManager.getInstance().getUsedRiderID() != RiderManager.getInstance().GetFocusRiderID());
        BtnBuy.gameObject.SetActive(0 == vo.getCount());
        LayerBuyPrice.gameObject.SetActive(BtnBuy.active);        
        BtnUpGrade.gameObject.SetActive(RiderManager.getInstance().IsUpGradable(-1));
        BtnEvolve.gameObject.SetActive(RiderManager.getInstance().IsEvolvable(-1));

        int nCurRiderID = RiderManager.getInstance().GetFocusRiderID() + 1;
        // i is one-based here: the dot for the focused board gets the first sprite, and each other
        // dot is chosen by whether that board is owned.
        for (int i = 1; i <= RiderIndexNode.Length; ++i)
        {
            if (i == nCurRiderID)
            {
                RiderIndexNode[i - 1].spriteName = "xr_lvdian";
            }
            else
            {
                int nCount = RiderManager.getInstance().getRiderVO(i - 1).getCount();
                RiderIndexNode[i - 1].spriteName = nCount > 0 ? "xr_huangdian" : "xr_huidian";
            }
        }

        // Left stars mark indices 0 through evolve level; the right row marks one index more, so
        // right shows the next evolve step. Example: evolve level 1 gives indices 0 and 1 marked
        // on both rows and index 2 marked only on the right.
        for (int i = 0; i < StarsLeft.Length; ++i)
        {
            if (i <= vo.getEvolveLevel())
            {
                StarsLeft[i].spriteName = "sj_shixing";
                StarsRight[i].spriteName = "sj_shixing";
            }
            else if (i == vo.getEvolveLevel() + 1)
            {
                StarsLeft[i].spriteName = "sj_kongxing";
                StarsRight[i].spriteName = "sj_shixing";
            }
            else
            {
                StarsLeft[i].spriteName = "sj_kongxing";
                StarsRight[i].spriteName = "sj_kongxing";
            }
        }

        LayerNotBuy.SetActive(0 == vo.getCount());
        LayerYetBuy.SetActive(1 == vo.getCount());

        // The three areas are exclusive for an owned board: below evolve 4, evolve 4 under level
        // 25, and level 25. An unowned board shows none.
        AreaBeforeLvl20.SetActive(1 == vo.getCount() && vo.getEvolveLevel() < 4);               //before 20
        AreaBeforeLvl25.SetActive(1 == vo.getCount() && vo.getEvolveLevel() == 4 && vo.getCommonLevel() < 25);      //20-25
        AreaAfterLvel25.SetActive(1 == vo.getCount() && vo.getCommonLevel() == 25);                 //>25

        RiderDesc.text = vo.getDesc();
        // The percentage is (evolve + 1) * 5 on the left and one step higher on the right; evolve
        // 0 gives 5 and 10.
        AttributeDescLeft.text = string.Format("道具持续时间增加{0}%", (vo.getEvolveLevel() + 1) * 5);
        AttributeDescRight.text = string.Format("道具持续时间增加{0}%", (vo.getEvolveLevel() + 2) * 5);


        NameTextL.text = NameTextR.text = vo.getName();
        NameBkgL.spriteName = ArrNameSprite[vo.getEvolveLevel()];
        NameBkgR.spriteName = ArrNameSprite[vo.getEvolveLevel() < 4 ? vo.getEvolveLevel() + 1 : vo.getEvolveLevel()];
    }

    private void OnClose()
    {
        // Finishing the animation first keeps its end effects and any max-level reward before the
        // panel hides.
        StopPlayRiderExpChange();
        isUIExist = false;
        UIManager.instance.HidePanel(Name);        
        // Returns to the roles screen with the role id stored by Show.
        RolesUI.Show(nRolesID);
        RolesUI.instance.SetPetValid(true);
    }
    //点击空白处关闭
    public void OnClickClose()
    {
        OnClose();
    }

    public void OnClickGoldStore()
    {
        // The store opens over this panel without hiding it.
        StopPlayRiderExpChange();
        UIManager.instance.ShowPanel("StorePanel");
    }
    //点击使用滑板
    public void OnClickUse()
    {
        // Ignored while the bar animates, since the model has already changed and the display
        // would be refreshed mid-animation.
        if (isPlayExpChange)
            return;
        if (RiderResult.Success == RiderManager.getInstance().DoUseRider(-1))
        {
            updateAttribute();
        }
    }
    
    //点击购买
    public void OnClickBuy()
    {
        GameSrvCtl.DoSuperViseBtn(SuperVisor.RiderBuyBtn);
        RiderResult ret = RiderManager.getInstance().DoBuyRider(-1);
        if(RiderResult.Success == ret)
        {
            updateAttribute();
        }
        else if(RiderResult.LackDiamond == ret)
        {
            // This local shadows the static instance field inside this branch.
            RiderVO instance = RiderManager.getInstance().getRiderVO(-1);          
            LogSender.SaveIntentPayInfo(PayReason.BUY, ItemID.RIDER_ID_MIN + instance.getRiderID(), 1, 1, PayPos.RIDERUI, "Buy-Rider");
            // The amount passed is 180 when the board's price is above 70, otherwise 70;
            // PayBuyResult retries the purchase on success.
            PaymentManager.instance.StartBuyItem(-1, 1, instance.getBuyPrice() > 70 ? 180 : 70, PayBuyResult);
        }
    }

    private void PayBuyResult(bool isPayOk, int cid, int num)
    {
        if(isPayOk)
        {
            // A successful payment reruns the whole handler, including the supervise call, so the
            // buy is attempted again from the start.
            OnClickBuy();
        }
    }
    //点击升级
    public void OnClickUpGrade()
    {
        if (isPlayExpChange)
            return;
        GameSrvCtl.DoSuperViseBtn(SuperVisor.RiderUpgradeBtn);
        RiderResult ret = RiderManager.getInstance().DoUpGradeRider(-1);
        if (RiderResult.Success == ret)
        {
            // The model is already upgraded here; the bar animates from its current fill to the
            // new values.
            PlayRiderExpChange();
        }
        else if (RiderResult.LackGold == ret)
        {
            RiderVO instance = RiderManager.getInstance().getRiderVO(-1);
            int nCurCost = RiderManager.getInstance().getRiderUpgradeCostByLevel(instance.getCommonLevel());     
            Debug.Log("-----rider level = " + instance.getCommonLevel());
            LogSender.SaveIntentPayInfo(PayReason.BUY, ItemID.RIDER_ID_MIN + instance.getRiderID(), instance.getCommonLevel() + 1, 1, PayPos.RIDERUI, "Buy-Coin-To-Upgrade-Rider");
            // On a successful payment PayUpGradeResult reruns the upgrade handler.
            PaymentManager.instance.StartBuyItem(-1, 2, 10000, PayUpGradeResult);
        }
    }

    private void PayUpGradeResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
            OnClickUpGrade();
        }
    }

    private void PlayRiderExpChange()
    {
        RiderVO vo = RiderManager.getInstance().getRiderVO(-1);
        nCurExpNum = vo.getExpNum();
        int nUpgradeCost = RiderManager.getInstance().getRiderUpgradeCostByLevel(vo.getCommonLevel());
        // fCur is what is on screen and fMax the fill after the upgrade, or 1.0 at max level.
        float fCur = RiderExpRate.fillAmount;
        float fMax = (vo.isMaxCommonLevel() ? 1.0f : (float)vo.getExpNum() / (float)nUpgradeCost);
        float fadd = 0;
        isPlayExpChange = true;
        // A rise in fill is animated directly, except at levels 2 and 3, where one full extra bar
        // is added. A drop means the bar wrapped. Example: fCur 0.8 and fMax 0.2 give fadd 0.4.
        if (fCur < fMax)
        {
            fadd = (2 == vo.getCommonLevel() || 3 == vo.getCommonLevel() ? (1.0f + fMax - fCur) : fMax - fCur);
        }
        else
        {
            fadd = 1.0f - fCur + fMax;
        }
        // The step scales with the distance, so every animation takes about 34 frames; fadd 0.4
        // gives a step of 0.012.
        fStep = 0.03f * fadd;
        // String-based stop and start are paired, since stopping by name only reaches coroutines
        // started by name.
        StopCoroutine("PlayExpExchangeAnim");
        StartCoroutine("PlayExpExchangeAnim", fadd);
    }
    IEnumerator PlayExpExchangeAnim(float fadd)
    {
        fTargetRate = RiderExpRate.fillAmount + fadd;
        float rate = RiderExpRate.fillAmount;
        // Each pass past 1.0 restarts the bar at 0 and lowers the target by one. Example: fill 0.8
        // plus 0.4 gives target 1.2; after the wrap the target is 0.2 and the bar climbs to it.
        while (rate < fTargetRate)
        {
            rate += fStep;
            if (rate > 1.0f)
            {
                rate = 0.0f;
                --fTargetRate;
                nCurLevelForUpGrade++;
                // Refreshes the level label during the wrap; the labels read the already-upgraded
                // model.
                updateExpAndRation();
            }
            RiderExpRate.fillAmount = rate;
            yield return 1;
        }
        isPlayExpChange = false;
        MusicManager.instance.PlayRspReward();
        PlayLevelupParticle();
        updateAttribute();
        updateExpAndRation();
        GiveMaxLevelReward();
    }

    //判断滑板最大等级奖励
    private void GiveMaxLevelReward()
    {
        // Checks the current state, not whether this upgrade reached the top, so it grants each
        // time it runs with the board at max level.
        if (RiderManager.getInstance().getRiderVO(-1).isMaxCommonLevel())
        {
            ItemManager.instance.AddItem(ItemID.DIAMOND, 5);
            ItemManager.instance.AddItem(ItemID.IRONSTONE, 5);

            TipTextUI.Show("恭喜你获得了：\n钻石x5\n吸铁石x5", 1.5f, 1f, 0f, null, false);
        }
    }

    /// <summary>
    /// Jumps straight to the end of an experience animation that is still running. It replays the
    /// end effects and grants the top-level reward, so closing the screen, opening the store or
    /// switching boards during the animation keeps that reward.
    /// </summary>
    private void StopPlayRiderExpChange()
    {
        // Does nothing when no animation is running, so every caller can use it freely.
        if (isPlayExpChange)
        {
            StopCoroutine("PlayExpExchangeAnim");
            isPlayExpChange = false;
            MusicManager.instance.PlayRspReward();
            PlayLevelupParticle();
            updateAttribute();
            updateExpAndRation();
            GiveMaxLevelReward();
        }
    }

    private void PlayLevelupParticle()
    {
        GameObject levelup = (GameObject)Instantiate(levelUpParticle);

        Vector3 oldLevelUpScale = levelup.transform.localScale;

        // Only the x axis is stretched, by 1.5 times the prefab's scale.
        levelup.transform.localScale = new Vector3(oldLevelUpScale.x * 1.5f, oldLevelUpScale.y, oldLevelUpScale.z);

        // Placed relative to this panel's world position, not the board model's.
        levelup.transform.position = transform.position + new Vector3(0f, -0.254f, -0.5f);
    }

    public void OnClickEvolve()
    {
        if (isPlayExpChange)
            return;
        GameSrvCtl.DoSuperViseBtn(SuperVisor.RiderEvolveBtn);
        RiderResult ret = RiderManager.getInstance().DoEvolveRider(-1);
        if (RiderResult.Success == ret)
        {
            MusicManager.instance.PlayUpgradePet();
            StartSceneCtrl startScene = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
            // Only a missing StartSceneCtrl component is guarded; the scene refresh uses the role
            // id stored by Show.
            if (null != startScene)
            {
                startScene.UpdateBoatAndRoles(nRolesID);
            }
            updateAttribute();
        }
        else if (RiderResult.LackDiamond == ret)
        {
            RiderVO instance = RiderManager.getInstance().getRiderVO(-1);          
            LogSender.SaveIntentPayInfo(PayReason.UP, ItemID.RIDER_ID_MIN + instance.getRiderID(), instance.getCommonLevel(), 1, PayPos.RIDERUI, "Evolve-Rider");
            Debug.Log("-----rider level = " + instance.getCommonLevel());
            // On a successful payment PayEvolveResult reruns the evolve handler.
            PaymentManager.instance.StartBuyItem(-1, 1, 70, PayEvolveResult);
        }
    }
    private void PayEvolveResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
            OnClickEvolve();
        }
    }

    //点击查找上一个骑板
    public void OnClickPrev()
    {
        // The animation is finished before the focus changes, so its end refresh applies to the
        // board that was upgraded.
        StopPlayRiderExpChange();
        RiderManager.getInstance().PrevSetRiderID();
        updateRider();
        updateAttribute();
        updateExpAndRation();
    }
    //查找下一个骑板
    public void OnClickNext()
    {
        StopPlayRiderExpChange();
        RiderManager.getInstance().NextSetRiderID();
        updateRider();
        updateAttribute();
        updateExpAndRation();
    }
    void Update()
    {
        // Input is handled only while this panel is the top one, so keys and swipes do nothing
        // under the store.
        if (UIManager.instance.GetTopPanel() != this.gameObject)
            return;
        if (Input.GetKeyDown(KeyCode.A))
        {
            OnClickPrev();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            OnClickNext();
        }


        int touchCount = Input.touchCount;
        // Lifting all fingers clears the swipe state and re-arms detection after a swipe has
        // fired.
        if (touchCount == 0)
        {
            mouse = Vector2.zero;
            active = true;
            startTouch = false;
        }
        if (touchCount == 1 && active)
        {
            Touch t = Input.GetTouch(0);
            // A touch must be seen in its Began phase; a finger already down when the panel became
            // top is ignored until released.
            if (!startTouch)
            {
                if (t.phase == TouchPhase.Began)
                {
                    startTouch = true;
                }else
                {
                    startTouch = false;
                    return;
                }
            }
                
            // Vector2.zero also means that no start point has been recorded, so the first frame of
            // a touch only stores its position.
            if (mouse != Vector2.zero)
            {
                Vector2 newPos = t.position;
                // The dot with the up axis is the cosine from vertical; keeping it inside ±0.6
                // accepts moves within about 37 degrees of horizontal.
                float dot = Vector2.Dot(mouseUp, (newPos - mouse).normalized);
                if (dot > -angleValue && dot < angleValue)
                {
                    // A drag of 20 pixels or more to the left selects the next board, and one to
                    // the right selects the previous. Clearing active limits each touch to one
                    // swipe.
                    if (mouse.x - newPos.x >= length)
                    {
                        Debug.Log("left!!!!!" + (mouse.x - newPos.x));
                        OnClickNext();
                        active = false;
                    }
                    else if (newPos.x - mouse.x >= length)
                    {
                        Debug.Log("right!!!!!" + (newPos.x - mouse.x));
                        OnClickPrev();
                        active = false;
                    }
                }
            }
            else
            {

                mouse = t.position;
            }
        }
    }

    /// <summary>
    /// Start position of the current touch; a later frame compares against it.
    /// </summary>
    private Vector2 mouse = Vector2.zero;
    private Vector2 mouseUp = Vector2.up;                  //若要检测左滑右滑,单击就改成left和right
    private float angleValue = 0.6f;
    /// <summary>
    /// Minimum horizontal travel in screen pixels for a swipe.
    /// </summary>
    private float length = 20f;
    private bool active = true;
    private bool startTouch = false;
}
