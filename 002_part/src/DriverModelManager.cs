/*
 * Supplies driver models as GameObjects. Prefabs come from Resources or from asset bundles
 * downloaded and cached by m_modelVersion, and egg placeholders stand in while a prefab is
 * missing. Initialize must run after DriverManager exists, because it sizes DriverPrefabs from the
 * driver count. All downloads share m_DriverAssetFromWWW, which the loading panel also reads for
 * progress. CheckModel keeps a callback that runs once the requested model has been loaded or has
 * failed.
 */
using UnityEngine;
using System.Collections;
//领航员模型管理器
public class DriverModelManager : MonoBehaviour {

    public bool isLoadLocal = true;
    private static DriverModelManager m_instance;
    public GameObject[] DriverPrefabs;
    /// <summary>
    /// Overwritten by each download, so it always refers to the latest request.
    /// </summary>
    public WWW m_DriverAssetFromWWW;


    //服务器URL
    private string m_ServerURL = "http://center.example/u3d/231/";
    public const string prefabPath = "Driver/";

    private DriverManager dManager;
    public delegate void CheckModelCallBack();

    /// <summary>
    /// Only the latest callback is kept, so a second CheckModel call replaces the first one's
    /// callback.
    /// </summary>
    private CheckModelCallBack m_checkModelCallBack;

    void Awake()
    {
        m_instance = this;
    }

    public static DriverModelManager ShareDriverModelManager()
    {
        return m_instance;
    }

    public void Initialize()
    {
		dManager = DriverManager.ShareDriverManager ();
        InitDriverModelPrefab();
    }

    public void InitDriverModelPrefab()
    {
		int count = dManager.GetDriverCount ();
		DriverPrefabs = new GameObject[count];
        if(isLoadLocal)
        {
            for (int i = 0; i < count; i++)
            {
                // Index i loads "Driver_" + (i + 1), so index 0 loads Driver_1.
                DriverPrefabs[i] = Resources.Load(prefabPath + "Driver_" + (i + 1)) as GameObject;
            }
        }else
        {
            StartCoroutine("InitPetPrefab");
        }
    }

