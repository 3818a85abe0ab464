/*
 * Shows timed gesture hints (left, right, up, down, click) and a timed text tip for a tutorial.
 * ShowWithDuration stores the click target and duration, then starts the Show coroutine, which
 * turns on one hint panel and hides everything when the duration ends. Update keeps the click hint
 * placed over a world object each frame and counts the tip down, notifying GameRunUI when the tip
 * closes.
 */
using UnityEngine;
using System.Collections;

public class TutorialUI : MonoBehaviour
{
    public GameObject textPanel;

    public GameObject leftPanel;
    public GameObject rightPanel;
    public GameObject clickPanel;
    public GameObject upPanel;
    public GameObject downPanel;

    int type = 0;
    int path = 0;
    public GameObject cur;

    private float timer;
    private float duration;
    public GameObject clickTarget;
    private Camera mainCamera;

    public UILabel contentLabel;

    private bool showClick = false;
    private bool showTip = false;
    private float showTipTime;
    /// <summary>
    /// Static, so isHiden reports the state left by whichever instance last showed or hid a hint.
    /// </summary>
    static bool isHide = true;

    void OnEnable()
    {
        // Cached for Update, which projects the click target through it.
        mainCamera = Camera.mainCamera;
        showClick = false;
        Hide();
    }
    public static bool isHiden()
    {
        return isHide;
    }
    public void SetData(int _type, int _path)
    {
        type = _type;
        path = _path;
    }
    public void ShowWithDuration(Gesture id = Gesture.Left, GameObject _clickTarget = null, float _duration = 2f)
    {
        duration = _duration;
        clickTarget = _clickTarget;
        StartCoroutine("Show", id);
    }

    /// <summary>
    /// Hides every panel first, so only one gesture hint can show at a time; the hint is hidden
    /// again when the duration has passed.
    /// </summary>
    public IEnumerator Show(Gesture id)
    {
        Hide();
        isHide = false;
        switch (id)
        {
            case Gesture.Left: ShowLeft(); break;
            case Gesture.Right: ShowRight(); break;
            case Gesture.Click: ShowClick(); break;
            case Gesture.Up: ShowUp(); break;
            case Gesture.Down: ShowDown(); break;
        }
        yield return new WaitForSeconds(duration);
        Hide();
    }
    public void ShowLeft()
    {
        cur = leftPanel;
        cur.SetActive(true);
    }
    public void ShowRight()
    {
        cur = rightPanel;
        cur.SetActive(true);

    }
    public void ShowUp()
    {
        cur = upPanel;
        cur.SetActive(true);

    }
    public void ShowDown()
    {
        cur = downPanel;
        cur.SetActive(true);

    }

    void Update()
    {
        if (showClick)
        {
            // Viewport coordinates run from 0 to 1 across the screen, so a target at the screen
            // centre gives the anchor an offset of (0.5, 0.5); the panel follows the target as it
            // moves.
            clickPos = mainCamera.WorldToViewportPoint(clickTarget.transform.position);
            clickPanel.GetComponent<UIAnchor>().relativeOffset = new Vector2(clickPos.x, clickPos.y);
            // ShowClick leaves clickPanel off; it first appears here, after its offset has been
            // set.
            if (!clickPanel.activeSelf)
                clickPanel.SetActive(true);

        }
        if (showTip)
        {
            // Counts down the time given to ShowTip; for example, time 3 hides the text after
            // about 180 frames at 60 fps.
            showTipTime -= Time.deltaTime;
            if (showTipTime < 0)
            {
                showTip = false;
                textPanel.SetActive(false);
                if (null != GameRunUI.instance)
                {
                    // Once the tip closes, the game UI is told to recheck its use button, if a
                    // GameRunUI exists.
                    GameRunUI.instance.CheckUseBtnValid();
                }
            }
        }
    }

    Vector3 clickPos;

    public void ShowClick()
    {
        cur = clickPanel;
        showClick = true;
        textPanel.SetActive(true);
    }
    public void Hide()
    {
        isHide = true;
        // Click tracking stops only when the current hint is the click hint; other hints leave
        // showClick untouched.
        if (cur == clickPanel)
            showClick = false;
        leftPanel.SetActive(false);
        rightPanel.SetActive(false);
        clickPanel.SetActive(false);
        upPanel.SetActive(false);
        downPanel.SetActive(false);
        textPanel.SetActive(false);

    }
    public void ShowTip(string tipString, float time)
    {
        showTip = true;
        contentLabel.text = tipString;
        showTipTime = time;
        // The tip shares textPanel with the click hint, and Hide also turns it off.
        textPanel.SetActive(true);
    }
}
