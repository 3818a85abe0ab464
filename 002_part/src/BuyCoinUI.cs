/*
 * Shows a popup that offers a coin pack when the player runs short of coins. Show opens the panel,
 * stores the listener and lets ShowPage pause a running game before Refresh writes the prompt for
 * the chosen pack. Confirming only forwards to the listener. Closing either hands control to the
 * listener's OnCancel or, with no listener, resumes the run only when this popup paused it.
 */
using UnityEngine;

public class BuyCoinUI : MonoBehaviour {

       public const string Name = "BuyCoinAlertView";

        public OnConfirmPaymentListener mListener;
        public GameObject doubleCoinBtn;
        public GameObject okBtn;
        public UILabel info;

        private bool pausedGame;
        public static BuyCoinUI instance;
        private int reqCode = -1;
        private BuyCoinType type = BuyCoinType.Coin_10000;

        public static void Show(BuyCoinType type,int reqCode,OnConfirmPaymentListener listener,int depth=2000)
        {

            UIManager.instance.ShowPanel(Name, depth);
            // instance is set only in Awake, so Show depends on the panel object having woken
            // before this line.
            instance.mListener = listener;
            instance.ShowPage(type,reqCode);

        }

        private void ShowPage(BuyCoinType type,int reqCode)
        {
            // The assignment is intended: pausedGame records whether a run was active, so closing can
            // resume only a game this popup paused.
            if (pausedGame = LTUIInterface.instance.IsGameRunState())
            {
                LTUIInterface.instance.SaveGameStateAndPause();
            }
            this.type = type;
            this.reqCode = reqCode;
            Refresh();
        }

        public static  void Hide()
        {
            if (instance != null && instance.gameObject.activeSelf)
            {
                UIManager.instance.HidePanel(Name);
            }
        }


        void Awake()
        {
            instance = this;
        }

        void Refresh()
        {
           // Each refresh hides the double-coin button and puts the OK button back at a fixed
           // spot, so the layout does not depend on an earlier showing.
           doubleCoinBtn.SetActive(false);
           okBtn.transform.localPosition = new Vector3(0,-271.1425f,0);
           
            // A BuyCoinType other than these three leaves info.text as the previous showing left
            // it.
            if (type == BuyCoinType.Coin_10000)
            {
                info.text = "金币不够啦！是否花2元购买10000金币？";
            }
            else if (type == BuyCoinType.Coin_60000)
            {
                info.text = "金币不够啦！是否花6元购买60000金币？";
            }else if (type == BuyCoinType.Coin_30000)
            {
                info.text = "金币不够啦！是否花4元购买30000金币？";
            }
        }




        public void OnClose()
        {

            UIManager.instance.HidePanel(Name);
            // Casting to object compares the raw reference, which skips any overloaded != on the
            // listener type.
            if ((object)instance.mListener != null)
            {
                instance.mListener.OnCancel();
            }
            else
            {
                // When a listener exists, resuming is left to it. The game is reversed only when
                // there is no listener and ShowPage found a run active.
                if (pausedGame)
                {
                    LTUIInterface.instance.ReverseGameState();
                }
            }

        }

        public void OkButtonClick()
        {
            if ((object)mListener != null)
            {
               mListener.OnConfirm();

            }
        }

        public void OnDoubleCoin()
        {
            
            
            
            LogSender.SaveIntentPayInfo(PayReason.reason_shop_propTotal, 2, 1, 1, PayPos.func_buyDiamondPanel, "");
            PaymentManager.instance.StartBuyItem(46, 4, 1, PayResult);

        }


        /// <summary>
        /// Only a successful payment closes the popup; a failed one leaves it open for another try.
        /// </summary>
        public void PayResult(bool isPayOk, int cid, int num)
        {
            if (isPayOk)
            {
                UIManager.instance.HidePanel(Name);
            }

        }

}
