/*
 * Both the confirm and close buttons hide the NoNetworkAlertView panel.
 */
using UnityEngine;

public class NetworkAlert : MonoBehaviour
{

    public void OnConfirm()
    {
        UIManager.instance.HidePanel("NoNetworkAlertView");
    }

    public void OnClose()
    {
        OnConfirm();
    }
}
