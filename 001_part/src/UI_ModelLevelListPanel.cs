/*
 * Level list panel. On enable it reloads the level messages from ModelLevelManager into messages,
 * and the GameLevelAdapter built in Start is notified to refresh mGrid. Start runs after the first
 * OnEnable, so on the first enable the adapter is still null and is then built over the already
 * filled list. Awake loads both prefabs and sets the static instance.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_ModelLevelListPanel : MonoBehaviour
{

    public const string Name = "ModelLevelListPanel";
    GameObject Level_Item_Prefab;
    public GameObject Level_Symbol_Prefab;
    public Transform levelItemGrid;

    Dictionary<int, UI_LevelItem> scripts = new Dictionary<int, UI_LevelItem>();

    public CustomGrid mGrid;

    GameLevelAdapter mAdapter;

    List<ModelLevelSimpleMessage> messages = new List<ModelLevelSimpleMessage>();
    List<LevelSymbolItem> symbols = new List<LevelSymbolItem>();
    public void OnEnable()
    {
        // The list is refilled in place, keeping the same object that Start passes to the adapter.
        messages.Clear();
        messages.AddRange(ModelLevelManager.instance.getAllLevelMessage());
        if (mAdapter != null)
        {
            mAdapter.OnNotify();
        }
    }

    public Transform SymbolPosition;


    private void Start()
    {
        mAdapter = new GameLevelAdapter(messages, mGrid);
        mGrid.SetAdapter(mAdapter);

    }

    #region 购买
    public void OnClickPurchaseDiamond()
    {
        ModelLevelUIController.ModelLevelImpl.PurchaseDiamond();
    }
    public void OnClickPurchaseCoin()
    {
        ModelLevelUIController.ModelLevelImpl.PurchaseCoin();
    }

    #endregion

    public void OnClickCloseButton()
    {
        UIManager.instance.HidePanel(Name, false);
        // The panel is hidden before the controller is asked to go back.
        ModelLevelUIController.ModelLevelImpl.BackModelLevelListAndShow();
    }

    void OnClose()
    {
        OnClickCloseButton();
    }

    private static UI_ModelLevelListPanel _instance;

    void Awake()
    {
        Level_Item_Prefab = Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_ListItem") as GameObject;
        Level_Symbol_Prefab = Resources.Load("UI/ModelLevelUIPrefab/ModelLevel/LevelSymbol") as GameObject;
        _instance = this;
    }
    public static UI_ModelLevelListPanel instance
    {
        get
        {
            return _instance;
        }
    }

    void CreateSymbol()
    {
        for (int i = 0; i < messages.Count; ++i)
        {
            GameObject go = Instantiate(Level_Symbol_Prefab) as GameObject;
            LevelSymbolItem script = go.GetComponent<LevelSymbolItem>();
            InitSymbolTransform(go);
            // Symbols follow a wave: x = 4·sin(i·π/4), y = 7·i. For example, i = 2 gives x = 4, y
            // = 14, and i = 4 gives x ≈ 0, y = 28.
            go.transform.localPosition = new Vector3(4f * Mathf.Sin(i * Mathf.PI / 4f), i * 7, 0);

            go.name = "level" + messages[i].id;
            if (script != null)
            {
                script.bindMessage(messages[i]);
            }
            else
            {
                Debug.LogError("script == null");
            }
            // A null script is still added, so symbols stays index-aligned with messages.
            symbols.Add(script);
        }
    }

    void InitSymbolTransform(GameObject go)
    {
        // Parenting comes first, so the localPosition set in CreateSymbol is relative to
        // SymbolPosition.
        go.transform.parent = SymbolPosition;
        go.transform.localScale = Vector3.one;
        go.transform.rotation = Quaternion.identity;
    }

}
