/*
 * Confirming hides this warning, cancels the pet asset download, then hides the loading panel;
 * closing only hides the warning.
 */
using UnityEngine;

// Asks before a pet download is given up.
public class CancelLoadPetWarningUI : MonoBehaviour
{
    public const string Name = "CancelLoadPetWarningPanel";

    public void OnConfirm()
    {
        UIManager.instance.HidePanel(Name, false);
        PetModelManager.SharedPetModelManager().CancelDownLoadPetAsset();
        UIManager.instance.HidePanel(LoadingAllPetAssetUI.Name, false);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
