/*
 * Lets the player trade collected debris for equipment or roles. Each showing rebuilds modelArr
 * from the exchangeConfig strings. SetData then writes each entry's debris count, progress bar,
 * name and icons into the matching slot of items, so items needs at least as many entries as
 * exchangeConfig. A button click maps its name to an entry and checks the debris count. When
 * enough is held, it removes that debris and grants the result.
 */
using UnityEngine;

//exchange equipments with debris
public class ExchangePanelUI : MonoBehaviour {

    public static ExchangePanelUI instance;

    public GameObject[] items;

    public GameObject goodsReward;

    public ExchangeModel[] modelArr;

    public UIScrollView scrollView;

    public static void show(bool withToyCard = true, int priority = 0)
    {
        UIManager.instance.ShowPanel("ExchangePanel",priority);
        if (null != instance)
        {
            // goodsReward shows only when withToyCard is true and the SDK's IsCM check is false.
            instance.goodsReward.SetActive((AldeniaManager.instance.aldeniaSDK.IsCM() ? false : withToyCard));
            // show parses and fills the slots again even though OnEnable already did, so the data
            // is current after any caller change.
            instance.scrollView.ResetPosition();
            instance.parseConfig();
        	instance.SetData();
        }
    }
    void Awake()
    {
        instance = this;
    }
	void OnEnable () {
        goodsReward.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
        goodsReward.gameObject.SetActive(false);
        scrollView.ResetPosition();
        parseConfig();
        SetData();
	}

    //each line use '|' to split, eg: 11|21|10|0
    //exchangeId = 11
    //debris ID=21
    //exchange need debris num = 10
    //is exchanged again  = 有多份  1: 有多份  0: 仅一份
    private string[] exchangeConfig = {
                                       ((int)ItemID.Magnet).ToString()+ "|"+((int)ItemID.Debris_Iceman).ToString()+"|10|1",
                                       ((int)ItemID.Shield).ToString()+ "|"+((int)ItemID.Debris_Passerby).ToString()+"|10|1",
                                       ((int)ItemID.Role_Minister).ToString()+ "|"+((int)ItemID.Debris_Minister).ToString()+"|10|1",
          };

    /// <summary>
    /// Each config line splits into exchange item id, debris item id, debris needed and a repeat
    /// flag. For example, a line ending in 10|1 needs 10 debris and can be exchanged again. A field
    /// that is not a number makes int.Parse throw.
    /// </summary>
    private void parseConfig()
    {
        modelArr = new ExchangeModel[exchangeConfig.Length];
		for(int i = 0; i < exchangeConfig.Length; i++)
		{
			string [] fields = exchangeConfig[i].Split('|');
			ExchangeModel model = new ExchangeModel();
			model.exchangeItem = GetItemById(fields[0]);
			model.debrisItem = GetItemById(fields[1]);
			model.exchangeNum = int.Parse(fields[2]);
			model.isExchangeAgain =  (int.Parse(fields[3])==1) ;
			modelArr[i] = model;
		}
    }
	void SetData () {
        for (int i = 0; i < modelArr.Length; i++)
        {
            ExchangeModel m = modelArr[i];
            int debrisNum = m.debrisItem.Count;
            UILabel numLabel = items[i].transform.FindChild("Text/numLabel").GetComponent<UILabel>();
            numLabel.text = debrisNum + "/" + m.exchangeNum;

            UISprite progressFill = items[i].transform.Find("ProgressBar/foreground").GetComponent<UISprite>();
            // Multiplying by 1.0f forces float division, so 4 of 10 debris gives 0.4 rather than
            // 0.
            progressFill.fillAmount = (1.0f * debrisNum / m.exchangeNum);

            //set equipment name
            UILabel equipmentName = items[i].transform.Find("Label").GetComponent<UILabel>();
            equipmentName.text = m.exchangeItem.name;
            UISprite equipmentIcon = items[i].transform.Find("icon").GetComponent<UISprite>();
            equipmentIcon.spriteName = m.exchangeItem.spriteName;
            UISprite debrisIcon = items[i].transform.Find("Sprite").GetComponent<UISprite>();
            debrisIcon.spriteName = m.debrisItem.spriteName;

            //resize equipment icon's size
            items[i].transform.Find("icon").GetComponent<UISprite>().MakePixelPerfect();
        }

	}
    private void OnClickButton(GameObject obj)
    {
        
        Debug.Log(obj.name);
        // Button names carry a 1-based index from their seventh character on. A name whose tail
        // reads 2 selects modelArr[1]; a non-numeric tail makes int.Parse throw.
        int index = int.Parse(obj.name.Substring(6));

        ExchangeModel m = modelArr[index - 1];
        if (m.debrisItem.Count < m.exchangeNum)
        {
            UIManager.instance.showAlertTip(m.debrisItem.name+"不足!");
        }
        else
        {
            // A repeatable exchange takes the debris, grants one item and refreshes the slots. A
            // one-off exchange takes the debris and may unlock a role, without granting the item
            // or refreshing.
            if (m.isExchangeAgain)
            {
                //之前的物品，执行替换操作
                ItemManager.instance.AddItem(m.debrisItem.itemId, -m.exchangeNum);
                ItemManager.instance.AddItem(m.exchangeItem.itemId, 1);
                SetData();
                UIManager.instance.showAlertTip("兑换"+m.exchangeItem.name+"成功!");

            }
            else
            {//之前得到的物品  不替换，只是 1件， 淇－金币等 ,玉佩只能合成一个

                ItemManager.instance.AddItem(m.debrisItem.itemId, -m.exchangeNum);
                // Role unlocks depend on the required debris count: 50 unlocks role 1 and 80
                // unlocks role 2.
                if (m.exchangeNum == 50)
                {
                    LTUIInterface.instance.UnlockRole(1, false);
                }
                if (m.exchangeNum == 80)
                {
                    LTUIInterface.instance.UnlockRole(2, false);
                }
                UIManager.instance.showAlertTip("兑换" + m.exchangeItem.name + "成功!");
            
            }

        
        
        }


    }

    private int GetItemNum(string itemID)
    {
        return 10;
    }

	 private Item GetItemById(string itemID)
    {
        return ItemManager.instance.GetItem(int.Parse(itemID));
    }
	private void OnClose()
	{
		UIManager.instance.HidePanel("ExchangePanel");

	}

    public void OnGoodsReward()
    {
        ToyExchangeUI.show(true);
    }
}
