using UnityEngine;

// The close button of the panels that no file gives a component (AboutPanel, ActivityPanel); the back
// key sends it OnClose too (UIManager). It hides its own panel, as HelpUI hides HelpPanel.
public class ClosePanelUI : MonoBehaviour
{
    public void OnClose()
    {
        UIManager.instance.HidePanel(name.Replace("(Clone)", ""));
    }
}
