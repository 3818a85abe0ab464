/*
 * Result panel shown after a pet exchange. It names the pet for curPetID and either suggests
 * another pet to draw, with Go Back and Go On buttons, or shows a single Sure button when no
 * suggestion applies. Go On hands the suggested pet id to PetChooseUI, which opens the egg draw
 * for it.
 */
using UnityEngine;

public class PetExchangeOKUI : MonoBehaviour
{
    public static string PanelName = "PetExchangeOKPanel";
    /// <summary>
    /// Item id of the pet just obtained, set by PetChooseUI before the panel is shown.
    /// </summary>
    public static int curPetID;
    
    public UILabel currPetDesc;
    public UILabel nextPetDesc;
    public UILabel currPetDescOnly;


    public GameObject LayTwoLine;

    public GameObject BtnGoBack;
    public GameObject BtnSure;
    public GameObject BtnGoOn;

    /// <summary>
    /// Parallel arrays: index i pairs a pet's item id with its fragment's item id.
    /// </summary>
    private int[] vecPetItemID = { 31, 32, 33, 34, 35 };
    private int[] vecPetFragID = { 1040, 1041, 1042, 1043, 1044 };
    private int nToShowPetID;

    void Awake()
    {
    }

    void OnEnable()
    {
        Item petItemCur = ItemManager.instance.GetItem(curPetID);
        // The next pet cycles through the ids: 35 wraps to 31, and any other id adds one.
        int nNextPetID = (35 == curPetID) ? 31 : (curPetID + 1);
        Item petItemNext = ItemManager.instance.GetItem(nNextPetID);
        nToShowPetID = petItemNext.itemId;

        if (petItemNext.Count > 0)
        {
            // With the next pet owned, the first other unowned pet with at least one fragment
            // becomes the suggestion; for curPetID 35 with 31 owned, 32, 33 and 34 are checked in
            // that order.
            for (int i = 0; i < vecPetFragID.Length; ++i)
            {
                if (vecPetItemID[i] == curPetID || vecPetItemID[i] == nNextPetID)
                    continue;
                Item fragItem = ItemManager.instance.GetItem(vecPetFragID[i]);
                petItemNext = ItemManager.instance.GetItem(vecPetItemID[i]);
                if (petItemNext.Count <= 0 && fragItem.Count > 0)
                {
                    // 两个按钮+文字
                    BtnGoBack.SetActive(true);
                    BtnGoOn.SetActive(true);
                    BtnSure.SetActive(false);
                    currPetDesc.text = "恭喜你兑换成功：" + petItemCur.name;
                    nextPetDesc.text = "再抽一次即可获得：" + petItemNext.name;
                    LayTwoLine.active = true;
                    currPetDescOnly.active = false;
                    nToShowPetID = petItemNext.itemId;
                    return;
                }
            }

            // 一个按钮+文字
            BtnGoBack.SetActive(false);
            BtnGoOn.SetActive(false);
            BtnSure.SetActive(true);
            LayTwoLine.active = false;
            currPetDescOnly.active = true;
            currPetDescOnly.text = "恭喜你兑换成功：" + petItemCur.name;

        }
        else
        {
            // 两个按钮+文字
            BtnGoBack.SetActive(true);
            BtnGoOn.SetActive(true);
            BtnSure.SetActive(false);
            currPetDesc.text = "恭喜你兑换成功：" + petItemCur.name;
            nextPetDesc.text = "再抽一次即可获得：" + petItemNext.name;
            LayTwoLine.active = true;
            currPetDescOnly.active = false;
        }
    }

    void OnClose()
    {
    }

    void ClearData()
    {
        curPetID = -1;
    }

    public void OnClickGoBack()
    {
        UIManager.instance.HidePanel(PanelName, false);
    }

    public void OnClickGoOn()
    {
        // OnClickNext moves the choice screen first, then OnClickPetLotteryWithoutLogo replaces
        // petId with the suggested pet's index.
        PetChooseUI.instance.OnClickNext();
        UIManager.instance.HidePanel(PanelName, false);
        PetChooseUI.instance.OnClickPetLotteryWithoutLogo(nToShowPetID);
    }
}
