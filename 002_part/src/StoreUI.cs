/*
 * Runs a paged store panel. Awake parses the item list once, and OnEnable resets to the first page
 * and counts pages. UpdateGoods fills up to six slot objects from the current page, hides the rest
 * and toggles the arrows. Pages turn by the arrow buttons, by the A and D keys, or by a horizontal
 * one-finger swipe, but only while this panel is on top. A buy click finds the slot by name and
 * starts a payment from the fixed goods and price arrays at that store position. Closing
 * re-enables pet animation and button breathing on the other panels if they exist, then hides the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using ItemManger;
using PayType;

/// <summary>
/// 商店的UI
/// </summary>
public class StoreUI : MonoBehaviour
{
    #region 参数
    /// <summary>
    /// vecGoodsID and vecGoodsPrice are parallel arrays read at the same index (page * PAGE_SIZE +
    /// slot) in OnClickBtnBuy; they are separate from the list parsed in Awake.
    /// </summary>
    private ItemID[] vecGoodsID = { ItemID.SMALLGOLD, ItemID.SMALLGOLD, ItemID.SMALLGOLD, ItemID.SMALLGOLD, ItemID.BIGGOLD, ItemID.BIGGOLD, ItemID.BIGGOLD };
    private int[] vecGoodsPrice = { 20, 70, 180, 600, 10000, 30000, 60000 };
    /// <summary>
    /// The slot arrays below (vecItem and the sprite and label arrays) are indexed 0 to PAGE_SIZE -
    /// 1, so each needs at least this many entries.
    /// </summary>
    private const int PAGE_SIZE = 6;
    public GameObject ArrowPrev;
    public GameObject ArrowNext;
    public GameObject[] vecItem;
    public UISprite[] vecSpriteBigIcon;
    public UISprite[] vecSpriteSmlIcon;
    public UISprite[] vecLabelTitleImg;
    public UILabel[] vecLabelTitleTxt;
    public UILabel[] vecLabelPrice;
    public UILabel[] vecLabelCount;
    List<StoreItemModel> lstStoreItemVO;

    /// <summary>
    /// nPageCur is zero-based; nPageNum is recomputed on each OnEnable.
    /// </summary>
    int nPageNum, nPageCur;

    /// <summary>
    /// Start position of the current swipe; Vector2.zero means no start has been recorded yet.
    /// </summary>
    private Vector2 mouse = Vector2.zero;
    private Vector2 mouseUp = Vector2.up;
    /// <summary>
    /// The swipe direction's dot with up must lie strictly between -0.6 and 0.6, so the swipe must
    /// be more than about 53 degrees from vertical, that is, mostly horizontal.
    /// </summary>
    private float angleValue = 0.6f;
    /// <summary>
    /// Minimum horizontal travel, in screen pixels, before a swipe turns a page.
    /// </summary>
    private float length = 20;
    /// <summary>
    /// Cleared after a swipe turns a page and set again only when every finger lifts, so one swipe
    /// turns at most one page.
    /// </summary>
    private bool active = true;
    private bool startTouch = false;

    #endregion
#region
    void Awake()
    {
        ParserUtil parserUtil = new ParserUtil();
        // Parsed once per component; OnEnable reads its Count each time the panel opens.
        lstStoreItemVO = parserUtil.parserStoreItems();
    }
    void OnEnable()
    {
        nPageCur = 0;
        // Rounds up, so 12 items give 2 pages and 13 give 3.
        nPageNum = (lstStoreItemVO.Count + PAGE_SIZE - 1) / PAGE_SIZE;
        UpdateGoods();
    }
    void UpdateGoods()
    {
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            // For example, page 1, slot 2 gives index 8.
            int iidx = PAGE_SIZE * nPageCur + i;

            if (iidx < lstStoreItemVO.Count)
            {
                vecItem[i].gameObject.SetActive(true);
                vecLabelTitleTxt[i].text = lstStoreItemVO[iidx].title; 
                // The title image shows only when the title is non-empty.
                vecLabelTitleImg[i].gameObject.SetActive("" != lstStoreItemVO[iidx].title);
                vecSpriteBigIcon[i].spriteName = lstStoreItemVO[iidx].bigIconName;
                vecSpriteSmlIcon[i].spriteName = lstStoreItemVO[iidx].smallIconName;
                vecLabelPrice[i].text = lstStoreItemVO[iidx].price;
                vecLabelCount[i].text = lstStoreItemVO[iidx].description;
            }
            else
            {
                vecItem[i].gameObject.SetActive(false);
            }
        }
        ArrowPrev.SetActive(nPageCur > 0);
        // With zero items nPageNum is 0, so both arrows are hidden.
        ArrowNext.SetActive(nPageCur < nPageNum - 1);
    }
    public void OnClickBtnBuy(GameObject sender)
    {
        string sName = sender.name;
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            // The sender must carry the same name as one slot object; if no slot matches, nothing
            // happens.
            if (vecItem[i].name == sender.name)
            {
                int head = nPageCur * PAGE_SIZE + i;
                // The intent is logged before the payment starts.
                LogSender.SaveIntentPayInfo(PayReason.Store, (int)vecGoodsID[head], -1,(int)PayReasonEx.Store, PayPos.store);
                // REVIVAL uses 101 as the first argument to StartBuyItem; every other item uses
                // 100.
                if(vecGoodsID[head] == ItemID.REVIVAL)
                {
                    PaymentManager.instance.StartBuyItem(101, vecGoodsID[head], vecGoodsPrice[head]);
                }
                else
                {
                    PaymentManager.instance.StartBuyItem(100, vecGoodsID[head], vecGoodsPrice[head]);
                }
                break;
            }
        }
    }
    public void OnClickBtnPrev()
    {
        if (nPageCur > 0)
        {
            nPageCur--;
            UpdateGoods();
        }
    }
    public void OnClickBtnNext()
    {
        if (nPageCur < nPageNum - 1)
        {
            nPageCur++;
            UpdateGoods();
        }
    }
    public void OnClickBtnClose()
    {
        OnClose();
    }

    public void OnClose()
    {
        if (null != CheckPetUI.instance)
        {
            CheckPetUI.instance.setPetAnimValid(true);
        }
        
        if (null != RolesUI.instance)
        {
            RolesUI.instance.setBtnBreathe(true);
        }
        UIManager.instance.HidePanel("StorePanel");
    }

    public void BuyProp(GameObject prop)
    {
        Debug.Log(prop.name);
        // Reads the integer after the name's first four characters; Int32.Parse throws if that
        // part is not a number. For example, a suffix of "10" selects StartRide.
        int index = System.Int32.Parse(prop.name.Substring(4));
        // Only 9, 10 and 11 reach the logging and payment; any other index returns before them, so
        // this initial value is never used for a payment.
        PropType type = PropType.DoubleCoin;
        switch (index)
        {
            case 9:
                type = PropType.Shield;
                break;
            case 10:
                type = PropType.StartRide;
                break;
            case 11:
                type = PropType.Magnet;
                break;
            default:
                return;
        }
        LogSender.SaveIntentPayInfo(PayReason.Store, (int)type, -1,(int)PayReasonEx.Store, PayPos.store);
        LTUIInterface.instance.PayBuyPropInStore(type);
        
    }
    void Update()
    {
        // Keys and swipes are ignored while another panel is on top.
        if (UIManager.instance.GetTopPanel() != gameObject) return;
        
        if (Input.GetKeyDown(KeyCode.A))
        {
            OnClickBtnPrev();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            OnClickBtnNext();
        }

        int touchCount = Input.touchCount;
        // Lifting all fingers resets the swipe so the next touch can start a new one.
        if (touchCount == 0)
        {
            mouse = Vector2.zero;
            active = true;
            startTouch = false;
        }
        else if (touchCount == 1 && active)
        {
            Touch touch = Input.GetTouch(0);
            // A swipe counts only if it was first seen in its Began phase; a touch already moving
            // when tracking starts is ignored.
            if (!startTouch)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    startTouch = true;
                }
                else
                {
                    startTouch = false;
                    return;
                }
            }
            // The first tracked frame records the start; later frames compare the current position
            // to it.
            if (mouse != Vector2.zero)
            {
                Vector2 current = touch.position;
                Vector2 direction = (current - mouse).normalized;
                float dot = Vector2.Dot(mouseUp, direction);
                if (dot > -angleValue && dot < angleValue)
                {
                    // Finger moving left goes to the next page and moving right goes back. For
                    // example, a start x of 300 and a current x of 275 gives 25 >= 20, so the next
                    // page opens.
                    if (mouse.x - current.x >= length)
                    {
                        Debug.Log("left!!!!!" + (mouse.x - current.x));
                        OnClickBtnNext();
                        active = false;
                    }
                    else if (current.x - mouse.x >= length)
                    {
                        Debug.Log("right!!!!!" + (current.x - mouse.x));
                        OnClickBtnPrev();
                        active = false;
                    }
                }
            }
            else
            {
                mouse = touch.position;
            }
        }
    }
    #endregion
}
