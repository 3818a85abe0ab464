/*
 * Shows a panel for a locked role. Show opens it through UIManager and then stores the role id and
 * game mode on the static instance that Awake sets, so the panel must have woken by then. The
 * button logs a pay intent and asks LTUIInterface to pay for unlocking that role. Closing
 * reselects the free role in the roles panel, then opens the challenge page in boss or chase mode
 * or otherwise starts the game.
 */
using UnityEngine;

public class LockRoleViewUI : MonoBehaviour
{
    public const string Name = "LockRoleAlertView";

    private int roleId = -1;
    private GameModel tmpGameModel;
    
    private static LockRoleViewUI instance;


    public static void Show(int roleId, int depth = 0, GameModel gameModel = GameModel.LevelModel)
    {
        UIManager.instance.ShowPanel(Name, depth);
        instance.tmpGameModel = gameModel;
        instance.ShowPage(roleId);
        
    }

    private void ShowPage(int roleId)
    {
        this.roleId = roleId;
    }

    void Awake()
    {
        instance = this;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name,false);
        if (UIManager.instance.GetPanel(RolesUI.Name) != null)
        {
            UIManager.instance.GetPanel(RolesUI.Name).SendMessage("SetChoiceRole", RolesUI.instance.curFreeRoleId, SendMessageOptions.DontRequireReceiver);
        }
        if (GameModel.BossModel == tmpGameModel)
        {
            RolesUI.instance.setBtnBreathe(false);
            UIManager.instance.ShowPanel(PKBossUI.Name);
            PKBossUI.instance.Show(AdventurePageType.Challege);
        }
        else if (GameModel.ChaseModel == tmpGameModel)
        {
            RolesUI.instance.setBtnBreathe(false);
            UIManager.instance.ShowPanel(PKBossUI.Name);
            PKBossUI.instance.Show(AdventurePageType.Challege);
        }
        else
        {
            RolesUI.instance.OnClickStartGame();
            
           
        } 
        // Resets the mode, so a later close not preceded by Show takes the start-game path.
        tmpGameModel = GameModel.LevelModel;
        
        
    }
    public void OnButtonClick()
    {
        LogSender.SaveIntentPayInfo(PayReason.USE, this.roleId, 1, 1, PayPos.PlayerChoseUI, "unlock role");
        LTUIInterface.instance.PayUnlockRole(this.roleId, false);
    }
}
