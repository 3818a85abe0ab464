using System.Collections;
using UnityEngine;

public enum ModelType
{
    ModelType_Boat,          // on the boat of the menu scene
    UI,                      // on a panel
    PET_MODEL_SELECT_ICON,   // in the pet atlas
}

// The pets' model prefabs: the first ships in Resources ("Pet/Pet_1"); the others come as asset
// bundles from the asset server, each when the pet is owned, or all at once for the atlas.
// A pet not owned, or whose model is not loaded, shows as an egg ("Pet/PetEgg").
public class PetModelManager : MonoBehaviour
{
    private static PetModelManager m_instance;
    public GameObject[] m_PetModels = new GameObject[0];
    public WWW m_PetAssetFromWWW;
    private string m_ServerURL = "http://center.example/u3d/231/";
    private int loadIndex;

    public delegate void LoadCallBack();

    void Awake()
    {
        m_instance = this;
    }

    public static PetModelManager SharedPetModelManager()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("PetModelManager");
            DontDestroyOnLoad(go);
            m_instance = go.AddComponent<PetModelManager>();
        }
        return m_instance;
    }

    public void Initialize()
    {
        PetManager pm = PetManager.SharedPetManager();
        m_PetModels = new GameObject[pm.m_PetConfigs.m_TotalPetCount];
        m_PetModels[0] = Resources.Load("Pet/Pet_1") as GameObject;
        for (int i = 1; i < m_PetModels.Length; i++)
        {
            if (pm.GetPetItem(i).Count > 0)
            {
                StartCoroutine(LoadPet(i, null));
            }
        }
    }

    IEnumerator LoadPet(int petId, LoadCallBack callBack)
    {
        string file = "pet" + (petId + 1) + ".unity3d";
        m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + file, PetManager.SharedPetManager().GetPetAttribute(petId).m_Config.m_Version);
        yield return m_PetAssetFromWWW;
        if (string.IsNullOrEmpty(m_PetAssetFromWWW.error))
        {
            m_PetModels[petId] = m_PetAssetFromWWW.assetBundle.Load("Pet_" + (petId + 1)) as GameObject;
            m_PetAssetFromWWW.assetBundle.Unload(false);
        }
        else
        {
            Debug.LogError("LoadFromCache ----->" + m_ServerURL + file + " Error. " + m_PetAssetFromWWW.error);
        }
        if (callBack != null) callBack();
    }

    // Loads one pet's model; the callback runs when it is done, even if the download failed.
    public void LoadPetModel(int petId, LoadCallBack callBack)
    {
        StartCoroutine(LoadPet(petId, callBack));
    }

    public void InitAllPetPrefabs(LoadCallBack callBack)
    {
        StartCoroutine(LoadAllPets(callBack));
    }

    IEnumerator LoadAllPets(LoadCallBack callBack)
    {
        loadIndex = 0;
        for (int i = 0; i < m_PetModels.Length; i++)
        {
            if (m_PetModels[i] == null)
            {
                yield return LoadPet(i, null);
                loadIndex++;
            }
        }
        if (callBack != null) callBack();
    }

    public void CancelDownLoadPetAsset()
    {
        StopAllCoroutines();
    }

    // models loaded so far by InitAllPetPrefabs
    public int GetLoadIndex()
    {
        return loadIndex;
    }

    public int GetNullModelCount()
    {
        int count = 0;
        foreach (GameObject model in m_PetModels)
        {
            if (model == null) count++;
        }
        return count;
    }

    public bool IsAllPetLoaded()
    {
        return GetNullModelCount() == 0;
    }

    public bool isPetModelNull(int petId)
    {
        return m_PetModels[petId] == null;
    }

    public GameObject GetPetModel(int petId, ModelType type)
    {
        if (PetManager.SharedPetManager().GetPetItem(petId).Count <= 0 || isPetModelNull(petId))
        {
            GameObject egg = Instantiate(Resources.Load("Pet/PetEgg")) as GameObject;
            egg.name = "PetEgg";
            return egg;
        }
        GameObject model = Instantiate(m_PetModels[petId]) as GameObject;
        PetModelCtrl ctrl = model.GetComponent<PetModelCtrl>();
        if (ctrl == null) ctrl = model.AddComponent<PetModelCtrl>();
        ctrl.petId = petId;
        ctrl.UpdatePetModel();
        return model;
    }

    public GameObject GetUIPetModel(int petId)
    {
        return GetPetModel(petId, ModelType.UI);
    }

    public GameObject GetPetModelInLevel(int petId, ModelType type)
    {
        return GetPetModel(petId, type);
    }
}
