/*
 * Keeps scene references to the menu panels and toggles them; self is assigned in Start, so other
 * scripts that read it earlier get null.
 */
using UnityEngine;
 
public class MenuUIManager : MonoBehaviour {

    public static MenuUIManager self;
 
    public GameObject MenuUI;
    public GameObject SelectRoleUI;
    public GameObject UpgradeUI;
    public GameObject UpgradeMaxUI;
    public GameObject ExitUI;

	// Use this for initialization
    void Start()
    {
 
        self = this; 
	}
	
	// Update is called once per frame
    void Update()
    {

	}
 
    public void ShowPanel(GameObject obj)
    { 
        obj.SetActiveRecursively(true);
    }

    public void HidePanel(GameObject obj)
    { 
        obj.SetActiveRecursively(false);
    }
  
    void ShowUpgradeMaxUI()
    {
        ShowPanel(UpgradeMaxUI);
        // Flush is sent only after the panel has been activated.
        UpgradeMaxUI.SendMessage("Flush");
    }

    void CloseUpgradeMaxUI()
    {
        HidePanel(UpgradeMaxUI);
    }
}
