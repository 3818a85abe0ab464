/*
 * Prop panel that checks the rescue progress every frame and hides itself once it exceeds 80; it
 * also buys the double-coin prop on request.
 */
using UnityEngine;

public class UsePropUI : MonoBehaviour {

	public GameObject rightPanel;

	void OnEnable()
	{
	}


	void Update(){
		//根据进度显示
		if (GameDataManager.getValf(G_DataType.MOTION_RESCUE_DEGREE, false) > 80) //大于80%时，关闭界面
        {
            UIManager.instance.HidePanel("UseGamePropsPanel", false);
		} 
	}
	
	public void OnBuyDoubleCoin() {
        LTUIInterface.instance.PayBuyProp(PropType.DoubleCoin);
	}
}
