/*
 * Runs a card-flip reward panel. Each time the panel is enabled, ResetData splits the shared card
 * table into three pools: a weighted pick pool, a chase-reward pool and a toy-card pool.
 * ShowTurnCardPanel may then play a treasure-box opening that grants a small reward before the
 * player flips. Flipping one card draws a weighted reward in initPickCardData, initLeftCardData
 * fills the other faces, and TurnLeftCard reveals them; those faces can be claimed through
 * OnClickGetAll, free once per save and afterwards for diamonds or a payment. Progress flags and a
 * run counter persist through MsgSaveManager, and the decrease field keeps non-VIP players from
 * the last card.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cross;
using GameDefine;
/// <summary>
/// A single panel component; its public callbacks are reached from outside, since nothing in this
/// class calls the play*, Show*Message or OnClick* methods.
/// </summary>
public class TurnCard:MonoBehaviour
{
    public const string Name = "TurnCardPanel";
    /// <summary>
    /// Diamonds charged for a paid get-all, both on the direct path in OnClickGetAll and after a
    /// successful payment in rspPayMoney.
    /// </summary>
    private const int GETALL_COST = 20;
    /// <summary>
    /// Number of card slots initLeftCardData walks, so ArrCardItemObj must hold at least six
    /// objects.
    /// </summary>
    private const int CARD_SIZE_6 = 6;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static TurnCard instance;

    /// <summary>
    /// Item id to face sprite name; initPickCardData and initLeftCardData index it directly, so an
    /// item id in the pick pool with no key here throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, string> ItemSpriteName = new Dictionary<int, string>
    {
        //Sprite的预设名称
        {2,"ph_dajiang"},		//碎片，如果该物品在item.xml表配了，可写入物品名称
        {1,"zs_1zuanshi"},		//钻石
        {20,"yx_xitieshi"},		//磁铁
        {3,"yx_hudun"},			//护盾

        {71,"cw_siliao1"},		//甜甜圈
        {72,"cw_siliao2"},		//麦脆饼
        {73,"cw_siliao3"},		//海王星
        {74,"cw_siliao4"},		//三色糕
        {75,"cw_siliao5"},		//冰淇淋	
		
		{201,"sp_kapian1"},		//卡片1
        {202,"sp_kapian2"},		//卡片2
        {203,"sp_kapian3"},		//卡片3
        {204,"sp_kapian4"},		//卡片4
    };

    /// <summary>
    /// Item id to display name for the reward messages, indexed the same way as ItemSpriteName, so
    /// both tables need the same keys.
    /// </summary>
    public Dictionary<int, string> ItemNames = new Dictionary<int, string>
    {
        //物品的名称
        {2,"金币"},		//碎片，如果该物品在item.xml表配了，可写入物品名称
        {1,"钻石"},		//钻石
        {20,"磁铁"},		//磁铁
        {3,"护盾"},		//护盾

        {71,"甜甜圈"},	// 1
        {72,"麦脆饼"},	// 2
        {73,"海王星"},	// 3
        {74,"三色糕"},	// 4
        {75,"冰淇淋"},	// 5 
		
		{201,"大头卡片1"},	//卡片1
        {202,"大头卡片2"},	//卡片2
        {203,"大头卡片3"},	//卡片3
        {204,"大头卡片4"}	//卡片4
    };

    public delegate void TurnCardCallBack();
    public UISprite TitleIcon;		//title Icon
    public UILabel TitleText;		//title Label
    public GameObject rewardTitle;	//标题Title
    public GameObject DialogRwdOne;	/// 选择1个 获得的奖励面板
    public GameObject DialogRwdAll;	/// 购买全部 获得的奖励面板
    /// <summary>
    /// Ordered card objects whose positions match nIndex and nFocusPos; the last one is the only
    /// card lit in ResetData and is left unflipped for non-VIP players.
    /// </summary>
    public List<GameObject> ArrCardItemObj;	//卡牌的物体list
    public GameObject need;			/// <need game objects为VIP显示
    public GameObject getAllButton;	/// <一键领取的按钮
    public GameObject hitFinger;	//手指
    public GameObject lockGO;		//锁

    /// <summary>
    /// After ResetData this is the same list object as DataController.lucyCards, not a copy.
    /// </summary>
    public List<CardItem> cards = new List<CardItem>();
    public float waitTime = 0.3f;			//等待时间一般的牌
    public float waitTimeOne;		//vip一次获取翻牌等待时间
    public float waitTimeTwo;		//vip二次获取翻牌等待时间
    [HideInInspector]
    public int decrease;
    [HideInInspector]
    public bool leftCardTurned = false;
    private int vipLevel = 0;
    [HideInInspector]
    public bool isVip = false;
    private string getAllMessage;
    [HideInInspector]
    public string getItemMessage;
    [HideInInspector]
    public bool isTurned = false;				//是否已经翻了
    [HideInInspector]
    public int TurnedCard = 0;
    /// <summary>
    /// Position in ArrCardItemBaseVO, not the entry's index field; initLeftCardData leaves this
    /// entry out of the left pool.
    /// </summary>
    private int PickedIndex = 0;
    /// <summary>
    /// Entries with index 100–149, scanned in order by SetSmallRewardVO, which treats each rate as
    /// an upper threshold for its draw.
    /// </summary>
    private List<CardItem> ArrChaseRewardVO = new List<CardItem>();
    /// <summary>
    /// Entries with index 150–199 and a nonzero rate; SetSmallRewardVO compares their itemId with
    /// the saved run counter rather than using it as an item.
    /// </summary>
    private List<CardItem> ArrChaseToyCardVO = new List<CardItem>();
    private List<CardItem> ArrCardItemBaseVO = new List<CardItem>();			//存储按钮VO
    private List<CardItem> ArrCardItemLeftVO = new List<CardItem>();			//存储剩余可选择VO
    private List<CardItem> ArrCardItemShowVO = new List<CardItem>();			//存储展示卡牌VO.只保存选择后的按钮
    /// <summary>
    /// One key per rate point mapping to a base entry's index field, built in ResetData and read by
    /// initPickCardData.
    /// </summary>
    private Dictionary<int, int> ratePoint = new Dictionary<int, int>();
    private int getNumber = 0;				//选择的物品获取到的数量；
    private int pickItemId = 0;				//选择的物品的id；

    private Item smallRwdCommVO = null;		//小商城开始异形节点商城随机到的与赛道道具(非卡片)
    private int smallRwdCommNum = 0;
    private Item smallRwdCardVO = null;		//小商城开始异形节点商城随机到的与赛道道具(卡片)
    /// <summary>
    /// Stays -1 until a toy-card draw in SetSmallRewardVO assigns it.
    /// </summary>
    private int smallRwdCardNUm = -1;

    private GameObject boxAnim;				// 开宝箱动画对象
    public GameObject baoxiangPrefab;		// 开宝箱预设物体
    public GameObject baoxiangSprite;		// 开宝箱光线预设物体
    public GameObject baoxiangCntr;			// 开宝箱父物体
    public AnimationClip baoxiangAnim;		// 开宝箱动画
    public Vector3 playerPositionInScreen;	// 屏幕位置
    public TweenPosition PlayBoxPos;		// 宝箱MOVE
    public TweenScale PlayBoxScale;			// 宝箱缩放
    public TweenPosition PlayCard2Pos;		// 礼品2MOVE
    public TweenPosition PlayComm2Pos;		// 礼品2MOVE
    public TweenPosition PlayCard1Pos;		// 礼品1MOVE
    public TweenPosition PlayComm1Pos;		// 礼品1MOVE
    public TweenPosition PlayLayerPos;		// 礼品2MOVE
    public TweenScale PlayCard2Scale;		// 礼品缩放 
    public TweenScale PlayCard1Scale;		// 礼品缩放 
    public TweenScale PlayLayerScale;		// 礼品缩放 
    public GameObject lightAnim;			//特效动画物体PREFAB
    public GameObject LayerLight;			//特效位置物体
    public GameObject LayerOpenBox;		// 宝箱层物体
    public GameObject LabelTipMsg;			// 提示文本物体
    public UISprite SpriteCard2;			// 礼品1图片
    public UISprite SpriteCard1;			// 礼品2图片
    public UISprite SpriteComm2;			// 礼品1图片
    public UISprite SpriteComm1;			// 礼品2图片
    public UILabel LabelCard2;				// 礼品1文字
    public UILabel LabelCard1;				// 礼品2文字
    public UILabel LabelComm2;				// 礼品1文字
    public UILabel LabelComm1;				// 礼品2文字
    /// <summary>
    /// While true, OnClickClose refuses to close; cleared by playEndToUnlock, or at once in
    /// ShowOpenBox when there is no small reward.
    /// </summary>
    private bool isPlayingOpenBoxAnim = false;// 是否在播放打开宝箱动画
    /// <summary>
    /// Nulled by ResetData on every enable.
    /// </summary>
    private TurnCardCallBack callBack;		// 翻牌的回调函数

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Runs on every enable, so pools, flags and the callback from an earlier opening never carry
    /// over.
    /// </summary>
    public void OnEnable()
    {
        ResetData();
    }
    /// <summary>
    /// ResetData runs on enable, clears the pools SetSmallRewardVO reads and nulls callBack, so
    /// this must be called after the panel is enabled.
    /// </summary>
    public void ShowTurnCardPanel(ShowTurnCardType stype, TurnCardCallBack callback = null, int bChaseRunTag = 0)
    {
		// The saved run counter grows by one per call and stops at 1000; SetSmallRewardVO matches
		// it against toy-card entries.
		if( MsgSaveManager.getInt(MsgSaveTag.nChaseRunTurnCardNum) < 1000)
		{
			MsgSaveManager.save(MsgSaveTag.nChaseRunTurnCardNum, MsgSaveManager.getInt(MsgSaveTag.nChaseRunTurnCardNum) + 1);
		}

        callBack = callback;
        // All three types share the same icon; only the login type has a different title text.
        switch(stype)
        {
            case ShowTurnCardType.common:
                {
                    TitleIcon.spriteName = "jl_biaoti";
                    TitleText.text = "获得奖励"; break;
                }
            case ShowTurnCardType.Login:
                {
                    TitleIcon.spriteName = "jl_biaoti";
                    TitleText.text = "登录奖励"; break;
                }
            case ShowTurnCardType.victory:
                {
                    TitleIcon.spriteName = "jl_biaoti";
                    TitleText.text = "获得奖励"; break;
                }
        }

        // Only a tag of exactly 1 runs the box sequence; any other value hides the box layer and
        // card sprites.
        if (1 == bChaseRunTag)
        {
            SetSmallRewardVO();				// 设置小奖励VO数据
            ShowOpenBox();					// 显示奖励层：宝箱，宝箱碎了，然后宝箱内容往上
        }
        else
        {
            LayerOpenBox.gameObject.SetActive(false);
            SpriteCard1.gameObject.SetActive(false);
            SpriteCard2.gameObject.SetActive(false);
        }
    }

    //根据奖励VO表和几率值表，得到宝箱中的内容VO
    private void SetSmallRewardVO()
    {
        int nRandom = 0;
        smallRwdCommVO = null;
        // The integer Random.Range excludes its upper bound, so the draw is 1–99 and the first
        // entry whose rate exceeds it wins. With rates 40, 80 and 100, a draw of 55 picks the
        // second entry; if no rate exceeds the draw, there is no common reward. An item id of 0
        // also means no reward, though its number is still copied.
        nRandom = UnityEngine.Random.Range( 1, 100 );
        for (int index = 0; index < ArrChaseRewardVO.Count; ++index)
        {
            if (nRandom < ArrChaseRewardVO[index].rate)
            {
                smallRwdCommVO = ItemManager.instance.GetItem(ArrChaseRewardVO[index].itemId);
                if (0 == smallRwdCommVO.itemId)
                {
                    smallRwdCommVO = null;
                }
                smallRwdCommNum = ArrChaseRewardVO[index].number;
                break;
            }
        }

        //2.玩家跑到当前卡片显示的次数
        int nToyCardType = 0;									//菜单id
        int nCardRunTimes = MsgSaveManager.getInt(MsgSaveTag.nChaseRunTurnCardNum);	//已跑次数
        // A draw of 0–99 against thresholds 25, 50 and 75 gives chances of 26, 25, 25 and 24
        // percent for types 0–3, which later become item ids 201–204.
        nRandom = UnityEngine.Random.Range(0, 100);
        if (nRandom <= 25)
        {
            nToyCardType = 0;
        }
        else if (nRandom <= 50)
        {
            nToyCardType = 1;
        }
        else if (nRandom <= 75)
        {
            nToyCardType = 2;
        }
        else 
        {
            nToyCardType = 3;
        }

        smallRwdCardVO = null;
        // A fresh 0–99 draw. Before the last entry, the first entry whose itemId equals the run
        // counter decides and ends the loop. For example, with a run counter of 3 and a matching
        // entry of rate 40, a draw of 30 awards that entry's number and a draw of 60 sets the type
        // to -1, meaning no card.
        nRandom = UnityEngine.Random.Range( 0,100 );
        for (int index = 0; index < ArrChaseToyCardVO.Count; ++index)
        {
            if (index < ArrChaseToyCardVO.Count - 1)
            {
                if (ArrChaseToyCardVO[index].itemId == nCardRunTimes)
                {
                    if (nRandom <= ArrChaseToyCardVO[index].rate)
                    {
                        smallRwdCardNUm = ArrChaseToyCardVO[index].number;
                    }
                    else
                    {
                        nToyCardType = -1;
                    }
                    break;
                }
            }
            else
            {
                // The last entry is reached only when no earlier entry matched the run counter, so
                // its rate acts as the fallback chance for every other run count.
                if (nRandom <= ArrChaseToyCardVO[index].rate)
                {
                    smallRwdCardNUm = ArrChaseToyCardVO[index].number;
                }
                else
                {
                    nToyCardType = -1;
                }
            }
        }
        if (-1 != nToyCardType)
        { 
            // The type offsets from 201, so types 0–3 map onto the four card ids in
            // ItemSpriteName.
            smallRwdCardVO = ItemManager.instance.GetItem(201 + nToyCardType);
            //  玩家最大拥有量是28张卡
            if (smallRwdCardVO.Count >= 28)
                smallRwdCardVO = null;//有28张的话，就改成null
        }
    }

    /// <summary>
    /// Applies fixed sizes that override MakePixelPerfect, so callers run it afterwards; cards
    /// 201–204 get 150x157, magnet and shield 120x130, item 2 120x118, and everything else 130x152.
    /// </summary>
    private void resizeSprite(ref UISprite sprite, Item item)
    {
        if (item.itemId >= 201 && item.itemId <= 204)
        {
            sprite.width = 150;
            sprite.height = 157;
        }
        else if (item.itemId == 20 || item.itemId == 3)
        {
            sprite.width = 120;
            sprite.height = 130;
        }
        else if (item.itemId == 2)
        {
            sprite.width = 120;
            sprite.height = 118;
        }
        else
        {
            sprite.width = 130;
            sprite.height = 152;
        }
    }
    //开始时的显示奖励层
    private void ShowOpenBox()
    {
        isPlayingOpenBoxAnim = true;
        hitFinger.SetActive(false);
        // Chooses the sprite pair by which rewards exist; only the common reward is credited to
        // ItemManager here, while the card reward goes into the card row through initLeftCardData.
        if (null != smallRwdCardVO && null != smallRwdCommVO)
        {
            SpriteCard2.spriteName = smallRwdCardVO.spriteName;
            LabelCard2.text = "x" + smallRwdCardNUm;
            SpriteComm2.spriteName = smallRwdCommVO.spriteName;
            LabelComm2.text = "x" + smallRwdCommNum;
            SpriteCard2.MakePixelPerfect();
            SpriteComm2.MakePixelPerfect();
            resizeSprite(ref SpriteCard2, smallRwdCardVO);
            resizeSprite(ref SpriteComm2, smallRwdCommVO);
            // 商城通知得到物品
            ItemManager.instance.AddItem(smallRwdCommVO.itemId, smallRwdCommNum);
        }
        else if (null != smallRwdCardVO)
        {
            SpriteCard1.spriteName = smallRwdCardVO.spriteName;
            LabelCard1.text = "x" + smallRwdCardNUm;
            SpriteCard1.MakePixelPerfect();
            resizeSprite(ref SpriteCard1, smallRwdCardVO);
        }
        else if (null != smallRwdCommVO)
        {
            SpriteComm1.spriteName = smallRwdCommVO.spriteName;
            LabelComm1.text = "x" + smallRwdCommNum;
            SpriteComm1.MakePixelPerfect();
            resizeSprite(ref SpriteComm1, smallRwdCommVO);
            // 商城通知得到物品
            ItemManager.instance.AddItem(smallRwdCommVO.itemId, smallRwdCommNum);
        }
        else
        {
            // With no reward at all, nothing will call playEndToUnlock, so the flag is cleared and
            // the layer hidden here directly.
            isPlayingOpenBoxAnim = false;
            hitFinger.SetActive(0 == MsgSaveManager.getInt(MsgSaveTag.bTurnedCard));
            LayerOpenBox.gameObject.SetActive(false);
            SpriteCard1.gameObject.SetActive(false);
            SpriteCard2.gameObject.SetActive(false);
            return;
        }
        // The layer is shown with every reward sprite hidden; playSmallRewardMove and
        // playSmallRewardComm2 reveal them later in the sequence.
        LayerOpenBox.gameObject.SetActive(true);
        LabelTipMsg.gameObject.SetActive(false);
        SpriteCard1.gameObject.SetActive(false);
        SpriteCard2.gameObject.SetActive(false);
        SpriteComm1.gameObject.SetActive(false);
        SpriteComm2.gameObject.SetActive(false);
        // Rewinds the tweens so they replay on later openings; PlayLayerScale is not rewound here.
        PlayBoxPos.ResetToBeginning();
        PlayBoxScale.ResetToBeginning();
        PlayCard2Pos.ResetToBeginning();
        PlayComm2Pos.ResetToBeginning();
        PlayCard1Pos.ResetToBeginning();
        PlayComm1Pos.ResetToBeginning();
        PlayLayerPos.ResetToBeginning();
        PlayCard2Scale.ResetToBeginning();
        PlayCard1Scale.ResetToBeginning();
        // Horizontal centre and two fifths of the screen height in pixels; playStarParticle reads
        // it.
        playerPositionInScreen = new Vector3(Screen.width / 2.0f, Screen.height * 2.0f / 5.0f, 0);
        playBoxOpenAnim();
        playStarParticle();

        // playBoxOpen uses boxAnim, so playBoxOpenAnim must have created it before this start.
        StartCoroutine("playBoxOpen");
    }

    private void playBoxOpenAnim()
    {
        // Destroys any box left from an earlier opening before making a new one.
        if (boxAnim)
            Destroy(boxAnim);
        boxAnim = Instantiate(baoxiangPrefab) as GameObject;
        boxAnim.transform.parent = baoxiangCntr.transform;
        boxAnim.transform.localPosition = Vector3.zero;
        boxAnim.transform.localRotation = Quaternion.identity;
        boxAnim.transform.localScale = Vector3.one;

        // Grows the new box from scale 1 to 1.5 over half a second.
        TweenScale.Begin(boxAnim, 0.5f, Vector3.one * 1.5f);

        // Every renderer under the box is moved to the UI layer so that it draws with the
        // interface.
        Renderer[] rr = boxAnim.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rr)
        {
            r.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }
    //宝箱光线的移动
    public void playStarParticle()
    {
        Vector3 pos = playerPositionInScreen;
        // Converts the pixel position into an offset from the screen centre and raises it by 200;
        // on a 1280x720 screen, (640, 288) becomes (0, 128).
        pos = new Vector3(pos.x - Screen.width * .5f, pos.y - Screen.height * .5f + 200f, 0);

        GameObject starObj = null;
        starObj = (GameObject)(GameObject.Instantiate(baoxiangSprite));

        // Parenting to the panel makes the local position above an offset in panel space.
        starObj.transform.parent = transform;
        starObj.transform.localPosition = pos;
        starObj.transform.localScale = Vector3.one * 2.0f;
    }
    //开启宝箱的协同程序
    private IEnumerator playBoxOpen()
    {
        // The clip must exist on the box's legacy Animation component under this name.
        boxAnim.animation.Play(baoxiangAnim.name);

        // After one second the box tweens start and the box is shrunk to zero scale, so the clip
        // is seen only once.
        yield return new WaitForSeconds(1.0f);
        StartCoroutine("playBoxMove");
        // 只播放一次动画
        boxAnim.transform.localScale = Vector3.zero;
    }

    public void playBoxMove()
    {
        PlayBoxScale.Play();
        PlayBoxPos.Play();
    }

    /// <summary>
    /// With both rewards, the card sprite moves first and the common one follows in
    /// playSmallRewardComm2; with one reward, only its single sprite is shown.
    /// </summary>
    public void playSmallRewardMove()
    {
        LabelTipMsg.gameObject.SetActive(true);
        if (null != smallRwdCardVO && null != smallRwdCommVO)
        {
            // 专属奖励放在前面
            SpriteCard2.gameObject.SetActive(true);
            PlayCard2Pos.Play();
        }
        else if (null != smallRwdCardVO)
        {
            SpriteCard1.gameObject.SetActive(true);
            PlayCard1Pos.Play();
        }
        else if (null != smallRwdCommVO)
        {
            SpriteComm1.gameObject.SetActive(true);
            PlayComm1Pos.Play();
        }
    }

    public void playSmallRewardComm2()
    {
        SpriteComm2.gameObject.SetActive(true);
        PlayComm2Pos.Play();
    }

    public void playSmallRewardLayerMove()
    {
        StartCoroutine("waitForPlaySmallRewardLayerMoveFinish");
    }
    //等待礼包内容移动结束
    private IEnumerator waitForPlaySmallRewardLayerMoveFinish()
    {
        // Waits 0.8 × 2.5 = 2 seconds before the whole reward layer moves.
        yield return new WaitForSeconds(0.8f * 2.5f);

        PlayLayerPos.Play();
    }
    //动画缩放至结束
    //回调
    public void playSmallRewardLayerEnd()
    {
        // A card reward ends with a one-second particle burst under LayerLight and a shrink tween
        // that matches the one-card or two-reward layout; without a card, the panel unlocks at
        // once.
        if (null != smallRwdCardVO)
        {
            GameObject L = Instantiate(lightAnim) as GameObject;
            ParticleSystem ps = L.GetComponent<ParticleSystem>();
            //因为卡片尺寸是 150 155 而特效是183 所以要调整，变小
            ps.startSize = 1.0f;
            ps.startLifetime = 1.0f;

            L.transform.parent = LayerLight.transform;
            L.transform.localPosition = Vector3.zero;
            if (null != smallRwdCommVO)
            {
                PlayCard2Scale.Play();//播放两张卡片的缩小
            }
            else//一张
            {
                PlayCard1Scale.Play();
            }        
        }
        else
        {
            playEndToUnlock();
        }
    }

    //回调
    public void playEndToUnlock()
    {
        // Brings back the pointing hint only if the player has never flipped, releases the close
        // guard and removes the box.
        hitFinger.SetActive(0 == MsgSaveManager.getInt(MsgSaveTag.bTurnedCard));
        isPlayingOpenBoxAnim = false;
        Destroy(boxAnim);
    }

    /// <summary>
    /// Draws 0–99 and maps the draw through ratePoint to a base entry's index field; with base
    /// rates 30, 50 and 20, a draw of 42 lands on the second entry. The flipped card's back and the
    /// one-reward dialog are then filled, and the pick is stored for the later credit calls.
    /// </summary>
    public void initPickCardData(int nIndex)
    {
        // The lock stays up until WaitShow or TurnLeftCard hides it, and OnClickClose refuses to
        // close while it is active.
        lockGO.SetActive(true);
        // The first flip is saved so the hint finger never returns in later openings.
        if (0 == MsgSaveManager.getInt(MsgSaveTag.bTurnedCard))
        {
            MsgSaveManager.save(MsgSaveTag.bTurnedCard, 1);
            hitFinger.SetActive(false);
        }

        //随机抽取卡牌,翻对应的值
        int rateRd = UnityEngine.Random.Range(0, 100);
        // The lookup throws when the draw is at or above the sum of the base rates, because no key
        // exists there.
        int rateKey = ratePoint[rateRd];

        UILabel labelCount = ArrCardItemObj[nIndex].transform.Find("back/Label").GetComponent<UILabel>();
        UISprite spriteCount = ArrCardItemObj[nIndex].transform.Find("back/Sprite").GetComponent<UISprite>();
		UILabel labelCount1 = DialogRwdOne.transform.Find("CountLabel").GetComponent<UILabel>();
		UISprite spriteCount1 = DialogRwdOne.transform.Find("RewardSprite").GetComponent<UISprite>();
		ArrCardItemObj[nIndex].GetComponent<TurnCardItem>().SetEffectLight(true);
        // Matches on the index field rather than list position; if no entry matches, nothing is
        // filled and the pick fields keep their earlier values.
        for (int i = 0; i < ArrCardItemBaseVO.Count; i++)
        {
            if (ArrCardItemBaseVO[i].index == rateKey)
            {
                labelCount.text = ArrCardItemBaseVO[i].number + "";
                spriteCount.spriteName = ItemSpriteName[ArrCardItemBaseVO[i].itemId];
                spriteCount.MakePixelPerfect();
                //体力道具比较高大，砸在代码里面手动更改尺寸
                if (ArrCardItemBaseVO[i].itemId == 20 || ArrCardItemBaseVO[i].itemId == 3)
                {
                    spriteCount.width = 120;
                    spriteCount.height = 130;
                }
                else if (ArrCardItemBaseVO[i].itemId == 2)
                {
                    spriteCount.width = 146;
                    spriteCount.height = 104;
                }

                getNumber = ArrCardItemBaseVO[i].number;
                // Stores the list position, which initLeftCardData uses to skip this entry.
                PickedIndex = i;
                pickItemId = ArrCardItemBaseVO[i].itemId;
                getItemMessage = "恭喜您获得：\n" + ItemNames[ArrCardItemBaseVO[i].itemId] + " x" + ArrCardItemBaseVO[i].number;
				labelCount1.text = ArrCardItemBaseVO[i].number + "";
				spriteCount1.spriteName = ItemSpriteName[ArrCardItemBaseVO[i].itemId];
				// The dialog uses its own sizes, separate from the card face; item 75 has its own
				// size and unlisted ids fall to the default.
				switch(ArrCardItemBaseVO[i].itemId)
				{
				case 2:
					spriteCount1.width = 166;
					spriteCount1.height = 110;
					break;
				case 75:
					spriteCount1.width = 124;
					spriteCount1.height = 130;
					break;
				case 3:
				case 20:
					spriteCount1.width = 118;
					spriteCount1.height = 120;
					break;
				default:
					spriteCount1.width = 132;
					spriteCount1.height = 146;
					break;
				}
                return;
            }
        }
    }

    /// <summary>
    /// Builds the left pool without the picked entry and fills the five slots other than the
    /// flipped one. Each non-forced slot draws from and removes one pool entry, so the pool needs
    /// five entries, or four when a card slot is forced.
    /// </summary>
    public void initLeftCardData(int nFocusPos)
    {
        ArrCardItemLeftVO.Clear();
        for (int i = 0; i < ArrCardItemBaseVO.Count; i++)
        {
            if (i != PickedIndex)
            {
                ArrCardItemLeftVO.Add(ArrCardItemBaseVO[i]);
            }
        }
        //确定卡片展示的道具
        int nCardForce = -1;
        if (null != smallRwdCardVO)
        {
            // The forced card slot is drawn from 0–3 and redrawn until it differs from the flipped
            // slot, so it never lands on slots 4 or 5.
            nCardForce = UnityEngine.Random.Range(0, 4);
            while (nCardForce == nFocusPos)
            {
                nCardForce = UnityEngine.Random.Range(0, 4);
            }
        }

        ArrCardItemShowVO.Clear();
        // ArrCardItemShowVO is filled in slot order with the flipped slot skipped, so it ends with
        // five entries and index 4 holds the last shown slot.
        for (int j = 0; j < CARD_SIZE_6; ++j )
        {
            if (j != nFocusPos)
            {
                UILabel labelCount = ArrCardItemObj[j].transform.Find("back/Label").GetComponent<UILabel>();
                UISprite spriteCount = ArrCardItemObj[j].transform.Find("back/Sprite").GetComponent<UISprite>();

                if (-1 != nCardForce && j == nCardForce)
                {
                    // A made-up entry for the small card reward with index 0 and rate 100; it
                    // never comes from the card table.
                    CardItem card_item = new CardItem();
                    card_item.index = 0;
                    card_item.itemId = smallRwdCardVO.itemId;
                    card_item.number = smallRwdCardNUm;
                    card_item.rate = 100;

                    ArrCardItemShowVO.Add(card_item);
                    labelCount.text = smallRwdCardNUm + "";
                    spriteCount.spriteName = smallRwdCardVO.spriteName;
                    spriteCount.MakePixelPerfect();
                    // Drops the face 5 units and sets a fixed 165x170 size after MakePixelPerfect,
                    // just for the card reward.
                    spriteCount.transform.localPosition = new Vector3(spriteCount.transform.localPosition.x, spriteCount.transform.localPosition.y - 5.0f, spriteCount.transform.localPosition.z);
                    spriteCount.width = 165;
                    spriteCount.height = 170;
                }
                else
                {
                    // Any entry still left may be drawn; it is removed once shown.
                    int forcePoint = UnityEngine.Random.Range(0, ArrCardItemLeftVO.Count);
                    ArrCardItemShowVO.Add(ArrCardItemLeftVO[forcePoint]);
                    labelCount.text = ArrCardItemLeftVO[forcePoint].number + "";
                    spriteCount.spriteName = ItemSpriteName[ArrCardItemLeftVO[forcePoint].itemId];
                    spriteCount.MakePixelPerfect();
                    //体力道具比较高大，砸在代码里面手动更改尺寸
                    if (ArrCardItemLeftVO[forcePoint].itemId == 20 || ArrCardItemLeftVO[forcePoint].itemId == 3)
                    {
                        spriteCount.width = 120;
                        spriteCount.height = 130;
                    }
                    else if (ArrCardItemLeftVO[forcePoint].itemId == 2)
                    {
                        spriteCount.width = 146;
                        spriteCount.height = 104;
                    }
                    ArrCardItemLeftVO.RemoveAt(forcePoint);
                }
            }
        }
    }

    //点X为关闭此面板
    void OnClose()
    {
        // Sends the close button through OnClickClose so both routes share the same guards.
        OnClickClose();
    }
    public void OnClickClose()
    {
        // Closing is refused while the box sequence plays, while the lock is shown, or while
        // either reward dialog is open.
        if (isPlayingOpenBoxAnim)
            return;
        if (lockGO.active || DialogRwdAll.active || DialogRwdOne.active)
            return;
        // Removes the flip rotations before hiding, then runs the caller's callback.
        DeleteCardTR();	//关闭，删除翻转组件
        UIManager.instance.HidePanel(Name);
        if (null != callBack)
        {
            callBack();
        }
    }

    /// <summary>
    /// The first use per save is free and sets bGetAllCardOnce. After that it charges GETALL_COST
    /// diamonds, or starts a payment that rspPayMoney completes.
    /// </summary>
    public void OnClickGetAll()
    {
        //以防止意外点击卡牌
        if (MsgSaveManager.getInt(MsgSaveTag.bGetAllCardOnce) == 0)
        {
            MsgSaveManager.save(MsgSaveTag.bGetAllCardOnce, 1);
            getAllMessage = "恭喜您获得：\n";
            // Credits all shown entries but the last decrease ones; with five entries, a non-VIP
            // player gets the first four and a VIP player gets all five.
            for (int i = 0; i < ArrCardItemShowVO.Count - decrease; i++)
            {
                ItemManager.instance.AddItem(ArrCardItemShowVO[i].itemId, ArrCardItemShowVO[i].number);
                getAllMessage = getAllMessage + ItemNames[ArrCardItemShowVO[i].itemId] + " x" + ArrCardItemShowVO[i].number + "\n";
            }
            UIManager.instance.showAlertTip(getAllMessage);
            getAllMessage = "";
            getAllButton.SetActive(false);
            need.SetActive(false);
        }
        else
        {
            // The button press is reported before the diamond check, so it is recorded even when a
            // payment follows.
            GameSrvCtl.DoSuperViseBtn(SuperVisor.TURN_CARD_BUY_ALL);
            // With enough diamonds the cost is taken and the rewards are granted immediately;
            // otherwise nothing is granted until the payment callback succeeds.
            if (ItemManager.instance.GetItem(ItemID.Diamond).Count >= GETALL_COST)
            {
                LogSender.SaveIntentPayInfo(PayReason.ITEM_CONSUME, 1, -1, 22, PayPos.SHOP_TURN_CARD, "turncard_diamond");
                ItemManager.instance.UseItem(ItemID.Diamond, GETALL_COST);
                getAllMessage = "恭喜您获得：\n";
                for (int i = 0; i < ArrCardItemShowVO.Count - decrease; i++)
                {
                    ItemManager.instance.AddItem(ArrCardItemShowVO[i].itemId, ArrCardItemShowVO[i].number);
                    getAllMessage = getAllMessage + ItemNames[ArrCardItemShowVO[i].itemId] + " x" + ArrCardItemShowVO[i].number + "\n";
                }
                UIManager.instance.showAlertTip(getAllMessage);
                getAllMessage = "";
                getAllButton.SetActive(false);
                need.SetActive(false);
            }
            else
            {
                LogSender.SaveIntentPayInfo(PayReason.ITEM_CONSUME, 1, -1, 22, PayPos.SHOP_TURN_CARD, "turnCard_lackofdiamond");
					PaymentManager.instance.StartBuyItem(-1, 1, 70, rspPayMoney);
            }
        }
        // All cards are lit whatever the outcome, including when a payment is still pending.
        for (int i = 0; i < ArrCardItemObj.Count; i++)
        {
            ArrCardItemObj[i].GetComponent<TurnCardItem>().SetEffectLight(true);
        }
    }

    /// <summary>
    /// Credits the picked reward, then reveals the remaining cards.
    /// </summary>
    public void OnClickRewardOneSure()
    {
        ItemManager.instance.AddItem(pickItemId, getNumber);
        DialogRwdOne.SetActive(false);
        TurnLeftCard();
    }

    /// <summary>
    /// Closes after the get-all dialog through the same steps as OnClickClose, but without its
    /// guards.
    /// </summary>
    public void OnClickRewardAllSure()
    {
        getAllButton.SetActive(false);
        need.SetActive(false);
        DialogRwdAll.SetActive(false);
        DeleteCardTR();
        UIManager.instance.HidePanel(Name);
        if (null != callBack)
        {
            callBack();
        }
    }

    public void OnClickToStore()
    {
        UIManager.instance.ShowPanel("StorePanel");
    }

    /// <summary>
    /// On success it charges GETALL_COST diamonds and credits the same entries as OnClickGetAll; on
    /// failure the panel is left as it was.
    /// </summary>
    void rspPayMoney(bool isPayOK, int cid, int num)
    {
        if (isPayOK)
        {
            MusicManager.instance.PlayRspReward();
            LogSender.SaveIntentPayInfo(PayReason.ITEM_CONSUME, 1, -1, 22, PayPos.SHOP_TURN_CARD, "turncard_diamond");
            ItemManager.instance.UseItem(ItemID.Diamond, GETALL_COST);
            getAllMessage = "恭喜您获得：\n";
            for (int i = 0; i < ArrCardItemShowVO.Count - decrease; i++)
            {
                ItemManager.instance.AddItem(ArrCardItemShowVO[i].itemId, ArrCardItemShowVO[i].number);
                getAllMessage = getAllMessage + ItemNames[ArrCardItemShowVO[i].itemId] + " x" + ArrCardItemShowVO[i].number + "\n";
            }
            UIManager.instance.showAlertTip(getAllMessage);
            getAllMessage = "";
            getAllButton.SetActive(false);
            need.SetActive(false);
            Debug.Log("success");
        }
    }

    /// <summary>
    /// Credits the picked reward and shows the message built in initPickCardData.
    /// </summary>
    public void ShowVipGetMessage()
    {
        ItemManager.instance.AddItem(pickItemId, getNumber);
        UIManager.instance.showAlertTip(getItemMessage);
    }

    /// <summary>
    /// Credits the entry at TurnedCard and removes it, so a later get-all cannot credit it again;
    /// entries after it shift down by one.
    /// </summary>
    public void ShowSecondGetMessage()
    {
        ItemManager.instance.AddItem(ArrCardItemShowVO[TurnedCard].itemId, ArrCardItemShowVO[TurnedCard].number);
        getItemMessage = "恭喜您获得：\n" + ItemNames[ArrCardItemShowVO[TurnedCard].itemId] + " x" + ArrCardItemShowVO[TurnedCard].number;
        UIManager.instance.showAlertTip(getItemMessage);
        ArrCardItemShowVO.RemoveAt(TurnedCard);
    }

    /// <summary>
    /// Credits the picked reward plus entry 4, appends entry 4 to the pick message, and removes it.
    /// Entry 4 exists only while all five entries are present.
    /// </summary>
    public void ShowCommonMessage()
    {
        ItemManager.instance.AddItem(pickItemId, getNumber);
        ItemManager.instance.AddItem(ArrCardItemShowVO[4].itemId, ArrCardItemShowVO[4].number);
        getItemMessage = getItemMessage + "\n" + ItemNames[ArrCardItemShowVO[4].itemId] + " x" + ArrCardItemShowVO[4].number;
        UIManager.instance.showAlertTip(getItemMessage);
        ArrCardItemShowVO.RemoveAt(4);
    }

    /// <summary>
    /// Like ShowCommonMessage but credits only entry 4, with a fresh message.
    /// </summary>
    public void ShowCommonToVipMessage()
    {
        getItemMessage = "";
        ItemManager.instance.AddItem(ArrCardItemShowVO[4].itemId, ArrCardItemShowVO[4].number);
        getItemMessage = "恭喜您获得：\n" + ItemNames[ArrCardItemShowVO[4].itemId] + " x" + ArrCardItemShowVO[4].number;
        UIManager.instance.showAlertTip(getItemMessage);
        ArrCardItemShowVO.RemoveAt(4);
    }

    //延时显示礼物框
    public void OnShowRewardFrame()
    {
        // Shows the one-reward dialog after waitTime seconds.
        StartCoroutine(WaitShow(waitTime));
    }

    IEnumerator WaitShow(float time)
    {
        // After the delay it opens the dialog and releases the lock set by initPickCardData.
        yield return new WaitForSeconds(time);
        DialogRwdOne.SetActive(true);
        if (lockGO.activeSelf)
            lockGO.SetActive(false);
    }

    /// <summary>
    /// Flips every card not yet turned, up to Count - decrease, so non-VIP players leave the last
    /// card face down.
    /// </summary>
    public void TurnLeftCard()
    {
        for (int i = 0; i < ArrCardItemObj.Count - decrease; i++)
        {
            if (ArrCardItemObj[i].GetComponent<TurnCardItem>().isTurned)
                continue;
            TweenRotation tw = ArrCardItemObj[i].transform.Find("front").GetComponent<TweenRotation>();
            TweenRotation rtw = ArrCardItemObj[i].transform.Find("back").GetComponent<TweenRotation>();
            if (rtw != null)
            {
                // Clears handlers first so repeated turns do not stack RevEnvetDelegete calls.
                rtw.onFinished.Clear();
                rtw.onFinished.Add(new EventDelegate(RevEnvetDelegete));
            } 
            if (tw != null)
                tw.PlayForward();
        }
        // Set as soon as the tweens start, not when they finish.
        isTurned = true;
        if (lockGO.activeSelf)
            lockGO.SetActive(false);
    }

    /// <summary>
    /// Runs as each back rotation finishes; repeated calls only set the same active states. The
    /// price marker appears only once the free get-all has been used.
    /// </summary>
    private void RevEnvetDelegete()
    {
        getAllButton.SetActive(true);
        if (MsgSaveManager.getInt(MsgSaveTag.bGetAllCardOnce) == 0)
        {
            need.SetActive(false);
        }
        else
        {
            need.SetActive(true);
        }
    }

    /// <summary>
    /// Calls DeleteTRotation on each card so the next opening does not reuse flip rotations.
    /// </summary>
    public void DeleteCardTR()
    {
        for (int i = 0; i < ArrCardItemObj.Count; i++)
        {
            ArrCardItemObj[i].GetComponent<TurnCardItem>().DeleteTRotation();
        }
    }

    //初始化数据
    public void ResetData()
    {
        // Only the last card starts with its effect light on.
        for (int i = 0; i < ArrCardItemObj.Count; i++)
        {
            ArrCardItemObj[i].GetComponent<TurnCardItem>().SetEffectLight(ArrCardItemObj.Count - 1 == i);
        }
        ArrCardItemBaseVO.Clear();
        ArrCardItemShowVO.Clear();
        ArrCardItemLeftVO.Clear();
        ArrChaseRewardVO.Clear();
        ArrChaseToyCardVO.Clear();
        ratePoint.Clear();
        isTurned = false;
        need.SetActive(false);
        getAllButton.SetActive(false);
        lockGO.SetActive(false);
        callBack = null;
        // Any VIP level above 0 counts as VIP and sets decrease to 0.
        vipLevel = VipManager.instance.getVipLevel();
        isVip = vipLevel > 0 ? true : false;
        decrease = isVip ? 0 : 1;
        hitFinger.SetActive(0 == MsgSaveManager.getInt(MsgSaveTag.bTurnedCard));
        if (MsgSaveManager.getInt(MsgSaveTag.bGetAllCardOnce) == 0)
        {
            // The button reads as free until bGetAllCardOnce is saved, then as a purchase.
            getAllButton.transform.Find("Label").GetComponent<UILabel>().text = "免费获取";
        }
        else
        {
            getAllButton.transform.Find("Label").GetComponent<UILabel>().text = "购买全部";
        }
        // Without a card table all pools stay empty, so a later initPickCardData lookup in
        // ratePoint fails.
        if (DataController.lucyCards != null)
        {
            cards = DataController.lucyCards;
            // Index below 100 goes to the pick pool, 100–149 to chase rewards and 150–199 to toy
            // cards; 200 and above is ignored, and zero-rate pick and toy entries are dropped.
            for (int i = 0; i < cards.Count; i++)
            {
                //将卡牌初始化到不同的List中
                //对应itemid的几率为0，则无需加入至ArrCardItemBaseVO
                if (cards[i].index < 100)
                {
                    if (cards[i].rate != 0)
                        ArrCardItemBaseVO.Add(cards[i]); 
                }
                //获取小宝箱的道具的VO
                else if( cards[i].index < 150)
                {
                    ArrChaseRewardVO.Add(cards[i]);
                }
                else if( cards[i].index < 200)
                {
                    if (cards[i].rate != 0)
                        ArrChaseToyCardVO.Add(cards[i]);
                }
            }
            // Gives each base entry a run of consecutive keys as long as its rate; rates 30, 50
            // and 20 give keys 0–29, 30–79 and 80–99, so the keys never repeat.
            int rateOffset = 0;
            for (int i = 0; i < ArrCardItemBaseVO.Count; i++)
            {
                for (int j = 0; j < ArrCardItemBaseVO[i].rate; j++)
                {
                    ratePoint.Add(j + rateOffset, ArrCardItemBaseVO[i].index);
                }
                rateOffset = rateOffset + ArrCardItemBaseVO[i].rate;
            }
        }
    }
}
