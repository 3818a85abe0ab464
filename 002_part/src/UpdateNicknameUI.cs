/*
 * Nickname edit dialog: the label is cleared on the first edit, confirm sends the text to the SDK,
 * and a successful result closes the panel and asks the rank panel to reload.
 */
using UnityEngine;

public class UpdateNicknameUI : MonoBehaviour
{
    private bool isEditor = false;
    private bool closeable = false;

    public UILabel inputText;

    public void OnEditor()
    {
        // The label is cleared only on the first edit, so later edits keep the typed text.
        if (!isEditor)
        {
            isEditor = true;
            inputText.text = "";
        }
    }

    public void OnClose()
    {
        if (closeable)
        {
            UIManager.instance.HidePanel("UpdateNicknamePanel");
            UIManager.instance.GetPanel("RankPanel").SendMessage("GetGameRank");
        }            
    }

    public void OnConfirm()
    {
        string inputStr = "";
        // If the field was never edited, the text counts as empty and the alert shows.
        if (isEditor)
        {
            inputStr = inputText.text;
        }
        Debug.Log(inputStr);
        // Any confirm attempt, even an empty one, allows OnClose to close the panel afterwards.
        closeable = true;
        if (!string.IsNullOrEmpty(inputStr))
        {
            AldeniaManager.instance.aldeniaSDK.UpdateNickName(inputStr,"",UpdateResult);
        }
        else
        {
            UIManager.instance.showAlertTip("昵称不能为空");
        }
    }
    public void UpdateResult(bool param)
    {
        Debug.Log("UpdateResult---"+param);
        if (param)
        {
            UIManager.instance.HidePanel("UpdateNicknamePanel");
            UIManager.instance.GetPanel("RankPanel").SendMessage("GetGameRank");
        }

    }

}
