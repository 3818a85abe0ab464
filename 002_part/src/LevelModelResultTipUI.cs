/*
 * Shows an end-of-level tip panel that steers the player toward buying or upgrading a pet or role,
 * based on what they already own. Show adjusts the requested tip mode against ownership, opens the
 * panel and calls ShowPage, which pauses the game, normalises the ids and runs RefreshPage.
 * RefreshPage re-checks the mode and may draw a random eligible one through CheckTipModel. It then
 * picks a target item, fills the labels and places UI models under the anchor transforms.
 * OnOkButton acts on the current mode, and item events from GameEventDispatcher rebuild models or
 * switch the panel to the none mode after a purchase. The static instance must have been set by
 * Awake before Show is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelModelResultTipUI : MonoBehaviour
{
    /// <summary>
    /// Key passed to UIManager.ShowPanel and HidePanel to open and close this panel.
    /// </summary>
    public static string Name = "LevelModelResultTipPanel";

    /// <summary>
    /// Set in Awake and used by the static Show, so Show only works once a panel instance has
    /// woken.
    /// </summary>
    public static LevelModelResultTipUI instance;
    /// <summary>
    /// Static, so it is shared by every instance; it picks which of tipFail and tipSuccess is
    /// active and which default text each Init method writes.
    /// </summary>
    public static bool isSuccess;

    /// <summary>
    /// -1 means no role chosen yet, which makes SelectBuyRole draw a random candidate. ShowPage
    /// stores values below ItemID.nimakeniba with that offset added.
    /// </summary>
    private int roleId = -1;
    /// <summary>
    /// -1 means no pet chosen yet, which makes SelectBuyPet draw a random candidate. ShowPage
    /// stores values below ItemID.Xiaoguai with that offset added.
    /// </summary>
    private int petId = -1;

    private GameObject pet;
    private GameObject role;
    private GameObject board;

    /// <summary>
    /// Current mode; RefreshPage may replace it, and OnOkButton and Refresh dispatch on it.
    /// </summary>
    private TipModel tipModel;

    public UILabel titleNameL;
    public UILabel tipInfoL;

    public UILabel successOkLabel;
    public UILabel failOkLabel;
    public UILabel successOKPrice;

    public GameObject tipFail;
    public GameObject tipSuccess;

    public GameObject failSprite;
    public GameObject noneButton;

    /// <summary>
    /// Model anchors: midPosition holds the role in the buy and upgrade screens, petPositionUp the
    /// pet in the buy-pet screen, petPosition the pet in the upgrade-pet screen, and nonePosition
    /// the role in the none screen.
    /// </summary>
    public Transform midPosition;
    public Transform petPosition;
    public Transform petPositionUp;
    public Transform nonePosition;

    private LevelModelTipAttribute levelModelTip;
    private string tipName;
    private string tipInfo;
    private int level;

    /// <summary>
    /// Registers the item event handlers; OnDestroy removes the same registrations.
    /// </summary>
    private void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("ItemUpgradeEvent", reCreateRole);

        GameEventDispatcher.addListener("ItemUpgradeEvent", reCreateRole);
        GameEventDispatcher.addListener("ItemCountChangeEvent", BuyFiveRefresh);
    }

    /// <summary>
    /// Adjusts the requested mode before anything is drawn. Any mode other than buyPet or buyRole
    /// becomes none, and a buy mode falls through to the next option when everything of its kind is
    /// already owned.
    /// </summary>
    public static void Show(bool isWin, int tipModel, int roleId, int PetId, string tipInfo = null)
    {
        // Example: buyPet requested while every pet is owned and some role is still locked becomes
        // buyRole with role 101 and a fixed text; if every role is also unlocked it becomes none
        // with no custom text.
        if ((int)TipModel.buyPet == tipModel)
        {
            if (PetManager.SharedPetManager().IsAllPetGot())
            {
                tipModel = (int)TipModel.buyRole;
                tipInfo = "天啊，大头换了这件衣服简直太帅了，难道你不这么认为么？";
                // 101 is the first entry in the list SelectBuyRole searches, so the role search
                // starts there.
                roleId = 101;
                if (LTUIInterface.instance.IsAllRoleUnlock())
                {
                    tipModel = (int)TipModel.none;
                    tipInfo = null;
                }
            }
        }
        else if ((int)TipModel.buyRole == tipModel)
        {
            if (LTUIInterface.instance.IsAllRoleUnlock())
            {
                tipModel = (int)TipModel.none;
                tipInfo = null;
            }
        }
        else
        {
            tipModel = (int)TipModel.none;
            tipInfo = null;
        }

        UIManager.instance.ShowPanel(Name);
        instance.ShowPage(isWin, tipModel, roleId, PetId, tipInfo);
    }

    public void ShowPage(bool isWin, int tipModel, int roleId, int PetId, string tipInfo)
    {
        // The game state is saved and paused before any page content is built.
        LTUIInterface.instance.SaveGameStateAndPause();

        isSuccess = isWin;
        this.tipModel = (TipModel)tipModel;
        // Ids below the offset are treated as relative and get it added, so callers may pass
        // either the relative or the offset form.
        if (roleId >= (int)ItemID.nimakeniba)
        {
            this.roleId = roleId;
        }
        else
        {
            this.roleId = roleId + (int)ItemID.nimakeniba;
        }

        if (PetId >= (int)ItemID.Xiaoguai)
        {
            this.petId = PetId;
        }
        else
        {
            this.petId = PetId + (int)ItemID.Xiaoguai;
            Debug.Log("petid is " + this.petId);
        }
        // A null tipInfo makes the Init methods fall back to their default texts for the win or
        // fail case.
        this.tipInfo = tipInfo;

        RefreshPage();
    }

    /// <summary>
    /// Destroys the previous models first, so repeated calls leave only the newly created pet and
    /// role.
    /// </summary>
    public void RefreshPage()
    {
        if (null != pet)
        {
            Destroy(pet);
        }

        if (null != role)
        {
            Destroy(role);
        }
        tipFail.SetActive(!isSuccess);
        tipSuccess.SetActive(isSuccess);

        failSprite.SetActive(!isSuccess);
        noneButton.SetActive(false);
        // First pass: drops a mode that no longer applies and clears any custom text, then draws a
        // replacement from CheckTipModel. The mode no longer applies when everything of its kind
        // is owned, there is no pet on board, the on-board pet is at Level 25 or more, or the
        // current role is at Level 5 or more.
        switch (tipModel)
        {
            case TipModel.buyPet:
            if (PetManager.SharedPetManager().IsAllPetGot())
                {
                    tipInfo = null;
                    tipModel = CheckTipModel();
                }
                break;
            case TipModel.buyRole:
                if (LTUIInterface.instance.IsAllRoleUnlock())
                {
                    tipInfo = null;
                    tipModel = CheckTipModel();
                }
                break;
            case TipModel.upgradePet:
                // The on-board id is checked through GameDataManager, but the level is read for
                // PetManager.m_OnBoatPetId.
                if (GameDataManager.getVali(G_DataType.nOnBoatPetId) == -1 || PetManager.SharedPetManager().GetPetAttribute(PetManager.SharedPetManager().m_OnBoatPetId).Level >= 25)
                {
                    tipInfo = null;
                    tipModel = CheckTipModel();
                }
                break;
            case TipModel.upgradeRole:
                int roleid = GameDataManager.getCurrentRoleId();
                Item roleItem = ItemManager.instance.GetItem(roleid);
                if (roleItem.Level >= 5)
                {
                    tipInfo = null;
                    tipModel = CheckTipModel();
                }
                break;
        }

        // Second pass: for the final mode, picks the target item, fills the labels and creates the
        // models.
        switch (tipModel)
        {
            case TipModel.buyPet:
                if (PetManager.SharedPetManager().IsAllPetGot())
                {
                    tipModel = CheckTipModel();
                }
                SelectBuyPet();
                InitBuyPetUI();
                CreatePetAndRole();
                break;
            case TipModel.upgradePet:
                SelectUpgradePet();
                InitUpgradePeTUI();
                CreatePet();
                break;
            case TipModel.buyRole:
                if (LTUIInterface.instance.IsAllRoleUnlock())
                {
                    tipModel = CheckTipModel();
                }
                SelectBuyRole();
                InitBuyRoleUI();
                CreateRole();
                break;
            case TipModel.upgradeRole:
                SelectUpgradeRole();
                InitUpgradeRoleUI();
                CreateRole();
                break;
            // The none mode places the selected role at nonePosition instead of showing a purchase
            // target.
            case TipModel.none:
                InitNoneUI();
                CreateNoneRole();
                break;
        }
    }


    /// <summary>
    /// Redraws labels and models for the current mode without RefreshPage's eligibility checks or
    /// its up-front destruction of both models. In the none case only the labels change, so models
    /// created earlier stay visible.
    /// </summary>
    private void Refresh()
    {
        tipFail.SetActive(!isSuccess);
        tipSuccess.SetActive(isSuccess);

        switch (tipModel)
        {
            case TipModel.buyPet:
                SelectBuyPet();
                InitBuyPetUI();
                CreatePetAndRole();
                break;
            case TipModel.upgradePet:
                SelectUpgradePet();
                InitUpgradePeTUI();
                CreatePet();
                break;
            case TipModel.buyRole:
                SelectBuyRole();
                InitBuyRoleUI();
                CreateRole();
                break;
            case TipModel.upgradeRole:
                SelectUpgradeRole();
                InitUpgradeRoleUI();
                CreateRole();
                break;
            case TipModel.none:
                InitNoneUI();
                break;
        }
    }


    /// <summary>
    /// Always hides this panel. Only when LTUIInterface reports IsResult does it also hide the
    /// in-run panels and load the menu scene, with OnMenuLoaded as the callback.
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);

        if (!LTUIInterface.instance.IsResult)
        {
            return;
        }

        UIManager.instance.HidePanel("ResurrectPanel");
        UIManager.instance.HidePanel("GameRunPanel");
        UIManager.instance.HidePanel("ModelLevelGamePanel");
        LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
    }

    /// <summary>
    /// Runs after the menu scene loads; GameObject.Find needs an active object named Start there,
    /// or the SendMessage call has no target.
    /// </summary>
    void OnMenuLoaded()
    {
        Debug.Log("GameOverUI : OnMenuLoaded");
        UIManager.instance.HidePanel("GameOverPanel");
        GameObject.Find("Start").SendMessage("BackZoomIn");
    }

    /// <summary>
    /// Only sets the shared flag; the visible tips change on the next RefreshPage or Refresh.
    /// </summary>
    public void SetIsWin(bool win)
    {
        isSuccess = win;
    }

    /// <summary>
    /// Draws the values 1 to 4, cast to TipModel, without replacement, and returns the first mode
    /// that still applies; returns none once every candidate has been removed. Example: with all
    /// pets owned and all roles unlocked, both buy modes are dropped when drawn, and the result is
    /// whichever upgrade mode applies, or none.
    /// </summary>
    TipModel CheckTipModel()
    {
        int[] tmpArray = { 1, 2, 3, 4 };
        List<int> subArray = new List<int>(tmpArray);
        int index = -1;
        TipModel candidate = TipModel.buyPet;
        while (subArray.Count != 0)
        {
            index = Random.Range(0, subArray.Count);
            candidate = (TipModel)subArray[index];
            switch (candidate)
            {
                case TipModel.buyPet:
                    if (PetManager.SharedPetManager().IsAllPetGot())
                    {
                        subArray.RemoveAt(index);
                        // A custom text belongs to the requested buy mode, so it is cleared once
                        // that mode is ruled out and is not shown under a different mode.
                        if (tipInfo != null)
                        {
                            tipInfo = null;
                        }
                    }
                    else
                    {
                        return candidate;
                    }
                    break;
                case TipModel.upgradePet:
                    // Eligibility here uses m_EvoLevel of 5 or more, whereas RefreshPage tests
                    // Level against 25 for the same mode.
                    if (PetManager.SharedPetManager().m_OnBoatPetId == -1 || PetManager.SharedPetManager().GetPetAttribute(PetManager.SharedPetManager().m_OnBoatPetId).m_EvoLevel >= 5)
                    {
                        subArray.RemoveAt(index);
                    }
                    else
                    {
                        return candidate;
                    }
                    break;
                case TipModel.buyRole:
                    if (LTUIInterface.instance.IsAllRoleUnlock())
                    {
                        subArray.RemoveAt(index);
                        if (tipInfo != null)
                        {
                            tipInfo = null;
                        }
                    }
                    else
                    {
                        return candidate;
                    }
                    break;
                case TipModel.upgradeRole:
                    int roleid = GameDataManager.getCurrentRoleId();
                    Item roleItem = ItemManager.instance.GetItem(roleid);
                    if (roleItem.Level >= 5)
                    {
                        subArray.RemoveAt(index);
                    }
                    else
                    {
                        return candidate;
                    }
                    break;
            }
        }
        return TipModel.none;

    }

    void InitBuyPetUI()
    {
        // The button caption depends on GameSrvCtl.is3Special; the win and fail buttons get the
        // same text.
        successOkLabel.text = failOkLabel.text = GameSrvCtl.is3Special() ? "立即购买" : "立即拥有";
        successOKPrice.text = "80钻石";
        // The price is shown only in the two buy modes.
        successOKPrice.gameObject.SetActive((TipModel.buyPet == tipModel) || (TipModel.buyRole == tipModel));
        // A custom text replaces the default one; the title is written only in the default
        // branches, so with custom text the title keeps its previous value.
        if (tipInfo != null)
        {
            tipInfoL.text = tipInfo;
        }
        else if (isSuccess)
        {
            titleNameL.text = "小贴士";
            tipInfoL.text = "大头好喜欢这个宠物，满足大头的愿望吧！";
        }
        else
        {
            titleNameL.text = "小贴士";
            tipInfoL.text = "又失败了，赶紧拥有此宠物，更强的属性更炫的技能！";
        }
    }

    void InitUpgradePeTUI()
    {
        // Only the price text is cleared; the active state of the price object stays as the last
        // buy screen left it.
        successOKPrice.text = "";
        successOkLabel.text = failOkLabel.text = "前往进化";
        if (tipInfo != null)
        {
            tipInfoL.text = tipInfo;
        }
        else if (isSuccess)
        {
            titleNameL.text = "小贴士";
            tipInfoL.text = "我想换个头饰了，能帮我换一下吗？我会加倍努力侍候在你身边！";
        }
        else
        {
            titleNameL.text = "小贴士";
            tipInfoL.text = "又失败了，快去进化宠物吧，更强的属性，更炫酷的技能！";
        }
    }

    void InitBuyRoleUI()
    {
        successOkLabel.text = failOkLabel.text = GameSrvCtl.is3Special() ? "立即购买" : "立即拥有";
        // Role 104 gets a different price text from every other role.
        successOKPrice.text = roleId == 104 ? "120钻石" : "70钻石";
        successOKPrice.gameObject.SetActive((TipModel.buyPet == tipModel) || (TipModel.buyRole == tipModel));
        if (tipInfo != null)
        {
            tipInfoL.text = tipInfo;
        }
        else if (isSuccess)
        {
            titleNameL.text = "小贴士";
            tipInfoL.text = "天啊，大头换了这件衣服简直太帅了，难道你不这么认为么？";
        }
        else
        {
            titleNameL.text = "小贴士";
            tipInfoL.text = "又失败了，赶快拥有此角色，更强的属性，更炫酷的技能！";
        }
    }

    void InitUpgradeRoleUI()
    {
        successOKPrice.text = "";
        successOkLabel.text = failOkLabel.text = "前往升级";
        if (tipInfo != null)
        {
            tipInfoL.text = tipInfo;
        }
        else if (isSuccess)
        {
            titleNameL.text = "小贴士";
            tipInfoL.text = "大头又有新需求了，想拥有更强的体魄。";
        }
        else
        {
            titleNameL.text = "小贴士";
            tipInfoL.text = "又失败了，还不抓紧时间让大头锻炼身体，下回就不会这样了！";
        }
    }

    /// <summary>
    /// Hides both result tips and shows noneButton instead. Unlike the other Init methods, it
    /// writes the title in every branch.
    /// </summary>
    void InitNoneUI()
    {
        tipFail.SetActive(false);
        tipSuccess.SetActive(false);

        noneButton.SetActive(true);

        successOKPrice.text = "";
        titleNameL.text = "小贴士";

        if (tipInfo != null)
        {
            tipInfoL.text = tipInfo;
        }
        else if (!isSuccess)
        {
            tipInfoL.text = "失败了，继续加油吧。。。大头！";
        }
        else
        {
            tipInfoL.text = "继续加油吧。。。大头！";
        }
    }

    /// <summary>
    /// Places the pet under petPositionUp and the current role (not roleId) at midPosition. It then
    /// starts PlayNeedPetAnim by name, which sends messages to pet after 0.1 seconds, so pet must
    /// still exist by then.
    /// </summary>
    void CreatePetAndRole()
    {
        if (null != pet)
        {
            Destroy(pet);
        }

        if (null != role)
        {
            Destroy(role);
        }
        // petId is turned back into a relative index when it is at or above ItemID.Xiaoguai.
        pet = PetModelManager.SharedPetModelManager().GetPetModelInLevel(petId >= (int)ItemID.Xiaoguai ? petId - (int)ItemID.Xiaoguai : petId, ModelType.UI);

        GameUtil.SetGameObjectLayer(pet, 20);
        pet.transform.parent = petPositionUp;
        pet.transform.localPosition = Vector3.zero;
        // A model named PetEgg is shrunk to 0.002 scale; every other pet keeps unit scale.
        if (pet.name == "PetEgg")
        {
            pet.transform.localScale = new Vector3(0.002f, 0.002f, 0.002f);
        }
        else
        {
            pet.transform.localScale = Vector3.one;
        }
        pet.transform.localRotation = Quaternion.Euler(Vector3.zero);

        role = RoleManager.instance.getRoleModel(GameDataManager.getCurrentRoleId());

        GameUtil.SetGameObjectLayer(role, 20);
        role.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        role.transform.parent = midPosition;
        role.transform.localPosition = Vector3.zero;
        role.transform.localScale = Vector3.one;
        role.transform.localRotation = Quaternion.Euler(Vector3.zero);


        // Here the offset is subtracted without the range check used for the model lookup.
        LTUIInterface.instance.PlayPetAnim(petId - (int)ItemID.Xiaoguai);
        StartCoroutine("PlayNeedPetAnim");
    }

    /// <summary>
    /// Used for the upgrade-pet screen and again whenever a pet item is upgraded, so the model
    /// reflects the new state.
    /// </summary>
    void CreatePet()
    {
        if (null != pet)
        {
            Destroy(pet);
        }
        pet = PetModelManager.SharedPetModelManager().GetUIPetModel(petId >= (int)ItemID.Xiaoguai ? petId - (int)ItemID.Xiaoguai : petId);

        GameUtil.SetGameObjectLayer(pet, 20);
        pet.transform.parent = petPosition;
        pet.transform.localPosition = Vector3.zero;
        pet.transform.localScale = Vector3.one;
        pet.transform.localRotation = Quaternion.Euler(Vector3.zero);
        LTUIInterface.instance.PlayPetAnim(petId - (int)ItemID.Xiaoguai);
    }

    /// <summary>
    /// Reads the role's level first so createSkateBoard can build the board that matches it. Every
    /// message uses DontRequireReceiver, so a model without a handler ignores it.
    /// </summary>
    void CreateRole()
    {
        if (null != role)
        {
            Destroy(role);
        }

        int roleLevel = LTUIInterface.instance.GetRoleLevel(roleId);

        role = RoleManager.instance.getRoleModel(roleId);
        role.SendMessage("createSkateBoard", roleLevel, SendMessageOptions.DontRequireReceiver);
        role.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        role.transform.parent = midPosition;
        role.transform.localPosition = Vector3.zero;
        role.transform.localScale = Vector3.one;
        role.transform.localRotation = Quaternion.Euler(Vector3.zero);
        GameUtil.SetGameObjectLayer(role,20);
        role.SendMessage("playShowSkateboard", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Same setup as CreateRole, but playShowSkateboard gets a random 1 or 2 (the integer
    /// Random.Range excludes the upper bound). Because that message uses the default options, a
    /// model without the handler logs an error.
    /// </summary>
    void CreateRoleAndBoard()
    {
        int roleLevel = LTUIInterface.instance.GetRoleLevel(roleId);
        if (null != role)
        {
            Destroy(role);
        }

        role = RoleManager.instance.getRoleModel(roleId);

        role.SendMessage("createSkateBoard", roleLevel, SendMessageOptions.DontRequireReceiver);
        role.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        role.transform.parent = midPosition;
        role.transform.localPosition = Vector3.zero;
        role.transform.localScale = Vector3.one;
        role.transform.localRotation = Quaternion.Euler(Vector3.zero);
        GameUtil.SetGameObjectLayer(role, 20);

        role.SendMessage("playShowSkateboard", UnityEngine.Random.Range(1, 3));
    }

    /// <summary>
    /// Overwrites roleId with the selected role. It does not destroy an earlier role itself and
    /// relies on RefreshPage having done so.
    /// </summary>
    void CreateNoneRole()
    {
        roleId = LTUIInterface.instance.GetSelectedRoleId();
        int roleLevel = LTUIInterface.instance.GetRoleLevel(roleId);

        role = RoleManager.instance.getRoleModel(roleId);
        role.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        role.SendMessage("PlayRoleFailAnim", SendMessageOptions.DontRequireReceiver);

        role.transform.parent = nonePosition;
        role.transform.localPosition = Vector3.zero;
        role.transform.localScale = Vector3.one;
        role.transform.localRotation = Quaternion.Euler(Vector3.zero);
        GameUtil.SetGameObjectLayer(role, 20);
    }

    IEnumerator PlayRoleFailAnim()
    {
        yield return new WaitForSeconds(2.0f);
        LTUIInterface.instance.mInf.PlayRoleFailAnim();
    }

    IEnumerator PlayPetAnim()
    {
        yield return new WaitForSeconds(0.1f);
        LTUIInterface.instance.mInf.PlayChoiceAnima(petId - (int)ItemID.Xiaoguai);
    }

    /// <summary>
    /// Waits 0.1 seconds before telling the pet model its relative id and asking it to update its
    /// dress.
    /// </summary>
    IEnumerator PlayNeedPetAnim()
    {
        yield return new WaitForSeconds(0.1f);
        LTUIInterface.instance.mInf.PlayNeedPetAni();
        pet.SendMessage("setPetId", petId - (int)ItemID.Xiaoguai, SendMessageOptions.DontRequireReceiver);
        pet.SendMessage("updatePetDress", SendMessageOptions.DontRequireReceiver);
    }

    IEnumerator PlayRoleAnim()
    {
        yield return new WaitForSeconds(0.1f);
        LTUIInterface.instance.mInf.PlayRoleChoiceAnima(2);
    }

    /// <summary>
    /// Searches pet ids 31 to 35 for one with an item count of 0 or less. It starts from petId when
    /// one is set, otherwise from a random entry. Each miss removes that id, draws another at
    /// random and clears the custom text. Example: if petId is 33 and 33 is owned, the search
    /// continues from a random one of 31, 32, 34 and 35.
    /// </summary>
    void SelectBuyPet()
    {
        int[] tmpArray = { 31, 32, 33, 34, 35 };
        List<int> subArray = new List<int>(tmpArray);

        bool isUnLockPet = false;
        int index = 0;
        int nextPetId = 0;
        while (subArray.Count != 0)
        {
            if (petId == -1)
            {
                index = Random.Range(0, subArray.Count);
                nextPetId = subArray[index];
            }
            else
            {
                // Only the first pass uses the preset petId; later passes use the id drawn at the
                // end of the previous pass.
                if (!isUnLockPet)
                    nextPetId = petId;

                index = subArray.IndexOf(nextPetId);
            }


            // On a hit, petId keeps the raw list value; if every candidate is owned, petId is left
            // unchanged.
            if (PetManager.SharedPetManager().GetPetItem(nextPetId).Count <= 0)
            {
                petId = nextPetId;
                Debug.Log("now selected buy pet is" + petId);
                return;
            }

            isUnLockPet = true;

            subArray.RemoveAt(index);

            index = Random.Range(0, subArray.Count);
            nextPetId = subArray[index];

            if (tipInfo != null)
            {
                tipInfo = null;
            }
        }
    }

    void SelectUpgradePet()
    {
        petId = PetManager.SharedPetManager().m_OnBoatPetId;
        Debug.Log("now selected upgrade petid is" + petId);
    }

    /// <summary>
    /// Same search as SelectBuyPet over roles 101 to 104, using IsRoleUnlock. A preset roleId
    /// missing from the list leaves index at 0, so the search starts at 101. If every role is
    /// unlocked, roleId is left unchanged.
    /// </summary>
    void SelectBuyRole()
    {
        int[] tmpArray = { 101, 102, 103, 104 };
        List<int> subArray = new List<int>(tmpArray);

        bool isUnLockRole = false;
        int index = 0;
        while (subArray.Count != 0)
        {
            if (roleId == -1)
            {
                index = Random.Range(0, subArray.Count);
            }
            else
            {
                // Only the first pass uses the preset roleId; after a miss the index drawn at the
                // bottom of the loop is used.
                if (!isUnLockRole)
                {
                    if (subArray.Contains(roleId))
                    {
                        index = subArray.IndexOf(roleId);
                    }
                }

                Debug.Log("index " + index);
            }

            int nextRoleId = subArray[index];

            if (!LTUIInterface.instance.IsRoleUnlock(nextRoleId))
            {
                roleId = nextRoleId;
                Debug.Log("now selected buy roleid is" + roleId);
                return;
            }

            isUnLockRole = true;

            subArray.RemoveAt(index);

            // When the list has just become empty, this draws 0 from an empty range, and the loop
            // then ends without indexing.
            index = Random.Range(0, subArray.Count);

            if (tipInfo != null)
            {
                tipInfo = null;
            }
        }
    }

    void SelectUpgradeRole()
    {
        roleId = GameDataManager.getCurrentRoleId();
        Debug.Log("now selected upgrade roleid is" + roleId);
    }

    /// <summary>
    /// Acts on the current mode: buy the pet, open EvolveUI or UpgradeUI at depth 600, start paying
    /// for a role, or close the panel in the none mode.
    /// </summary>
    public void OnOkButton()
    {
        switch (tipModel)
        {
            case TipModel.buyPet:
                BuyPet();
                break;
            case TipModel.upgradePet:
                // Ids of 100 or more are reduced by 100 before being passed as the selected pet.
                PetManager.SharedPetManager().SetSelectedPetId((petId >= 100 ? (petId - 100) : petId));
                UIManager.instance.ShowPanel(EvolveUI.name, 600);
                if (UIManager.instance.GetPanel(EvolveUI.name) != null)
                {
                    UIManager.instance.GetPanel(EvolveUI.name).SendMessage("Refresh", SendMessageOptions
                        .DontRequireReceiver);
                }
                break;
            case TipModel.buyRole:
                // The intent log always receives the role id in its 100-or-more form.
                if (roleId >= 100)
                {
                    LogSender.SaveIntentPayInfo(PayReason.unlockrole, roleId, -1, 1, PayPos.model_level_result, "");
                }
                else
                {
                    LogSender.SaveIntentPayInfo(PayReason.unlockrole, 100 + roleId, -1, 1, PayPos.model_level_result, "");
                }
                LTUIInterface.instance.PayUnlockRole(roleId, false);
                // If the unlock has already completed, the panel switches to the none mode here;
                // otherwise BuyFiveRefresh does so when the role's item count changes.
                if (LTUIInterface.instance.IsRoleUnlock(roleId))
                {
                    RefreshAfterBuyRole();
                }
                break;
            case TipModel.upgradeRole:
                UpgradeUI.Show(GameDataManager.getCurrentRoleId(), EnterUpgradeUIReason.Level_Model, 600);
                break;
            case TipModel.none:
                OnClose();
                break;
        }
    }

    /// <summary>
    /// Prices come from the pet's pay config. With no coin, diamond or money price, the pet is paid
    /// for in fragments, and if the player has too few the egg screen opens. Otherwise coin is
    /// tried first, then diamond. A failed charge starts a purchase whose callback calls BuyPet
    /// again.
    /// </summary>
    void BuyPet(bool force = false)
    {
        // Ids of 31 or more are turned back into a relative index for the attribute lookup.
        PetAttribute pa = PetManager.SharedPetManager().GetPetAttribute(petId >= 31 ? petId - 31 : petId);
        PetConfig petConfig = pa.m_Config;
        Item petItem = PetManager.SharedPetManager().GetPetItem(petId - 31);

        PayConfigItem payconfigitem = PayConfigManager.getPayConfig(petConfig.payConfigId);

        // True when any of the coin, diamond or real-money prices is set.
        bool l_bPetRMBPrice = payconfigitem.priceInCoin > 0 || payconfigitem.priceInDiamond > 0 || payconfigitem.priceInMoney > 0;

        if (!l_bPetRMBPrice)
        {
            if (ItemManager.instance.UseItem((ItemID)payconfigitem.buyInFragmentId, payconfigitem.priceInFragment))
            {
                PetManager.SharedPetManager().AddItem((int)petItem.itemId, 1);
                MsgSaveManager.save(MsgSaveTag.nPetOwnNum, MsgSaveManager.getInt(MsgSaveTag.nPetOwnNum) + 1);
            }
            else
            {
                OpenEggUI.Show(petItem.itemId, 1000, true);
            }
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.unlockrole, petItem.itemId, 1, -1, PayPos.model_level_result, "");
            // 0 means no in-game currency price, so the charge step below is skipped unless force
            // is set.
            ItemID itemId = 0;
            int buyInLess = 0;
            if (payconfigitem.priceInCoin > 0)
            {
                itemId = ItemID.coin;
                buyInLess = payconfigitem.priceInCoin;
            }
            else if (payconfigitem.priceInDiamond > 0)
            {
                itemId = ItemID.diamond;
                buyInLess = payconfigitem.priceInDiamond;
            }

            // force is true only after a successful real-money payment. In that case the pet is
            // granted without charging any in-game currency.
            if (itemId > 0 || force)
            {
                if (force || ItemManager.instance.UseItem(itemId, buyInLess))
                {
                    PetManager.SharedPetManager().AddItem((int)petItem.itemId, 1);
                    // Each grant raises the saved owned-pet counter by one.
                    MsgSaveManager.save(MsgSaveTag.nPetOwnNum, MsgSaveManager.getInt(MsgSaveTag.nPetOwnNum) + 1);
                   
                    return;
                }
            }

            // A real-money price buys the pet itself; otherwise the lacking currency is bought,
            // for priceInLess, and the pet purchase is retried.
            if (payconfigitem.priceInMoney > 0)
            {
                PaymentManager.instance.StartBuyItem(-1, petId, 1, LackOfPetResult);
            }
            else
            {
                PaymentManager.instance.StartBuyItem(-1, (int)itemId, payconfigitem.priceInLess, LackOfMoneyResult);
            }
        }
    }

    /// <summary>
    /// After the missing currency is bought, retries the normal purchase, which now charges coin or
    /// diamond; a failed payment is ignored.
    /// </summary>
    void LackOfMoneyResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
            BuyPet();
        }
    }

    /// <summary>
    /// After a successful real-money payment, grants the pet through the force path.
    /// </summary>
    void LackOfPetResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {            
            BuyPet(true);
        }
    }

    void BuyPetResult()
    {
        // Hides the loading panel and switches to the none screen; RefreshAfterBuyPet already
        // calls Refresh, so the page is redrawn twice.
        UIManager.instance.HidePanel(LoadingAllPetAssetUI.Name);
        RefreshAfterBuyPet();
        Refresh();
    }

    public void RefreshAfterBuyPet()
    {
        // Switching to none shows the closing text; the models stay because Refresh does not
        // destroy them.
        tipModel = TipModel.none;
        Refresh();
    }

    public void RefreshAfterEvolve()
    {
        // Needs pet to exist; the pet model updates itself in response to the message.
        pet.SendMessage("UpdatePetModel", true, SendMessageOptions.DontRequireReceiver);
    }

    public void RefreshAfterBuyRole()
    {
        // The bought role becomes the selected one before the page switches to the none mode.
        LTUIInterface.instance.SelectRole(roleId);
        tipModel = TipModel.none;
        Refresh();
    }

    /// <summary>
    /// Handles ItemUpgradeEvent. Any pet upgrade rebuilds the pet model; an upgrade of the shown
    /// role rebuilds it with a board for its new level. The role match compares against roleId in
    /// its offset form, as ShowPage stores it.
    /// </summary>
    void reCreateRole(object sender, GameEvent evt)
    {
        ItemUpgradeEvent upgradeEvent = (ItemUpgradeEvent)evt;
        ItemID itemId = upgradeEvent.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        if (item.tag == "pet")
        {
            CreatePet();
        }
        else if ((int)itemId == roleId)
        {
            CreateRoleAndBoard();
        }
    }

    /// <summary>
    /// Handles ItemCountChangeEvent. Any pet item change switches to the none mode; a change to the
    /// shown role's item selects that role and does the same. An item that matches both runs both
    /// refreshes.
    /// </summary>
    void BuyFiveRefresh(object sender, GameEvent evt)
    {
        ItemCountChangeEvent countEvent = (ItemCountChangeEvent)evt;
        int itemId = (int)countEvent.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        if (item.tag == "pet")
        {
            RefreshAfterBuyPet();
        }
        if (item.itemId == roleId)
        {
            RefreshAfterBuyRole();
        }
    }

    /// <summary>
    /// Removes the registrations made in Awake so the dispatcher stops calling into a destroyed
    /// panel.
    /// </summary>
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", reCreateRole);

        GameEventDispatcher.removeListener("ItemUpgradeEvent", reCreateRole);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", BuyFiveRefresh);
    }
}
