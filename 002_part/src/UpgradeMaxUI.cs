/*
 * Panel that offers a one-step upgrade of a role to its maximum level. Show opens the panel,
 * normalises the role id and calls Flush, which fills the max-level attribute labels and places a
 * fresh role model under playerPos. Each upgrade event either redraws the view or closes the panel
 * once the role reaches max level.
 */
using UnityEngine;
using LTAnima;

public class UpgradeMaxUI : MonoBehaviour
{
    public const string Name = "OneKeyFullLevelPanel";
    public static UpgradeMaxUI instance = null;

    public UILabel UpgradeMaxPriceLabel;

    public UILabel maxCoinAttrLabel;
    public UILabel maxPropAttrLabel;

    public GameObject playerPos;

    private GameObject playerModel;
    private int roleId;
    private Item mRole = null;

    public static void Show(int roleId, int depth = 0)
    {
        UIManager.instance.ShowPanel(Name, depth);
        // instance is set in Awake, so ShowPanel must already have created and woken the panel
        // before this line runs.
        instance.roleId = roleId;
        // Ids below 100 are shifted into the role item range: 3 becomes 103, while 105 stays 105.
        if (instance.roleId < 100)
        {
            instance.roleId += 100;
        }
        instance.mRole = ItemManager.instance.GetItem(instance.roleId);
        instance.Flush();
    }

    void Awake()
    {
        instance = this;
        // Removed again in OnDestroy, so the dispatcher keeps no handler of a destroyed panel.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
        UpgradeMaxPriceLabel.text = (GameSrvCtl.is_1_5_open()) ? "12元" : "";
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

    void OnEnable()
    {
        MusicManager.instance.PlayerSound(MusicType.UpgradeMax);
    }

    void Flush()
    {
        // Read once Show has set roleId; attr5 is read as "coin,prop" and needs both parts.
        RoleAttr _attr = RoleManager.instance.getRoleAttr(roleId);
        string attr5 = _attr.attr5;
        maxCoinAttrLabel.text = "";
        maxPropAttrLabel.text = "";
        if (!attr5.Equals(""))
        {
            string[] attrs = attr5.Split(',');
            maxCoinAttrLabel.text = attrs[0];
            maxPropAttrLabel.text = attrs[1];
        }
        // The previous model is destroyed so that models do not pile up across refreshes.
        if (playerModel != null) Destroy(playerModel);
        playerModel = RoleManager.instance.getRoleModel(roleId);
        // DontRequireReceiver lets a model without these handlers ignore the messages instead of
        // logging errors.
        playerModel.SendMessage("createSkateBoard", LTUIInterface.instance.GetRoleMaxLevel(), SendMessageOptions.DontRequireReceiver);
        playerModel.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        playerModel.SendMessage("playShowSkateboard", SendMessageOptions.DontRequireReceiver);

        if (playerModel != null)
        {
            AddRoleOnBoatPos(playerModel, playerPos.transform);
        }
    }
    void AddRoleOnBoatPos(GameObject role, Transform pos)
    {
        role.transform.parent = pos;
        role.transform.localPosition = Vector3.zero;
        role.transform.localRotation = Quaternion.identity;
        role.transform.localScale = Vector3.one;
        Renderer[] renders = role.GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in renders)
        {
            // Every child renderer moves to the UI layer, so the model renders on the same layer
            // as the panel.
            ren.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }


    void OnClose()
    {
        OnClickClose();
    }

    public void OnClickClose()
    {
        UIManager.instance.HidePanel(Name);
    }

    public void OnClickUpgradeMax()
    {

        Item item = ItemManager.instance.GetItem(roleId);
        // The pay intent is logged before the level check, so it is recorded even when the role is
        // already at max level.
        LogSender.SaveIntentPayInfo(PayReason.ONEKEYUPGRADE, item.itemId, item.Level, 3, PayPos.OneKeyUpgrade, "");

        if (item.Level < LTUIInterface.instance.GetRoleMaxLevel())
        {
            LTUIInterface.instance.PayMaxLevelUpgradeRold(roleId);
            Flush();
        }
    }

    /// <summary>
    /// mRole is the item fetched in Show; reaching max level closes the panel, and any other
    /// upgrade redraws it.
    /// </summary>
    public void OnRoleUpgradeEvent(object sender, GameEvent evt)
    {
        if (mRole.Level == LTUIInterface.instance.GetRoleMaxLevel())
        {
            OnClickClose();
        }
        else
        {
            Flush();
        }
    }
}