    System.Collections.IEnumerator InitPetPrefab()
    {
		for (int i = 0; i<DriverPrefabs.Length; i++) {			
			// The first driver always comes from Resources. The others are downloaded one after
			// another, and only when the player owns them.
			if(i == 0)
			{
				DriverPrefabs[i] = Resources.Load(prefabPath + "Driver_" + (i + 1)) as GameObject;
			}else{
				// Offsets 1 and 2 are mapped by DriverManager to item ids 931 and 932.
				Item driverItem = dManager.GetDriverItem(i);
				DriverAttribute config =  dManager.GetDriverAttribute(i);
				if(driverItem.Count > 0)
				{
					// A different m_modelVersion makes the cache fetch the bundle again.
					m_DriverAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + GetPetAssetBundleFileName(i), config.m_modelVersion);
					yield return m_DriverAssetFromWWW;
					LoadModelFormWWW(i);
				}
			}
		}
		yield return null;
    }

    public GameObject GetDriverUIModel(int driverid)
    {
        GameObject model = GetDriverModel(driverid);
        return InitUIModel(model);
    }
    public GameObject GetDriverModel(int driverid)
    {
        // Accepts 930..932 as well as 0..2.
        if(driverid >=930 )
        {
            driverid -= 930;
        }

        if (driverid < 0 || driverid > 2)
        {
            Debug.LogError("driverid is out of range");
            return null;
        }
        GameObject obj;
        // A prefab that is not loaded yet is replaced by its egg placeholder.
        if(DriverPrefabs[driverid] == null)
        {
			obj = GetDriverShadow(driverid);
        }else
        {
            obj = Instantiate(DriverPrefabs[driverid]) as GameObject;

        }
        GameUtil.SetGameObjectLayer(obj, 0);
        return obj;
    }

	/// <summary>
	/// Gets the driver shadow.当在领航员未加载时,使用替身,替代模型
	/// </summary>
	/// <returns>The driver shadow.</returns>
	/// <param name="driverId">Driver identifier.</param>
    public GameObject GetDriverShadow(int driverId)
    {
		if (driverId >= 930) {
			driverId -= 930;
		}
        // Loads the placeholders Driver_Egg_1..Driver_Egg_3.
        GameObject obj = Resources.Load("Driver/Driver_Egg_" + (driverId + 1), typeof(GameObject)) as GameObject;
        GameObject temp = Instantiate(obj) as GameObject;
        Resources.UnloadUnusedAssets();
        return temp;
    }

    /// <summary>
    /// A null model is passed through untouched.
    /// </summary>
    public GameObject InitUIModel(GameObject model)
    {
        if (model != null) GameUtil.SetGameObjectLayer(model, LayerMask.NameToLayer("UI"));
        return model;
    }

    public string GetPetAssetBundleFileName(int driverId)
    {
        if(driverId >= 930)
        {
            driverId -= 930;
        }
        return "driver" + (driverId + 1) + ".unity3d";
    }
    public void LoadModelFormWWW(int driverId)
    {
        Debug.Log(" 数组 "+DriverPrefabs.Length);
        if (string.IsNullOrEmpty(m_DriverAssetFromWWW.error))
        {
			DriverPrefabs[driverId] = m_DriverAssetFromWWW.assetBundle.Load("Driver_" +(driverId + 1)) as GameObject;
			// The model stays loaded; the bundle's own data is released.
			m_DriverAssetFromWWW.assetBundle.Unload(false);
        }
        else
        {
            // On error the prefab slot stays null, so GetDriverModel keeps returning the
            // placeholder.
            Debug.LogError("LoadFromCache ----->" + m_ServerURL + GetPetAssetBundleFileName(driverId) + " Error. " + m_DriverAssetFromWWW.error);
        }
    }

    IEnumerator LoadDriverAsset(int driverId)
    {
        if (driverId >= 930)
        {
            driverId -= 930;
        }
        string fileName = GetPetAssetBundleFileName(driverId);
        // The offset 0..2 passed here is mapped back to 930..932 inside GetDriverAttribute.
        Debug.Log(m_ServerURL + fileName+"  "+DriverManager.ShareDriverManager().GetDriverAttribute(driverId).m_modelVersion);
        m_DriverAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + fileName, DriverManager.ShareDriverManager().GetDriverAttribute(driverId).m_modelVersion);

        yield return m_DriverAssetFromWWW;
        Debug.Log(m_DriverAssetFromWWW);
        LoadModelFormWWW(driverId);
    }

    /// <summary>
    /// 检查领航员模型是否已加载,未加载则开始下载
    /// </summary>
    /// <param name="driverId">领航员Id</param>
    /// <param name="callBack">模型就绪后的回调</param>
    /// <returns>模型是否已加载</returns>
    public bool CheckModel(int driverId, CheckModelCallBack callBack)
    {
        m_checkModelCallBack = callBack;
        if(driverId >= 930 )
        {
            driverId -= 930;
        }
		// A missing prefab starts a download and returns false; the callback runs later from
		// LoadDriver.
		if (DriverPrefabs[driverId] == null) {
			StartCoroutine("LoadDriver", driverId);
			return false;
		}
       
        if (m_checkModelCallBack != null)
        {
            // When the model is already loaded, the callback runs right away and true is returned.
            m_checkModelCallBack();
        }
        return true;
    }
	
    IEnumerator LoadDriver(int driverId)
	{
		// The download runs as a coroutine started by name so that CancelDownLoadDriverAsset can
		// stop it. The callback runs after LoadDriverAsset finishes, even when the load logged an
		// error.
		yield return StartCoroutine ("LoadDriverAsset", driverId);
		if (m_checkModelCallBack != null) {
			m_checkModelCallBack();
		}
	}

    public void CancelDownLoadDriverAsset()
    {
        // Stops only the coroutine named LoadDriverAsset; downloads started by InitPetPrefab are
        // not affected.
        StopCoroutine("LoadDriverAsset");
    }
}
