/*
 * Gallery panel that places a display model of every configured pet under slots named Pet1, Pet2
 * and so on. One button's text and action depend on whether all models and the atlas are loaded.
 * Opening the panel rebuilds the models and may pop a gift offer. The button closes the panel,
 * opens a model download panel, or starts a background download that calls Refresh again when it
 * is done. Closing returns to the pet choice panel.
 */
using System;
using UnityEngine;
using LitJson;

public class PetAtlasUI : MonoBehaviour {
    public static string Name = "PetAtlasPanel";
    public Transform pets;
    /// <summary>
    /// Indexed by pet id; each entry holds whatever GetPetModel returned, even when no slot was
    /// found for it.
    /// </summary>
    public GameObject[] petModels;
    private PetManager petMgr;
    private int petId = 0;

    public UILabel okBtnLabel;
    public GameObject tipLabel;

    public bool isPetShowAll = false;

    void OnEnable()
    {
        petMgr = PetManager.SharedPetManager();
        Refresh();
		ShowGift();

    }


	private void ShowGift(){
		for(int i = 0;i < 5;i++){
			// Checks five consecutive item ids from PetTxt_executive, and each missing one gets
			// its own roll, so several missing items raise the chance of the offer, which shows at
			// most once per call.
			if(ItemManager.instance.GetItem(ItemID.PetTxt_executive+i).Count <= 0){
				int nP = ServerData.GetIntParam(GameSrvCtl.strRoleUI_LiBaoRate,100);
				// Integer Random.Range excludes 100 and gives 1 to 99, so the default rate of 100
				// always passes and a rate of 1 or less never does; the offer also needs more than
				// five games played.
				if(UnityEngine.Random.Range(1,100) < nP 
					&& MsgSaveManager.getInt(MsgSaveTag.nPlayerGameCount) > 5
				   && !PetManager.SharedPetManager().isForMi){
					UIManager.instance.ShowPanel("GifPanel", 1000);
					GifUI.instance.showByType(LibaoType.petLibao);
					return;
				}
			}
		}
	}

    public void Refresh()
    {
        int petCount = petMgr.m_PetConfigs.m_TotalPetCount;
        int i;
        if (petModels != null)
        {
            // Old models are destroyed before the array is replaced, so reopening the panel does
            // not stack new models on the old ones in the slots.
            for (i = 0; i < petModels.Length; i++) UnityEngine.Object.Destroy(petModels[i]);
        }
        petModels = null;
        petModels = new GameObject[petCount];
        for (i = 0; i < petCount; i++)
        {
            InitPetModel(i);
        }

        isPetShowAll = PetModelManager.SharedPetModelManager().IsAllPetLoaded();
        if (isPetShowAll)
        {
            okBtnLabel.text = "好的";
            tipLabel.SetActive(false);
        } else if (!petMgr.IsPetAtlasLoad)
        {
            // In this branch tipLabel keeps whatever active state it already had.
            okBtnLabel.text = "下载有礼";
        } else
        {
            okBtnLabel.text = "更新宠物";
            tipLabel.SetActive(false);
        }
    }
    
    public void OnClose()
    {
        // A visible gift panel is closed first, so one close press dismisses only the gift and
        // leaves the gallery open.
        if (UIManager.instance.GetPanel("GifPanel") != null && UIManager.instance.GetPanel("GifPanel").activeSelf)
        {
            UIManager.instance.HidePanel("GifPanel", false);
            return;
        }

        UIManager.instance.HidePanel(Name, false);
        PetChooseUI.Show();
    }

    public void OkBtnClick()
    {
        if (isPetShowAll)
        {
            OnClose();
        }
        else
        {
            if (!petMgr.IsPetAtlasLoad)
            {
                // open loadmodelUI to update all pet model
                if (! PaymentManager.instance.paymentSdk.isHaveInternet)
                    UIManager.instance.showAlertTip("网络未连接");
                else
                    UIManager.instance.ShowPanel(PetloadModelUI.Name, 500);
            }
            else
            {
                // start download all pet asset files in background
                if (!PaymentManager.instance.paymentSdk.isHaveInternet)
                    UIManager.instance.showAlertTip("网络未连接");
                else
                {
                    UIManager.instance.ShowPanel("LoadingAllPetAssetPanel", 500);
                    // Refresh is passed as the completion callback so the gallery rebuilds itself
                    // after the download.
                    PetModelManager.SharedPetModelManager().InitAllPetPrefabs(Refresh);
                }
            }
        }
    }

    public void UpdatePetModel(int petId)
    {
        if (petModels[petId] != null)
        {
            PetModelCtrl petModelCtrl = petModels[petId].GetComponent<PetModelCtrl>();
            if (petModelCtrl != null)
                petModelCtrl.UpdatePetModel();
        }
        else
            InitPetModel(petId);

        // Only the flag is updated; the button label keeps its old text until Refresh runs.
        isPetShowAll = PetModelManager.SharedPetModelManager().IsAllPetLoaded();
    }

    private void InitPetModel(int petId)
    {
        if (petModels[petId] != null)
            UnityEngine.Object.Destroy(petModels[petId]);

        // Slots are one-based: pet id 0 goes under Pet1.
        Transform petParents = pets.FindChild("Pet" + (petId + 1));
        GameObject petModel = PetModelManager.SharedPetModelManager().GetPetModel(petId, ModelType.PET_MODEL_SELECT_ICON);

        if (petParents != null && petModel != null)
        {
            GameUtil.SetGameObjectLayer(petModel, LayerMask.NameToLayer("UI"));
            petModel.transform.parent = petParents;
            petModel.transform.localPosition = Vector3.zero;
            petModel.transform.localRotation = Quaternion.identity;
            petModel.transform.localScale = Vector3.one;
            if (petModel.gameObject.name == "PetEgg")
                foreach (Transform child in petModel.transform)
                {
                    // Egg models get a fixed local position for each child so they sit within the
                    // slot.
                    child.localPosition = new Vector3(-14.3f, 65f, -100f);
                }

            Transform parent = pets.FindChild("Pet" + (petId + 1));
            parent.FindChild("shadow").gameObject.SetActive(false);
        }
        petModels[petId] = petModel;
    }

    public void GetPetBtnClick()
    {
        UIManager.instance.HidePanel(Name, false);
        OpenEggUI.Show(OpenEggFrom.MAIN, 500);
    }
}
