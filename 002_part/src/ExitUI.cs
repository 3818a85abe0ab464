/*
 * Quit popup. OnSure quits the application, while OnCancel and OnClose both just hide the panel.
 */
using UnityEngine;

public class ExitUI  : MonoBehaviour{
    public void OnSure()
    {
        Application.Quit();
    }

    public void OnCancel()
    {
        UIManager.instance.HidePanel("ExitGamePanel");
    }

    public void OnClose()
    {
        OnCancel();
    }

}
