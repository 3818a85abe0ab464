/*
 * Closing hides the NoNetworkAlertView panel through the shared UIManager instance.
 */
using UnityEngine;

public class NoNetworkAlertViewUI : MonoBehaviour {
    public void OnClose()
    {
        UIManager.instance.HidePanel("NoNetworkAlertView");
    }
}
