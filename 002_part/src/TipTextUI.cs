/*
 * Shows short moving tip messages one at a time. If a message is already showing, Show queues the
 * new one; otherwise it fills the shared instance and DOShow picks the upper or lower label. A
 * coroutine then waits, sets the text and plays that label's TweenPosition. The queue moves only
 * when CheckList is called after a message ends. CheckList shows the next queued message, or
 * finishes and clears the showing flag when the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipTextUI : MonoBehaviour
{
    public const string Name = "TipTextFlyPannel";
    public static TipTextUI instance;

    public UILabel labelTextUp;
    public UILabel labelTextDown;

    private string mText;
    private float mStayTime;
    private float mLeaveTime;
    private float mWaitTime;
    private bool bSetLowPos;
    public delegate void CallbackFunction();
    private CallbackFunction mCallback;

    /// <summary>
    /// These six static lists stay index-aligned: Show appends to all of them and CheckList removes
    /// index 0 from all of them.
    /// </summary>
    private static List<string> lstStrTexts = new List<string>();
    private static List<float> lstStayTimes = new List<float>();
    private static List<float> lstLeaveTimes = new List<float>();
    private static List<float> lstWaitTimes = new List<float>();
    private static List<CallbackFunction> lstCallFunc = new List<CallbackFunction>();
    private static List<bool> lstIsLowPos = new List<bool>();

    /// <summary>
    /// Static: true from the first Show until CheckList finds the queue empty.
    /// </summary>
    private static bool isShowing = false;


    public void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The callback runs once and is then cleared, so a later call cannot fire it again.
    /// </summary>
    public void OnFinish()
    {
        if (null != mCallback)
        {
            mCallback();
            mCallback = null;
        }
        
        UIManager.instance.HidePanel(Name);
    }

    /// <summary>
    /// Times are in seconds; bSetLowPost selects the lower label instead of the upper one.
    /// </summary>
    public static void Show(string text, float stayTime = 1.5f, float leaveTime = 1f,float waitTime = 0f, CallbackFunction call = null,bool bSetLowPost = false)
    {
        if (isShowing)
        {
            lstStrTexts.Add(text);
            lstStayTimes.Add(stayTime);
            lstLeaveTimes.Add(leaveTime);
            lstWaitTimes.Add(waitTime);
            lstCallFunc.Add(call);
            lstIsLowPos.Add(bSetLowPost);
            return;
        }

        isShowing = true;

        UIManager.instance.ShowPanel(Name);
        // Relies on instance having been set by Awake.
        instance.mText = text;
        instance.mStayTime = stayTime;
        instance.mLeaveTime = leaveTime;
        instance.mCallback = call;
        instance.mWaitTime = waitTime;
        instance.bSetLowPos = bSetLowPost;

        instance.DOShow();

    }
    
    public void DOShow()
    {
        labelTextUp.gameObject.SetActive(!bSetLowPos);
        labelTextDown.gameObject.SetActive(bSetLowPos);

        if (bSetLowPos)
        {
            // The wait time delays the text change and the tween start.
            StartCoroutine("WaitToMoveDownText", mWaitTime);
        }
        else
        {
            StartCoroutine("WaitToMoveUpText", mWaitTime);
        }
    }
    private IEnumerator WaitToMoveDownText(float fDelayTime)
    {

        if (fDelayTime > 0)
        {
            yield return new WaitForSeconds(fDelayTime);
        }

        labelTextDown.text = mText;

        labelTextDown.GetComponent<TweenPosition>().duration = mLeaveTime;
        // The tween holds for mStayTime and then moves over mLeaveTime; with the defaults, the
        // text stays 1.5 s and then moves for 1 s.
        labelTextDown.GetComponent<TweenPosition>().delay = mStayTime;
        // Restarting from the beginning lets each new message replay the same tween.
        labelTextDown.GetComponent<TweenPosition>().ResetToBeginning();
        labelTextDown.GetComponent<TweenPosition>().Play();


    }
    private IEnumerator WaitToMoveUpText(float fDelayTime)
    {

        if (fDelayTime > 0)
        {
            yield return new WaitForSeconds(fDelayTime);
        }

        labelTextUp.text = mText;
        labelTextUp.GetComponent<TweenPosition>().duration = mLeaveTime;
        labelTextUp.GetComponent<TweenPosition>().delay = mStayTime;
        labelTextUp.GetComponent<TweenPosition>().ResetToBeginning();
        labelTextUp.GetComponent<TweenPosition>().Play();
        
        
    }

    /// <summary>
    /// Takes the next queued message in first-in order, after running the finished message's
    /// callback, or hides the panel and ends showing when the queue is empty.
    /// </summary>
    public void CheckList()
    {
        if (lstStrTexts.Count > 0)
        {
            // The finished message's callback runs here without being cleared; the assignment
            // below replaces it.
            if (null != mCallback)
            {
                mCallback();
            }
            UIManager.instance.ShowPanel(Name);
            mText = lstStrTexts[0];
            mStayTime = lstStayTimes[0];
            mLeaveTime = lstLeaveTimes[0];
            // The queued wait time and label choice are read straight from the lists rather than
            // stored in fields.
            mCallback = lstCallFunc[0];

            labelTextUp.gameObject.SetActive(!lstIsLowPos[0]);
            labelTextDown.gameObject.SetActive(lstIsLowPos[0]);

            if (lstIsLowPos[0])
            {
                StartCoroutine("WaitToMoveDownText", lstWaitTimes[0]);
            }
            else
            {
                StartCoroutine("WaitToMoveUpText", lstWaitTimes[0]);
            }

            lstStrTexts.RemoveAt(0);
            lstStayTimes.RemoveAt(0);
            lstLeaveTimes.RemoveAt(0);
            lstWaitTimes.RemoveAt(0);
            lstCallFunc.RemoveAt(0);
            lstIsLowPos.RemoveAt(0);
        }
        else
        {
            // OnFinish runs the last callback before isShowing is cleared, so a Show made inside
            // that callback is queued.
            OnFinish();
            isShowing = false;
            // A message that the finished one's callback queued is shown now.
            if (lstStrTexts.Count > 0)
            {
                isShowing = true;
                CheckList();
            }
        }
    }
}
