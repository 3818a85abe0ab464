/*
 * A singleton MonoBehaviour that loads UI panel prefabs from Resources under "UI/", keeps one
 * instance per name in PanelsPool, and records shown panels in showUIList, whose last entry counts
 * as the top panel. ShowPanel reuses or creates a panel and appends it to the list. HidePanel
 * takes it out of the list and either deactivates it or destroys it and drops it from the pool.
 * Escape sends OnClose to the top panel. Other scripts reach it through instance, which is only
 * set once Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {
	//存放UI资源的目录
	public const string UIPrefabPath = "UI/";
	//UI根节点
	public Transform UIRoot;

    public GameObject AlertTipPanel;
    public GameObject AlertTip;

	//界面池
	private Dictionary<string,GameObject> PanelsPool;
    private List<GameObject> showUIList;

	public static UIManager instance;
	// Use this for initialization
	void Awake () {
		// Each Awake overwrites instance, so the most recently awakened UIManager wins.
		instance = this;
        showUIList = new List<GameObject>();
        // Made here, not in Start, so another object's Start may already show or get a panel.
        PanelsPool = new Dictionary<string, GameObject>();
        // Keeps the manager and the alert container alive across scene loads, so pooled panels and
        // the list outlive a scene change.
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(AlertTipPanel);
	}
    void Start()
    {
    }
	// Update is called once per frame
	void Update () {
        // K key: only when GameRunPanel is pooled and active does it swap to ResurrectPanel at
        // priority 0.
        if (Input.GetKeyDown(KeyCode.K))
        {
            GameObject runPanel = GetPanel("GameRunPanel");
            if(runPanel != null && runPanel.activeSelf)
            {
                UIManager.instance.HidePanel("GameRunPanel", false);
                UIManager.instance.ShowPanel("ResurrectPanel", 0);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (showUIList.Count > 0)
            {
                Debug.Log(showUIList[showUIList.Count-1]);
                // DontRequireReceiver means a top panel without an OnClose method is silently
                // ignored, and it stays in the list.
                showUIList[showUIList.Count-1].SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
            }
        }
	}

    public void showAlertTip(string tip)
    {
        // Each tip is a new instance; showTip is sent before reparenting, and the scale is reset
        // to one after it is attached under AlertTipPanel.
        GameObject go = Instantiate(AlertTip) as GameObject;
        go.SendMessage("showTip", tip, SendMessageOptions.DontRequireReceiver);

        go.transform.parent = AlertTipPanel.transform;
        go.transform.localScale = Vector3.one;
    }
	#region 界面池操作
	/// <summary>
	/// 显示面板
	/// </summary>
	public void ShowPanel(string panelName, int priority = 0)
    {
        if (PanelsPool.ContainsKey(panelName))
		{
			PanelsPool[panelName].SetActive(true);

            // Priority sets local z to minus priority, so priority 2 gives z = -2. A reused panel
            // is also moved back to the origin.
            PanelsPool[panelName].transform.localPosition = Vector3.zero + Vector3.forward * -priority;
		}
		else
		{
			//加载UI资源
			GameObject panelPrefab = Resources.Load(UIPrefabPath + panelName, typeof(GameObject)) as GameObject;
			if (panelPrefab == null)
			{
				// With a missing prefab nothing is pooled or listed, and no error is raised.
				return;
			}
			
			GameObject clone = Instantiate(panelPrefab) as GameObject;
			clone.SetActive(true);
			clone.transform.parent = UIRoot;
			clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = Vector3.zero + Vector3.forward * -priority;
			
			//添加到界面池
            PanelsPool.Add(panelName, clone);
		}

        // A panel that is already listed keeps its old position, so showing it again does not make
        // it the top panel for Escape or GetTopPanel.
        if (!showUIList.Contains(PanelsPool[panelName]))
        {
            showUIList.Add(PanelsPool[panelName]);
        }
	}
	/// <summary>
	/// 隐藏面板
	/// </summary>
	public void HidePanel(string panelName, bool isDestroy = false)
    {
		if (PanelsPool.ContainsKey(panelName))
		{
			GameObject panelObj = PanelsPool[panelName];

            //如果显示的UI列表中有该UI则移除
            if (showUIList.Contains(PanelsPool[panelName]))
            {
                showUIList.Remove(PanelsPool[panelName]);
            }

			if(isDestroy)
            {
				PanelsPool.Remove(panelName);
				Destroy(panelObj);
			}
            else 
            {
				panelObj.SetActive(false);
			}
			
		}
        else if(UIRoot.FindChild(panelName) != null)
        {
            GameObject panelObj = UIRoot.FindChild(panelName).gameObject;
            if (isDestroy)
            {
                Destroy(panelObj);
            }
            else
            {
                panelObj.SetActive(false);
                PanelsPool.Add(panelName, panelObj);
            }
        }
        else
        {
            Debug.Log("Can't HidePanel : " + panelName + " Because it not exist!");
        }
	}
	/// <summary>
	/// 得到面板
	/// </summary>
	public GameObject GetPanel(string panelName)
    {
		// Returns null for any name that is not pooled, including scene panels that have not yet
		// been hidden once.
		if (PanelsPool.ContainsKey(panelName))
		{
			return PanelsPool[panelName];
		}else{
			return null;
		}
	}

    /// <summary>
    /// 获取当前显示的最上层UI
    /// </summary>
    /// <returns></returns>
    public GameObject GetTopPanel()
    {
        if (showUIList.Count > 0)
            return showUIList[showUIList.Count - 1];
        else
            return null;
    }
	#endregion

	public void CallPanelFunction(string panelName,string function,object param=null)
    {
        GameObject panel = GetPanel(panelName);
        // Does nothing if the panel is not pooled or has no method by that name.
        if (panel != null) panel.SendMessage(function, param, SendMessageOptions.DontRequireReceiver);
    }

    public void DestroyMenuscenePanel()
    {
        // Destroying removes MainPanel from the pool, so the next ShowPanel("MainPanel") loads the
        // prefab again.
        HidePanel("MainPanel", true);
        RolesUI.Hide(true);
    }

    public void ShowGameStartPopWindows()
    {
    }
}
