/*
 * Shows the progress of the shared driver asset download each frame; closing opens the cancel
 * dialog instead of hiding this panel.
 */
using UnityEngine;

public class LoadDriverAssetUI : MonoBehaviour {

    public const string Name = "LoadDriverAssetPanel";
    public UISprite loadingProgress;
	
	// Update is called once per frame
	void Update () {
		var loadWWW = DriverModelManager.ShareDriverModelManager ().m_DriverAssetFromWWW;
		if (loadWWW != null)
			loadingProgress.fillAmount = loadWWW.progress;
	}
   
    public void OnClose()
    {
        UIManager.instance.ShowPanel(CancelLoadDriverUI.Name, 1000);
    }

    
}
