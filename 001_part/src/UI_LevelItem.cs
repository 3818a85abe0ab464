/*
 * Fills one level-list entry from a ModelLevelSimpleMessage and plays its slide-in animation.
 * bindMessage stores the message and calls Flush. Flush reads the message together with
 * ModelLevelManager and ModelLevelCompleteManager to set the background, stars, state text and the
 * marker on the next level to play. The button's GameObject is renamed to the level id, so
 * OnClickButton can recover the id from the clicked object alone. PlayAnima stores a callback and
 * a y position, and SlideIn sets up the TweenPosition so that its finish runs OnAnimaEnd and then
 * the stored callback.
 */
using UnityEngine;
using System.Collections;

public class UI_LevelItem : MonoBehaviour
{
    public GameObject rewardIcon;
    public UISprite icon;
    public UILabel modelLevelMsessage;
    public UILabel target;
    public UILabel physicalPoint;
    public UISprite[] stars;
    public UILabel levelState;
    public UILabel button;
    public UISprite iconBack;
    public Transform hit;
    public Transform newTaskSprite;
    ModelLevelSimpleMessage message;

    public void bindMessage(ModelLevelSimpleMessage msg)
    {
        // Flush reads message right away, so a null msg fails on its first field access.
        message = msg;
        Flush();
    }

    public void Flush()
    {
        if (ModelLevelManager.instance.getModelLevelMessage(message.id).levelType == (int)ModelLevelType.BOSS)
            iconBack.spriteName = "gq_bossdi";
        else
            iconBack.spriteName = "gq_tubiaodi";
        rewardIcon.SetActive(false);
        icon.spriteName = message.iconSpriteName;
        modelLevelMsessage.text = "第" + message.id + "关";
        target.text = message.target;
        physicalPoint.text = message.physicalConsumption.ToString();
        // Stars below starNumber are lit and the rest are dark. With starNumber 2 and three
        // sprites, indices 0 and 1 are lit. A starNumber above stars.Length lights every sprite.
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < message.starNumber)
            {
                stars[i].spriteName = ConstType.LIANG_STAR;
            }
            else
            {
                stars[i].spriteName = ConstType.AN_STAR;
            }
        }

        if (message.starNumber > 0)
        {
            levelState.text = "[299A68]已完成[-]";
            // The outline colour matches the text's colour tag: 0x29/255 = 0.1608, 0x9A/255 =
            // 0.6039 and 0x68/255 = 0.4078.
            levelState.effectColor = new Color(0.1607843f, 0.6039216f, 0.4078431f);
        }
        else
        {
            if (message.isOpen)
            {
                levelState.text = "[E0401C]新目标[-]";
                levelState.effectColor = new Color(0.8784314f, 0.2509804f, 0.1098039f);
            }
            else
            {
                levelState.text = "[777777]未开启[-]";
                levelState.effectColor = new Color(0.4666667f, 0.4666667f, 0.4666667f);
            }
        }
        button.text = message.starNumber > 0 ? "再次挑战" : "挑战";

        // OnClickButton parses this name back into the level id, so the name must stay the plain
        // id.
        button.gameObject.name = message.id.ToString();

        // Only the level named as next by the completion manager, and only while it has no stars,
        // shows the hint and new-task markers. Every other case hides them explicitly, so a
        // refresh also clears markers set earlier.
        if (message.id == ModelLevelCompleteManager.instance.NextChallengeLevel() && message.starNumber == 0)
        {
            hit.gameObject.SetActive(true);
            newTaskSprite.gameObject.SetActive(true);
        }
        else
        {
            hit.gameObject.SetActive(false);
            newTaskSprite.gameObject.SetActive(false);
        }

    }


    public void OnClickButton(GameObject obj)
    {
        // The id comes from the GameObject name set in Flush. CurLevelID is set before
        // getLevelShowMessage is called, because that call takes no id of its own.
        int id = obj.name.ToInt();
        ModelLevelManager.instance.CurLevelID = id;
        ModelLevelShowMessage msg = ModelLevelManager.instance.getLevelShowMessage();
        UIManager.instance.ShowPanel("ModelLevelShowPanel", 0);
        UI_ModelLevelShowPanel.instance.message = msg;
        UI_ModelLevelShowPanel.instance.Flush();

    }

    float yOffset = -1;
    public void PlayAnima(int index, float yOffset, CallBack_Void call)
    {
        callback = call;
        this.yOffset = yOffset;
        // The coroutine is started by name. index only staggers the tween delay.
        StartCoroutine("SlideIn", index);
    }

    IEnumerator SlideIn(int index)
    {
        yield return new WaitForSeconds(0.15f);
        TweenPosition pos = GetComponent<TweenPosition>();
        EventDelegate del = new EventDelegate(this, "OnAnimaEnd");
        // Clearing first stops the delegates of earlier plays from stacking up on the same tween.
        pos.onFinished.Clear();
        pos.onFinished.Add(del);
        pos.from = new Vector3(600, yOffset, 0);
        pos.to = new Vector3(0, yOffset, 0);
        // Each entry waits 0.1 s longer than the one before it. For index 3 that is 0.3 s of tween
        // delay, on top of the 0.15 s wait above.
        pos.delay = 0.1f * index;
        // Resetting puts the tween back at x = 600 before it is shown, so a replay starts off to
        // the right rather than where the last play ended.
        pos.ResetToBeginning();
        gameObject.SetActive(true);
        pos.PlayForward();
    }

    public CallBack_Void callback;
    public void OnAnimaEnd()
    {
        // callback is null when PlayAnima was given none, and then the end of the tween is
        // ignored.
        if (callback != null)
        {
            callback();
        }
    }
}
