/*
 * Runs the in-level HUD: a star slider, star sprites, a score or timer label, a sliding target
 * banner and a side panel showing what remains. OnEnable resets state, loads the level's game
 * message from ModelLevelManager, prepares the reward float and calls Flush to pick the layout by
 * message.type. Progress then arrives through changeUIShow, which redraws labels, sets the slider
 * goal that Update eases toward and lights at most one star per call, using nowStar as both lit
 * count and next condition index. GameDead, GameTimeOver and GameFinish pass the final value to
 * ModelLevelManager and open the failed or result panel.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UI_ModelLevelGamePanel : MonoBehaviour {

    /// <summary>
    /// Key under which this panel is hidden through UIManager.HidePanel.
    /// </summary>
    public const string Name = "ModelLevelGamePanel";

    /// <summary>
    /// Needs a UILabel, a child named CompleteSprite and at least two TweenPosition components: the
    /// first slides the banner in, the second slides it out.
    /// </summary>
    public Transform target;

    public UISlider slider;

    public UILabel scorePoint;

    public UILabel timeLabel;

    public UISprite modelType;

    public UISprite modelTypeBack;

    /// <summary>
    /// stars[nowStar] is read whenever nowStar is below starConditions.Length, so this array needs
    /// at least that many entries.
    /// </summary>
    public UISprite[] stars;

    public Transform nonTimePanel;

    public Transform timePanel;

    public Transform getRewardInGameItem;

    public UISprite fadeInModelLevelSprite;
    
    //左边的目标显示
    public Transform leftTargetPanel;

    public UILabel labTargetRemain;

    /// <summary>
    /// Stars lit so far and also the index of the next star condition; it runs from 0 to
    /// starConditions.Length and goes back to 0 in ResetValue.
    /// </summary>
    private int nowStar = 0;

    /// <summary>
    /// Integer part of the point that last spawned a reward float; a new float appears only when
    /// the integer part climbs above it.
    /// </summary>
    private int lastRewardTweenPoint = 0;

    private bool shouldShowGetTween = false;

    /// <summary>
    /// Stays true until the entry tween first runs; while true, each non-final PlayTargetTween
    /// moves the fade-in icon beside the banner text.
    /// </summary>
    private bool firstEnterGamePlay = true;

    /// <summary>
    /// Goal for the slider, 0.33 per star segment; Update eases toward it rather than jumping.
    /// </summary>
    private float targetSliderValue;

    /// <summary>
    /// Multiplies the per-frame easing factor in Update.
    /// </summary>
    private float speed = 5;

    private float tmpDistance;

    public ModelLevelGameMessage message;

    /// <summary>
    /// Needs message set first, as OnEnable does; the star loop also reads nowStar, so right after
    /// ResetValue every star is dark.
    /// </summary>
    public void Flush() {
        //是否显示左边的追加时间限制等提示
        InitLeftTarget();

        // TimeAdd eases the slider five times slower than the other modes.
        speed = message.type == UIModeType.TimeAdd ? 1 : 5;
        modelType.spriteName = message.iconSpriteName;
        fadeInModelLevelSprite.spriteName = message.iconSpriteName;

        // TimeLimit shows only the countdown in timeLabel; the other modes show only scorePoint.
        if (message.type == UIModeType.TimeLimit) {
            timePanel.gameObject.SetActive(true);
            nonTimePanel.gameObject.SetActive(false);
        }
        else {
            timePanel.gameObject.SetActive(false);
            nonTimePanel.gameObject.SetActive(true);
        }

        // Shows the description at targetDescriptions[nowStar], so that list needs an entry for
        // the current index.
        PlayTargetTween(false);
        for (int i = 0; i < stars.Length; i++) {
            if (i < nowStar)
                stars[i].spriteName = ConstType.LIANG_STAR;
            else
                stars[i].spriteName = ConstType.HEI_STAR;
        }
    }

    /// <summary>
    /// point is the running progress value; in TimeLimit only the countdown is redrawn, while other
    /// modes cap the label, move the slider goal, light stars and, for two level types, refresh the
    /// side panel.
    /// </summary>
    public void changeUIShow(float point) {
        PlayGetRewardTween(point);
        if (message.type == UIModeType.TimeLimit) {
            //从大到小去减
            int temp = message.starConditions[0] * 100 - (int)(point*100);
            if (temp < 0)
                temp = 0;


            // 6000 hundredths make a minute and 100 make a second.
            int minute = temp / 6000;

            temp = temp % 6000;
            int second = temp / 100;
            int haomiao = temp % 100;


            timeLabel.text = minute + "分" + second.ToString("d2") + "秒" + haomiao.ToString("d2");
        }
        else {
            // The label never shows more than the last condition: with conditions {100, 200, 300},
            // a point of 350 shows 300, while the star check below still uses the raw point.
            int tempPoint = (int)point;
            if (tempPoint > message.starConditions[message.starConditions.Length - 1])
            {
                tempPoint = message.starConditions[message.starConditions.Length - 1];
            }

            if (message.type == UIModeType.NormalShow)
            {
                scorePoint.text = tempPoint + message.unit;
            }
            else
            {
                // Reads the value as seconds: 75 shows 1分15秒, with the seconds not zero-padded.
                scorePoint.text = (tempPoint/60) + "分" + (tempPoint % 60) + "秒";
            }

            // Once every star is lit, the bar and the stars stay as they are.
            if (nowStar < message.starConditions.Length)
                getSliderValue(tempPoint);

            // At most one star lights per call.
            if (nowStar < message.starConditions.Length && point >= message.starConditions[nowStar]) {
                stars[nowStar].spriteName = ConstType.LIANG_STAR;
                nowStar++;

                // Once nowStar reaches stars.Length the banner switches to the completion sprite;
                // otherwise it slides in with the next target.
                if (nowStar >= stars.Length)
                    PlayTargetTween(true);
                else
                    PlayTargetTween(false);
            }
        }

        //如果是距离追分的模式
        if (ModelLevelManager.instance.getModelLevelMessage().levelType == (int)LevelType.RunDistance)
        {
            // Distance left to the last condition, floored at 0; conditions ending at 300 and a
            // point of 120.7 show 180 plus the unit.
            tmpDistance = message.starConditions[message.starConditions.Length - 1] - (int)point;
            if (tmpDistance < 0)
            {
                tmpDistance = 0;
            }
            labTargetRemain.text = tmpDistance + message.unit;

            //如果已经是击中目标的情况，那么就隐藏掉不显示了
            if (nowStar >= message.starConditions.Length)
            {
                // Reverses the side panel's slide once all stars are lit, and does so again on
                // every later call.
                leftTargetPanel.GetComponent<TweenPosition>().PlayReverse();
            }
        }else if (ModelLevelManager.instance.getModelLevelMessage().levelType == (int)LevelType.RunTime) {
            if (nowStar >= message.starConditions.Length)
            {
                leftTargetPanel.GetComponent<TweenPosition>().PlayReverse();
            }

            // Time left until the next star condition, or 0 once all are lit. Example: condition
            // 60 and point 42.5 leave 17.5, shown as 17秒50.
            float distance = nowStar < message.starConditions.Length ? (message.starConditions[nowStar] - point) : 0;
            labTargetRemain.text = ((int)distance)+"秒" + ((int)((distance - (int)distance) * 100));
        }

    }

    /// <summary>
    /// Each star segment fills 0.33 of the bar, split linearly between neighbouring conditions.
    /// With {100, 200, 300}: nowStar 0 and point 50 give 0.165; nowStar 1 and point 150 give 0.33 ×
    /// (1 + 50/100) = 0.495. changeUIShow calls this before lighting a star and stops once all are
    /// lit, so the goal peaks at 0.99.
    /// </summary>
    private void getSliderValue(int point) {
        float value;
        if (nowStar == 0)
        {
            float tmp = ((float)point / (float)message.starConditions[0]);
            value = tmp * 0.33f;
        }
        else {
            value = 0.33f * (nowStar + ((float)(point - message.starConditions[nowStar - 1]) / (float)(message.starConditions[nowStar] - message.starConditions[nowStar - 1])));
        }

        targetSliderValue = value;
    }

    /// <summary>
    /// isEnd true clears the text and shows CompleteSprite; false shows "当前目标：" with the current
    /// description. Either way the first tween restarts from off screen on the left.
    /// </summary>
    private void PlayTargetTween(bool isEnd) {
        if (isEnd) {
            target.GetComponent<UILabel>().text = "";
            target.Find("CompleteSprite").gameObject.SetActive(true);
        }
        else
        {
            target.Find("CompleteSprite").gameObject.SetActive(false);
            target.GetComponent<UILabel>().text = "当前目标：" + message.targetDescriptions[nowStar];
			if(firstEnterGamePlay){
				// Places the fade-in icon left of the text by half its printed width plus 40; a
				// printed width of 300 gives x -190.
				int width = -(int)(target.GetComponent<UILabel>().printedSize.x/2+40);
				fadeInModelLevelSprite.transform.localPosition = new Vector3(width,0f,0f);
			}
		}

        TweenPosition[] tp = target.GetComponents<TweenPosition>();
        Camera sceneCamera = GameObject.Find("Camera").GetComponent<Camera>();
        // Width scaled from 1280 by the camera aspect; 16:9 gives 2275, so the banner starts at x
        // -2355.
        int screenWidth = (int)(1280f * sceneCamera.aspect);

        tp[0].from = new Vector3(-(80 + screenWidth), -100, 0);


        target.gameObject.SetActive(false);
        tp[0].ResetToBeginning();
        tp[0].PlayForward();
        target.gameObject.SetActive(true);

    }

    /// <summary>
    /// Slides the banner out to the right with the second tween, mirroring the entry offset at x 80
    /// + screenWidth.
    /// </summary>
    public void PlayTargetTweenPart2() {
        TweenPosition[] tp = target.GetComponents<TweenPosition>();
        Camera sceneCamera = GameObject.Find("Camera").GetComponent<Camera>();
        int screenWidth = (int)(1280f * sceneCamera.aspect);

        tp[1].to = new Vector3(80+screenWidth, -100, 0);
        tp[1].ResetToBeginning();
        tp[1].PlayForward();
    }

    /// <summary>
    /// Parks the banner at x -2000, outside the view.
    /// </summary>
    public void ResetTargetTween() {
        target.localPosition = new Vector3(-2000, -100, 0);
    }


    /// <summary>
    /// Asks the manager for the failure result and opens the failed panel with it; unlike
    /// GameTimeOver, no HidePanel call is made for this panel here.
    /// </summary>
    public void GameDead(int point) {
        Debug.Log("游戏中死亡条件触发：" + point);

        //是否破纪录
        bool isNewRecord = ModelLevelManager.instance.isChallegeFail(point);
        ChallengeFailedResultMessage message = ModelLevelManager.instance.challengeFailed(point);

        UIManager.instance.ShowPanel("ModelLevelChanllegeFailedPanel");
        UI_ModelLevelChanllegeFailedPanel.instance.message = message;
        UI_ModelLevelChanllegeFailedPanel.instance.Flush();
    }

    /// <summary>
    /// In TimeLimit, running out of time is a loss: the reward is computed for 0, a failed log is
    /// sent and zero stars are reported, with no panel change here. Other modes score the reached
    /// point and open the result panel only when it earns at least one star.
    /// </summary>
    public void GameTimeOver(int point) {
        Debug.Log("游戏中时间截止条件触发：" + point);

        GameOverMessage message;

        if (this.message.type == UIModeType.TimeLimit)
        {
            message = ModelLevelManager.instance.gameOverAndGetReward(0);

            ModelLevelUIController.ModelLevelImpl.SendGameOverLog(false);
            ModelLevelUIController.ModelLevelImpl.ChallengeZeroStar();
        }
        else {
            message = ModelLevelManager.instance.gameOverAndGetReward(point);
            if (message.starNumber > 0)
            {
                UIManager.instance.HidePanel(Name);
                UIManager.instance.ShowPanel("ModelLevelResultPanel");
                UI_ModelLevelResultPanel.instance.message = message;
                UI_ModelLevelResultPanel.instance.Flush();

            }
            else {
                ModelLevelUIController.ModelLevelImpl.SendGameOverLog(false);
                UIManager.instance.HidePanel(Name);
                ModelLevelUIController.ModelLevelImpl.ChallengeZeroStar();
            }
        }
    }

    /// <summary>
    /// TimeLimit passes the finish time; other modes pass the last star condition, so finishing
    /// counts as the full target. The result panel opens with no HidePanel call for this one.
    /// </summary>
    public void GameFinish(int time) {
        GameOverMessage message;
        if (this.message.type == UIModeType.TimeLimit)
        {
            message = ModelLevelManager.instance.gameOverAndGetReward(time);
        }
        else {
            message = ModelLevelManager.instance.gameOverAndGetReward(this.message.starConditions[this.message.starConditions.Length - 1]);
        }

        UIManager.instance.ShowPanel("ModelLevelResultPanel");
        UI_ModelLevelResultPanel.instance.message = message;
        UI_ModelLevelResultPanel.instance.Flush();
    }

    /// <summary>
    /// Set in Awake; instance returns the most recently awoken panel.
    /// </summary>
    private static UI_ModelLevelGamePanel _instance;

    //初始化资源，例如slider等
    public void ResetValue() {
        // Runs on both enable and disable, and the StopAllCoroutines below also cancels any entry
        // or scale tween in progress.
        slider.value = 0;
        nowStar = 0;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].spriteName = ConstType.HEI_STAR;
        }

        lastRewardTweenPoint = 0;
        shouldShowGetTween = false;
        firstEnterGamePlay = true;

        fadeInModelLevelSprite.gameObject.SetActive(true);
        modelType.gameObject.SetActive(false);

        StopAllCoroutines();
    }

    public void playFirstEnterTweenShow() {
        StartCoroutine(showModelTypeEnterGameTween());
    }

    /// <summary>
    /// Acts only once per reset. Drops the icon from y 450 at x -(printed width / 2 - 200) in
    /// integer math; a 300-wide label gives x 50.
    /// </summary>
    private IEnumerator showModelTypeEnterGameTween() {
        if (firstEnterGamePlay)
        {
            firstEnterGamePlay = false;
            TweenPosition tp = modelType.GetComponent<TweenPosition>();
            var width = -((int)target.GetComponent<UILabel>().printedSize.x / 2 - 200);
            tp.from = new Vector3(width, 450, 0);
            tp.ResetToBeginning();
            tp.gameObject.SetActive(true);
            fadeInModelLevelSprite.gameObject.SetActive(false);
            tp.PlayForward();
            yield return new WaitForSeconds(3.5f);
        }
    }

    /// <summary>
    /// Float speed follows the last star condition: above 200 it takes 0.3 s, below 30 it takes 0.7
    /// s, and in between it follows -0.0024x + 0.772, which gives 0.7 at 30 and 0.292 at 200.
    /// </summary>
    private void InitGetRewardTween()
    {
        // An empty or null icon name leaves shouldShowGetTween false, as ResetValue set it, so no
        // floats spawn.
        if (message.gameRewardTweenIconSpriteName != "" && message.gameRewardTweenIconSpriteName != null)
        {
            shouldShowGetTween = true;
            getRewardInGameItem.GetComponent<UISprite>().spriteName = message.gameRewardTweenIconSpriteName;
            //按照数值大小调节上浮速度
            if (message.starConditions[message.starConditions.Length - 1] > 200)
            {
                getRewardInGameItem.GetComponent<TweenPosition>().duration = 0.3f;
            }
            else if (message.starConditions[message.starConditions.Length - 1] < 30)
            {
                getRewardInGameItem.GetComponent<TweenPosition>().duration = 0.7f;
            }
            else
            {
                getRewardInGameItem.GetComponent<TweenPosition>().duration = -0.0024f * message.starConditions[message.starConditions.Length - 1] + 0.772f;
            }
        }
    }



    //初始化左边关卡的目标显示，应该按照不同的类型进行区分，但是暂且手动默认处理下
    //目标追分中的，距离追分，时间追分，和点对点的
    /// <summary>
    /// 缺了个移动距离，写在这里，默认现在是4=若处理逻辑有变，这里需要修改
    /// </summary>
    private void InitLeftTarget() {
        // RunDistance and RunTime differ only in the caption sprite; any other level type hides
        // the panel, and changeUIShow then leaves it alone.
        if(ModelLevelManager.instance.getModelLevelMessage().levelType == (int)LevelType.RunDistance)
        {
            leftTargetPanel.Find("des").GetComponent<UISprite>().spriteName = "gq_julizhongdiantext";

            // Snaps the panel to the tween's end point before playing it forward.
            leftTargetPanel.localPosition = leftTargetPanel.GetComponent<TweenPosition>().to;
            leftTargetPanel.gameObject.SetActive(true);
            leftTargetPanel.GetComponent<TweenPosition>().PlayForward();
        }
        else if (ModelLevelManager.instance.getModelLevelMessage().levelType == (int)LevelType.RunTime)
        {
            leftTargetPanel.Find("des").GetComponent<UISprite>().spriteName = "gq_jixujianchitext";
    
            leftTargetPanel.localPosition = leftTargetPanel.GetComponent<TweenPosition>().to;
            leftTargetPanel.gameObject.SetActive(true);
            leftTargetPanel.GetComponent<TweenPosition>().PlayForward();
        }
        else {
            leftTargetPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves a deltaTime × speed share of the gap each frame; at 60 fps with speed 5 that is about
    /// 8%.
    /// </summary>
    void Update() {
        slider.value = Mathf.Lerp(slider.value, targetSliderValue, Time.deltaTime*speed);
    }

    /// <summary>
    /// Order matters: ResetValue clears the counters, message must be loaded before
    /// InitGetRewardTween and Flush read it, and Flush may reactivate the side panel hidden first.
    /// </summary>
    void OnEnable() { 
        leftTargetPanel.gameObject.SetActive(false);

        ResetValue();

        message = ModelLevelManager.instance.getModelLevelGameMessage();
        InitGetRewardTween();

        Flush();
    }

    void OnDisable()
    {
        ResetValue();
    }

    void Awake()
    {
        _instance = this;
    }

    public static UI_ModelLevelGamePanel instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Hands closing over to GamePanelOnClose on ModelLevelImpl.
    /// </summary>
    void OnClose() {
        ModelLevelUIController.ModelLevelImpl.GamePanelOnClose();
    }

    /// <summary>
    /// Spawns a copy of the reward item at (0, -250) when the integer part of point rises: points
    /// 3.2 then 3.9 spawn one, 4.0 spawns another, and a jump from 3 to 7 spawns just one.
    /// </summary>
    private void PlayGetRewardTween(float point)
    {
        if (!shouldShowGetTween || (int)point <= lastRewardTweenPoint)
        {
            return;
        }

        lastRewardTweenPoint = (int)point;

        GameObject temp = NGUITools.AddChild(this.gameObject, getRewardInGameItem.gameObject);
        temp.transform.localPosition = new Vector3(0, -250, 0);

        TweenPosition tw = temp.GetComponent<TweenPosition>();
        tw.ResetToBeginning();
        temp.SetActive(true);
        tw.PlayForward();
    }

    /// <summary>
    /// Destroys the given float copy and pulses the mode icon.
    /// </summary>
    public void GetRewardTweenFinish(GameObject temp) {
        Destroy(temp);

        StartCoroutine(modelTypeTween());
    }

    /// <summary>
    /// Scales the icon and its backing up together, waits 0.2 s, then reverses both.
    /// </summary>
    private IEnumerator modelTypeTween()
    {
        TweenScale tp = modelType.GetComponent<TweenScale>();
        TweenScale tpBack = modelTypeBack.GetComponent<TweenScale>();
        tp.PlayForward();
        tpBack.PlayForward();

        yield return new WaitForSeconds(0.2f);

        tp.PlayReverse();
        tpBack.PlayReverse();
    }

}
