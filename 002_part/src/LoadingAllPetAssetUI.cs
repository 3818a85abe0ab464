/*
 * Shows pet-asset loading progress. OnEnable reads the null-model count once, and each frame the
 * sprite is filled with (GetLoadIndex + current download progress) / that count, e.g. (2 + 0.5) /
 * 5 = 0.5.
 */
using UnityEngine;

public class LoadingAllPetAssetUI : MonoBehaviour
{
    public UISprite loadingProgress;
    int loadingIndex;
    int loadingCount;
    PetModelManager pmr;
    public static string Name = "LoadingAllPetAssetPanel";
    public bool isBigger;
    public bool isSmaller;

    void OnEnable()
    {
        pmr = PetModelManager.SharedPetModelManager();
        loadingCount = pmr.GetNullModelCount();
        loadingIndex = 0;
        loadingProgress.fillAmount = 0;
    }
    
    void Update()
    {
        loadingIndex = pmr.GetLoadIndex();
        loadingProgress.fillAmount = (loadingIndex + PetModelManager.SharedPetModelManager().m_PetAssetFromWWW.progress) / loadingCount;
    }

    public void OnClose()
    {
        UIManager.instance.ShowPanel(CancelLoadPetWarningUI.Name, 1000);
    }

   
}
