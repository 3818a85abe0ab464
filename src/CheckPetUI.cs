using UnityEngine;

// Shows the selected pet (PetManager.SetSelectedPetId); closing it leaves a one-shot mark that
// tells the pet screen to come back.
public class CheckPetUI : MonoBehaviour
{
    public const string Name = "CheckPetPanel";
    public static CheckPetUI instance;
    public UILabel petName;
    public GameObject petAnim;   // the pet shown, hidden while a panel is over it
    private static bool markable;

    public static bool isMarkable()
    {
        return markable;
    }

    public static void resetMarkable()
    {
        markable = false;
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        PetManager pm = PetManager.SharedPetManager();
        petName.text = pm.GetPetItem(pm.m_SelectedPetId).name;
    }

    public void setPetAnimValid(bool state)
    {
        petAnim.SetActive(state);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        markable = true;
    }
}
