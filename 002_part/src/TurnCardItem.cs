/*
 * Drives one flippable card on a card-turning reward screen. A click on the front face starts a
 * two-stage flip, and the finish callback of the reveal tween decides what the shared TurnCard
 * controller shows next. ResetCard runs on each enable and rebuilds both rotation tweens and the
 * default chain: when the front finishes, the back tween plays and the card is marked turned; when
 * the back finishes, the reward frame shows. The click and VIP-change handlers replace only the
 * back tween's callback, so each path gets its own follow-up, such as VIP messages, a delayed flip
 * of the slot 5 card, or turning the remaining cards. State is shared through the TurnCard
 * singleton (isVip, decrease, TurnedCard, isTurned, lockGO).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data record for one card slot; Serializable lets Unity show and store it in the inspector.
/// </summary>
[System.Serializable]
public class CardItem
{
    public int index;
    public int itemId;
    public int number;
    public int rate;
}


public class TurnCardItem : MonoBehaviour
{
    public GameObject positive;
    public GameObject reverse;
    public GameObject effectLight;
    /// <summary>
    /// Reassigned by ResetCard from the positive object on every enable, adding a TweenRotation
    /// when none exists.
    /// </summary>
    public TweenRotation mPositiveTween;
    public TweenRotation mReverseTween;
    /// <summary>
    /// Seconds for each half of the flip; a full reveal takes twice this, because the back tween
    /// starts only when the front tween finishes.
    /// </summary>
    public float duration;
    /// <summary>
    /// Set only when the front half of the flip finishes; ResetCard clears it.
    /// </summary>
    public bool isTurned = false;
    /// <summary>
    /// Slot position; slot 5 is treated as the VIP card, since non-VIP players who click it get the
    /// purchase panel instead of a flip.
    /// </summary>
    public int index;
    public void Awake()
    {
    }

    void Start()
    {
    }

    public void OnEnable()
    {
        ResetCard();

    }

    void OnClickItem(GameObject click)
    {
        // VIP status is read again on every click; decrease becomes 0 for VIP players and 1
        // otherwise.
        TurnCard.instance.isVip = VipManager.instance.getVipLevel() > 0;
        TurnCard.instance.decrease = TurnCard.instance.isVip ? 0 : 1;
        // Only clicks on the front face of a card not yet turned do anything.
        if (click == mPositiveTween.gameObject)
        {
            if (!isTurned)
            {
                if (TurnCard.instance.isVip)
                {
                    // VIP player on the VIP card: if a card was already turned, the back finish
                    // only shows the common-to-VIP message; otherwise the pick data and
                    // remaining-card data are first prepared from this slot.
                    if (5 == index)
                    {
                        if (TurnCard.instance.isTurned)
                        {
                            TurnCard.instance.TurnedCard = index;
                            // Clearing removes the default ReverseEventDelegate, so this path
                            // never shows the reward frame.
                            mReverseTween.onFinished.Clear();
                            mReverseTween.onFinished.Add(new EventDelegate(CommonCardToVipCardReverseEventDelegate));
                            PlayPositive();
                        }
                        else
                        {
                            TurnCard.instance.TurnedCard = index;
                            TurnCard.instance.initPickCardData(index);
                            TurnCard.instance.initLeftCardData(index);
                            mReverseTween.onFinished.Clear();
                            mReverseTween.onFinished.Add(new EventDelegate(VipReverseEventDelegate));
                            PlayPositive();
                        }
                    }
                    else
                    {
                        // VIP player on an ordinary card after the VIP card is already open: the
                        // lock overlay goes up and this card is highlighted before it flips.
                        if (TurnCard.instance.ArrCardItemObj[5].GetComponent<TurnCardItem>().isTurned)
                        {
                            TurnCard.instance.lockGO.SetActive(true);
                            mReverseTween.onFinished.Clear();
                            mReverseTween.onFinished.Add(new EventDelegate(VipCommonSecReverseEventDelegate));
                            TurnCard.instance.TurnedCard = index;
                            SetEffectLight(true);
                            PlayPositive();
                        }
                        else
                        {
                            TurnCard.instance.TurnedCard = index;
                            TurnCard.instance.initPickCardData(index);
                            TurnCard.instance.initLeftCardData(index);
                            // After this card is revealed, VipCommonReverseEventDelegate waits
                            // waitTimeOne and flips the slot 5 card, then waits waitTimeTwo after
                            // that card lands before turning the rest.
                            mReverseTween.onFinished.Clear();
                            mReverseTween.onFinished.Add(new EventDelegate(VipCommonReverseEventDelegate));
                            PlayPositive();
                        }
                    }
                }
                else
                {
                    if (5 == index)
                    {
                        UIManager.instance.ShowPanel("CardVipPurchasePanel", 0);
                    }
                    else
                    {
                        // An ordinary card for a non-VIP player keeps the default chain from
                        // ResetCard, which ends in OnShowRewardFrame.
                        TurnCard.instance.TurnedCard = index;
                        TurnCard.instance.initPickCardData(index);
                        TurnCard.instance.initLeftCardData(index);
                        PlayPositive();
                    }
                }
            }
        }
    }

    public void PlayPositive()
    {
        mPositiveTween.PlayForward();
    }

    /// <summary>
    /// Same effect as PlayPositive; starting the front tween runs whichever back callback is
    /// currently set.
    /// </summary>
    public void TurnCardAction()
    {
        mPositiveTween.PlayForward();
    }

    /// <summary>
    /// The front has reached 90 degrees and is edge-on, so the back, waiting at -90, now rotates to
    /// 0 and becomes visible.
    /// </summary>
    void PositiveEventDelegate()
    {
        mReverseTween.PlayForward();
        isTurned = true;
    }

    void ReverseEventDelegate()
    {
        TurnCard.instance.OnShowRewardFrame();
    }

    void VipReverseEventDelegate()
    {
        if (TurnCard.instance.lockGO.activeSelf)
            TurnCard.instance.lockGO.SetActive(false);
        TurnCard.instance.ShowVipGetMessage();
    }

    /// <summary>
    /// Used by ChangeVip when no card was turned yet; it waits 0.7 s before the VIP message.
    /// </summary>
    void ChangeVipReverseEventDelegate()
    {
        if (TurnCard.instance.lockGO.activeSelf)
            TurnCard.instance.lockGO.SetActive(false);
        StartCoroutine(WaitShowOne(0.7f));
    }

    IEnumerator WaitShowOne(float time)
    {
        yield return new WaitForSeconds(time);
        TurnCard.instance.ShowVipGetMessage();
    }

    /// <summary>
    /// Ends the ordinary-card path that follows an open VIP card: the second-pick message shows at
    /// once, and the remaining cards turn after waitTimeTwo.
    /// </summary>
    void VipCommonSecReverseEventDelegate()
    {
        TurnCard.instance.ShowSecondGetMessage();
        StartCoroutine(WaitTurnAllCardOne(TurnCard.instance.waitTimeTwo));
    }

    IEnumerator WaitTurnAllCardOne(float time)
    {
        yield return new WaitForSeconds(time);
        TurnCard.instance.TurnLeftCard();
    }

    void VipCommonReverseEventDelegate()
    {
        StartCoroutine(WaitTurnVipCard(TurnCard.instance.waitTimeOne));
    }

    IEnumerator WaitTurnVipCard(float time)
    {
        yield return new WaitForSeconds(time);
        // The callback added to the slot 5 card's tween is this instance's method, so the
        // follow-up coroutine runs on the clicked card, not on the VIP card.
        TurnCardItem vipCard = TurnCard.instance.ArrCardItemObj[5].GetComponent<TurnCardItem>();
        vipCard.mReverseTween.onFinished.Clear();
        vipCard.mReverseTween.onFinished.Add(new EventDelegate(VipCommomVipCardReverseEventDelegate));
        vipCard.PlayPositive();
        TurnCard.instance.ShowCommonMessage();
    }

    void VipCommomVipCardReverseEventDelegate()
    {
        StartCoroutine(WaitTurnAllCardTwo(TurnCard.instance.waitTimeTwo));
    }

    IEnumerator WaitTurnAllCardTwo(float time)
    {
        yield return new WaitForSeconds(time);
        TurnCard.instance.TurnLeftCard();
    }

    void CommonCardToVipCardReverseEventDelegate()
    {
        TurnCard.instance.ShowCommonToVipMessage();
    }

    void ChangeVipCommonCardToVipCardReverseEventDelegate()
    {
        StartCoroutine(WaitShowTwo(0.7f));
    }

    IEnumerator WaitShowTwo(float time)
    {
        yield return new WaitForSeconds(time);
        TurnCard.instance.ShowCommonToVipMessage();
    }

    /// <summary>
    /// Re-reads VIP status and flips this card without the click checks. If a card was already
    /// turned, the common-to-VIP message follows after 0.7 s; otherwise pick data are prepared from
    /// this index and the VIP message follows after 0.7 s.
    /// </summary>
    public void ChangeVip()
    {
        TurnCard.instance.isVip = VipManager.instance.getVipLevel() == 0 ? false : true;
        if (TurnCard.instance.isVip)
        {
            TurnCard.instance.decrease = 0;        
        }
        else
        {
            TurnCard.instance.decrease = 1;
        }
        if (TurnCard.instance.isTurned)
        {
            TurnCard.instance.TurnedCard = index;
            mReverseTween.onFinished.Clear();
            mReverseTween.onFinished.Add(new EventDelegate(ChangeVipCommonCardToVipCardReverseEventDelegate));
            PlayPositive();
        }
        else
        {
            TurnCard.instance.TurnedCard = index;
            TurnCard.instance.initPickCardData(index);
            TurnCard.instance.initLeftCardData(index);
            mReverseTween.onFinished.Clear();
            mReverseTween.onFinished.Add(new EventDelegate(ChangeVipReverseEventDelegate));
            PlayPositive();
        }

    }

    /// <summary>
    /// Returns the card to its face-up start: front at 0 degrees, back edge-on at -90. Both tweens
    /// are disabled, so nothing plays until a click.
    /// </summary>
    public void ResetCard()
    {
        isTurned = false;
        mPositiveTween = positive.GetComponent<TweenRotation>();
        if (mPositiveTween == null)
        {
            mPositiveTween = positive.AddComponent<TweenRotation>();
        }

        mReverseTween = reverse.GetComponent<TweenRotation>();
        if (mReverseTween == null)
        {
            mReverseTween = reverse.AddComponent<TweenRotation>();
        }

        mPositiveTween.enabled = false;
        mReverseTween.enabled = false;

        reverse.gameObject.transform.localEulerAngles = new Vector3(0, -90, 0);
        positive.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);

        mPositiveTween.from = Vector3.zero;
        mPositiveTween.to = new Vector3(0, 90, 0);
        mPositiveTween.duration = duration;

        mReverseTween.from = new Vector3(0, -90, 0);
        mReverseTween.to = Vector3.zero;
        mReverseTween.duration = duration;

        // Plain assignment, so each re-enable replaces the click handler rather than adding
        // another.
        UIEventListener.Get(positive.gameObject).onClick = OnClickItem;
        // Both callback lists are cleared before the defaults are added, so repeated enables do
        // not stack delegates.
        mPositiveTween.onFinished.Clear();
        mReverseTween.onFinished.Clear();
        mPositiveTween.onFinished.Add(new EventDelegate(PositiveEventDelegate));
        mReverseTween.onFinished.Add(new EventDelegate(ReverseEventDelegate));
    }

    /// <summary>
    /// Removes both tween components; ResetCard adds new ones when it finds none.
    /// </summary>
    public void DeleteTRotation()
    {
        GameObject.Destroy(mPositiveTween);
        GameObject.Destroy(mReverseTween);
    }

    public void SetEffectLight(bool isShow)
    {
        effectLight.SetActive(isShow);
    }
}
