/*
 * Buttons of the cancel-download dialog: confirming hides this panel and the loading panels and
 * stops the driver asset download.
 */
using UnityEngine;

public class CancelLoadDriverUI : MonoBehaviour
{
	public static string Name = "CancelLoadDriverPanel";

	public void OnConfirm()
	{
		UIManager.instance.HidePanel (Name, false);
		UIManager.instance.HidePanel ("LoadingAllPetAssetPanel", false);
		DriverModelManager.ShareDriverModelManager().CancelDownLoadDriverAsset();
		UIManager.instance.HidePanel ("LoadDriverAssetPanel", false);
	}
	public void OnClose()
	{
		UIManager.instance.HidePanel (Name, false);
	}

}
