/*
 * Shows the ranking list from RankManager. OnEnable resets scrolling and requests ranks, except on
 * a first open with internet, where Start instead sets the firstOpenRank flag and opens the
 * nickname panel. The fetch callback destroys old rows, builds one row per user from the
 * RankListItem prefab, lays out the grid and fills in the player's own rank and score.
 * rankItemList tracks the rows so that rebuilds and OnClose can destroy them.
 */
using UnityEngine;
using AldeniaSdk;

public class RankUI : MonoBehaviour
{

    public UIGrid grid;
    public UILabel timeLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;

    public Transform DragPanel;

    private AldeniaUserInfo[] infos;

    /// <summary>
    /// Grows by one for each row built and is never reset here, so it counts rows across all
    /// rebuilds.
    /// </summary>
    private int count = 0;

    private float iconheight = 100;

    public int curColumnId;
    private int preColumnId;
    public GameObject rewardBtn;

    private RankManager rankManager;

    void OnEnable() 
    {

		rewardBtn.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());

        rankManager = RankManager.instance;

        // Zeroing the position, clip offset and spring target reopens the list at its top, so the
        // spring does not pull back to an old offset.
        DragPanel.localPosition = Vector3.zero;
        DragPanel.GetComponent<UIPanel>().clipOffset = Vector3.zero;
        DragPanel.GetComponent<SpringPanel>().target = Vector3.zero;


        // When offline, ranks are fetched even on a first open.
        if (PlayerPrefs.GetInt("firstOpenRank", 0) != 0 || !PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            GetGameRank();
        }
    }

    void Start()
    {
        // Start runs after the first OnEnable, so on that first open the flag was still 0 there
        // and no fetch is made while online.
        if (PlayerPrefs.GetInt("firstOpenRank", 0) == 0)
        {
            PlayerPrefs.SetInt("firstOpenRank", 1);
            if (PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                UIManager.instance.ShowPanel("UpdateNicknamePanel");
            }
        }
    }

    public void GetGameRank()
    {
        Debug.Log("GetGameRank");
        rankManager.GetGameRank(OnGetGameRank);
    }

    void OnGetGameRank()
    {
		
        // Clearing earlier rows first keeps repeated fetches from stacking duplicate rows.
        DestroyRankItem();
        infos = rankManager.rankUsersInfo;
        if (infos != null)
        {
            UnityEngine.Object rankListItem = Resources.Load("UI/RankListItem", typeof(GameObject));
            AldeniaUserInfo p;
            rankItemList = new GameObject[infos.Length];
            for (int i = 0; i < infos.Length; i++)
            {
                p = infos[i];

                GameObject ob = (GameObject)GameObject.Instantiate(rankListItem);
                rankItemList[i] = ob;
                ob.name = "item" + i;
                ob.SetActive(true);
                ob.transform.parent = grid.transform;
                ob.transform.localScale = Vector3.one;

                // Ranks 1 to 3 replace the number with a medal sprite, ph_1 to ph_3. Other ranks
                // show the number, which is written for every row, so rank 7 shows "7.".
                if (p.rank == 1)
                {
                    ob.transform.FindChild("icon").gameObject.SetActive(true);
                    ob.transform.FindChild("id").gameObject.SetActive(false);
                    ob.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_1";

                }
                else if (p.rank == 2)
                {
                    ob.transform.FindChild("icon").gameObject.SetActive(true);
                    ob.transform.FindChild("id").gameObject.SetActive(false);
                    ob.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_2";
                }
                else if (p.rank == 3)
                {
                    ob.transform.FindChild("icon").gameObject.SetActive(true);
                    ob.transform.FindChild("id").gameObject.SetActive(false);
                    ob.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "ph_3";
                }
                else
                {
                    ob.transform.FindChild("icon").gameObject.SetActive(false);
                    ob.transform.FindChild("id").gameObject.SetActive(true);
                }
                ob.transform.FindChild("id").GetComponent<UILabel>().text = p.rank + ".";
                // A null score or nickname becomes an empty label.
                ob.transform.FindChild("userScore").GetComponent<UILabel>().text = (p.score == null ? "" : p.score);
                ob.transform.FindChild("userName").GetComponent<UILabel>().text = (p.nickName == null ? "" : p.nickName);

                count++;
            }
        }

		grid.repositionNow = true;
		grid.Reposition();
		
        // Toggling the panel off and on re-runs its components' OnDisable and OnEnable.
        DragPanel.gameObject.SetActive(false);
        DragPanel.gameObject.SetActive(true);
        timeLabel.text = rankManager.overTime;
        // The player's own entry is filled even when infos is null.
        rankLabel.text = rankManager.mUserInfo.rank.ToString();
        scoreLabel.text = rankManager.mUserInfo.score == null ? "" : rankManager.mUserInfo.score;

    }

    GameObject[] rankItemList;
    public void DestroyRankItem()
    {
        // Clearing the array makes a second call do nothing.
        if (rankItemList != null)
        {
            for (int i = 0; i < rankItemList.Length; i++)
            {
                Destroy(rankItemList[i]);
            }
            rankItemList = null;
        }
    }

    public void OnClose()
    {
        DestroyRankItem();
        UIManager.instance.HidePanel("RankPanel");
        
    }

    public void GetReward()
    {
        Debug.Log("Get Reward");
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "dailyRank");
    }
}
